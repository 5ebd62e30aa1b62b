/*
 * Sets a poison projectile's speed to 10 with no vertical speed and no gravity.
 */
using UnityEngine;


public class Poison : EnemyProjectile {
	public override void Start_ProjectileSpecific() {
		_vertSpeed = 0f;
		speed = 10f;
		_gravity = 0f;

	}

}
