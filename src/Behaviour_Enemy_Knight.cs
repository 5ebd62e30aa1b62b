/*
 * Melee enemy with slower wandering (1 unit/s), a 5 units/s charge and 40 health; everything else
 * is base behaviour.
 */
using UnityEngine;

  public class Behaviour_Enemy_Knight : Behaviour_Enemy {

   public override void Start_EnemySpecific() {
    this.moveSpeed = 1;
    this.moveSpeedAttack = 5f;
    this.health_full = 40;
    this.health = this.health_full;
    }
}
