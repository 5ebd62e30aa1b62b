/*
 * Base melee enemy with 1 health, so a single hit of 1 damage or more kills it.
 */
using UnityEngine;


 public class Behaviour_Enemy_SmallRat : Behaviour_Enemy {

  public override void Start_EnemySpecific() {
      this.health_full = 1;
      this.health = this.health_full; 
    }
}
