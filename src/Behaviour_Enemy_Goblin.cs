/*
 * Rock-throwing enemy: once it has seen the player, it spawns a rock prefab two units ahead,
 * facing its own direction, at most every 3 seconds. The base RespondToPlayer keeps it about 30
 * units from the player. Its animation hooks repeat the base versions on the child 0 Animator.
 */
using UnityEngine;


public class Behaviour_Enemy_Goblin : Behaviour_Enemy {

    [SerializeField] public GameObject prefab_Rock;
    private GameObject _rock;

    public override void Start_EnemySpecific() {
        this.preferred_distance = 30f;
        this.attackDistance = 40f;
        this.health_full = 2;
        this.health = this.health_full;
        this.attackDelay = 3;
  }

  public override void Attack()
  {
        // inAttackRange is not checked, so attackDistance does not limit throwing.
        if (this.playerSeen &&
        Time.time - this.attackStopwatch > this.attackDelay) {
            this.anim_Attack();

            this.attackStopwatch = Time.time;

            this._rock =  Object.Instantiate(this.prefab_Rock);
            this._rock.transform.position = this.transform.TransformPoint(Vector3.forward*2);
            this._rock.transform.rotation = this.transform.rotation;
        }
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
