/*
 * Ranged enemy that, once it has seen the player, fires five magic-missile prefabs side by side
 * every 1.5 seconds at any range, all facing the wizard's own direction, while keeping about 50
 * units away. Its Resurrect only logs, so a dead wizard stays disabled.
 */
using UnityEngine;


public class Behaviour_Enemy_Wizard : Behaviour_Enemy {

    [SerializeField] public GameObject prefab_MagicMissile;
    public int nGlobs;
    private GameObject[] _missile_arr;

  public override void Start_EnemySpecific() {
    this.nGlobs = 5;
    this._missile_arr = new GameObject[this.nGlobs];
    this.preferred_distance = 50f;
    this.attackDistance = 100f;
    this.attackDelay = 1.5f;
    this.health_full = 20;
    this.health = this.health_full;
    this.scanDistance = 100;
  }

  public override void Attack()
  {
        if (this.playerSeen &&
        Time.time - this.attackStopwatch > this.attackDelay) {

            for (int i = 0; i < this.nGlobs; i++){
              this.anim_Attack();

              this.attackStopwatch = Time.time;
            
              // get spawn position
              Vector3 spawnVector = new Vector3(0,0,0);

              this._missile_arr[i] =  Object.Instantiate(this.prefab_MagicMissile);
              this._missile_arr[i].transform.position = this.transform.TransformPoint(Vector3.forward);
            
              // With nGlobs - 1 = 4 as the divisor the offsets are -8, -4, 0, 4 and 8, so nGlobs
              // must stay above 1.
              spawnVector.x = -8 + 16*(i / ((float) this.nGlobs-1)); // (-8, 8) for first, center, last missiles
              spawnVector.z += 0.5f; // move forward 0.5 proper units at their natural rotation
              spawnVector = this.transform.TransformDirection(spawnVector);
              this._missile_arr[i].transform.Translate(spawnVector);

              // Per missile rotation
              this._missile_arr[i].transform.rotation = this.transform.rotation;
            }
        }
  }

    public override void Resurrect()
    {
        Debug.Log("Wz");
    }
}
