/*
 * Enemy projectile that travels along its local forward axis at 20 units per second and sways
 * sideways on a cosine wave; the sway starts at full offset because cos(0) is 1.
 */
using UnityEngine;


public class MagicMissile : EnemyProjectile {
	public float sidewind_amp;
	public float sidewind_freq;
	public float startTime;
	public override void Start_ProjectileSpecific() {
		_vertSpeed = 0f;
		speed = 20f;
		_gravity = 0f;

		sidewind_amp = 0.015f;
		sidewind_freq = 0.5f;
		startTime = Time.time;

	}
	public override void movement() {
		float t = Time.time - startTime;
		// With sidewind_freq 0.5 one full sway cycle takes 2 seconds.
		float sidewind = sidewind_amp * Mathf.Cos(((t) * 2f*Mathf.PI * sidewind_freq));
		transform.Translate(sidewind, _vertSpeed * Time.deltaTime, speed * Time.deltaTime);
		_vertSpeed = _vertSpeed + _gravity;
		
	}
	
	



}
