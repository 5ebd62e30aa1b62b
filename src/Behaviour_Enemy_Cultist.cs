/*
 * Ranged enemy that, once it has seen the player, fires five magic-missile prefabs every 2.5
 * seconds at any range, each spawned just ahead of it and aimed at the player's position. The base
 * RespondToPlayer keeps it about 50 units from the player. Its Resurrect only logs and its
 * animation hooks are empty, so a dead cultist stays disabled.
 */
using UnityEngine;


public class Behaviour_Enemy_Cultist : Behaviour_Enemy {

    [SerializeField] public GameObject prefab_MagicMissile;
    public int nGlobs;
    private GameObject[] _missile_arr;

  public override void Start_EnemySpecific() {
    this.nGlobs = 5;
    this._missile_arr = new GameObject[this.nGlobs];
    this.preferred_distance = 50f;
    this.attackDistance = 100f;
    this.attackDelay = 2.5f;
    this.health_full = 240;
    this.health = this.health_full;
    this.scanDistance = 100;
  }

  public override void Attack()
  {
        // Unlike the base Attack, this does not check inAttackRange, so only sight and the
        // cooldown gate it.
        if (this.playerSeen &&
        Time.time - this.attackStopwatch > this.attackDelay) {

            for (int i = 0; i < this.nGlobs; i++){
              this.anim_Attack();

              this.attackStopwatch = Time.time;
            
              // get spawn position
              Vector3 spawnVector = new Vector3(0,0,0);

              this._missile_arr[i] =  Object.Instantiate(this.prefab_MagicMissile);
              this._missile_arr[i].transform.position = this.transform.TransformPoint(Vector3.forward);
            
              spawnVector.z += 0.5f; 
              spawnVector = this.transform.TransformDirection(spawnVector);
              this._missile_arr[i].transform.Translate(spawnVector);
              // With no sideways offset all five missiles start at the same point, and each is
              // turned toward the player.
              this._missile_arr[i].transform.LookAt(this.player.transform.position);
            }
        }
  }

    public override void Resurrect()
    {
        Debug.Log("Wz");
    }

    public override void anim_playerSeen() {
    // entirely bc, it breaks things
    }

    public override void anim_Attack() {
    // entirely bc, it breaks things
    }

    public override void anim_Die() {
    // entirely bc, it breaks things
    }

    public override void anim_Resurrect()
    {
    // entirely bc, it breaks things
    }
}
