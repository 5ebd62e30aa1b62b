/*
 * Melee enemy with the same 3 health as the base, and animation overrides that set the same
 * Animator parameters on child 0 as Behaviour_Enemy, so it acts exactly like the base class.
 */
using UnityEngine;


 public class Behaviour_Enemy_Rat : Behaviour_Enemy {



  public override void Start_EnemySpecific() {
    
    this.health_full = 3;
    this.health = this.health_full;
    }



    public override void anim_playerSeen() {
      // weapon moves
      Animator anim = this.transform.GetChild(0).GetComponent<Animator>();
      anim.SetBool("playerSeen", true);
    }

    public override void anim_Attack() {
      Animator anim = this.transform.GetChild(0).GetComponent<Animator>();
      anim.SetTrigger("Attack");
    }

    public override void anim_Die() {
      Animator anim = this.transform.GetChild(0).GetComponent<Animator>();
      anim.SetBool("playerSeen", false);
      anim.SetBool("Alive", false);
    }
}
