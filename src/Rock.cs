/*
 * Moves a thrown rock forward at its speed while _gravity is added to its vertical speed every
 * frame, bending its path.
 */
using UnityEngine;


public class Rock : EnemyProjectile {
	
	public float tumblespeed = 45f;

	public float sidewind_amp;
	public float sidewind_freq;
	public float startTime;

	

	public override void movement() {
		transform.Translate(0, _vertSpeed * Time.deltaTime, speed * Time.deltaTime);
		_vertSpeed = _vertSpeed + _gravity;
		
	}
	



}
