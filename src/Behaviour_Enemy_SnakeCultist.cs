/*
 * Enemy that spits a fan of five poison prefabs every 4 seconds at any range once it has seen the
 * player, and closes to about 5 units while weaving sideways. Attack spreads the globules across
 * the snake's front and turns each one by a different amount. RespondToPlayer repeats the base
 * approach-or-retreat step and adds a sideways cosine term driven by the time since Start.
 */
using UnityEngine;

public class Behaviour_Enemy_SnakeCultist : Behaviour_Enemy {

    [SerializeField] public GameObject prefab_Poison;
    public int nGlobs;
    private GameObject[] _poison_arr;
  
  // slither vars
  private float slither_stopwatch;
  private float slither_amp;
  private float slither_freq;
  

  public override void Start_EnemySpecific() {
    this.nGlobs = 5;
    // nGlobs must stay above 1, because both spread formulas in Attack divide by nGlobs - 1.
    this._poison_arr = new GameObject[this.nGlobs];
    this.preferred_distance = 5f;
    this.attackDistance = 40f;
    this.attackDelay = 4;
    this.health_full = 10;
    this.health = this.health_full;
    this.scanDistance = 50;

    this.slither_stopwatch = Time.time;
    this.slither_amp = 0.025f;
    this.slither_freq = 0.25f;

  }

  public override void Attack()
  {
        if (this.playerSeen &&
        Time.time - this.attackStopwatch > this.attackDelay) {
            this.anim_Attack();

            for (int i = 0; i < this.nGlobs; i++){
            
              this.attackStopwatch = Time.time;
            
              // get spawn position
              Vector3 spawnVector = new Vector3(0,0,0);

              this._poison_arr[i] =  Object.Instantiate(this.prefab_Poison);
              this._poison_arr[i].transform.position = this.transform.TransformPoint(Vector3.forward*2);
            
              // Dividing by nGlobs - 1 = 4 gives x offsets of -2, -1, 0, 1 and 2 for i = 0 to 4.
              spawnVector.x = -2 + 4*(i / ((float) this.nGlobs-1)); // (-2, 2) for first, center, last globules
              spawnVector.z += 0.5f; // move forward 0.5 proper units at their natural rotation
              spawnVector = this.transform.TransformDirection(spawnVector);
              this._poison_arr[i].transform.Translate(spawnVector);

              // Per globule rotation around self pitch
              this._poison_arr[i].transform.rotation = this.transform.rotation;

              // The reused vector's y is overwritten with -45, -22.5, 0, 22.5 and 45 for i = 0 to
              // 4, passed through TransformDirection again, and applied as Euler angles on top of
              // the snake's rotation.
              spawnVector.y = -45 + 90*(float)i / (this.nGlobs - 1); // (-45 - 45)
              spawnVector = this.transform.TransformDirection(spawnVector);
              this._poison_arr[i].transform.Rotate(spawnVector);
            }
        }
  }

    public override void RespondToPlayer()
    {
      if (this.playerSeen){
        this.anim_playerSeen();

        this.rotateTowardsHor(this.player.transform.position);

        Vector3 moveVector = new Vector3(0,0,0);

        float distance = Vector3.Distance(this.player.transform.position, this.transform.position);
        if (this.preferred_distance < distance){
            moveVector.z = this.moveSpeedAttack * Time.deltaTime;
        } else {
            moveVector.z = -this.moveSpeedAttack * Time.deltaTime;
        }

        // hack to make the snakes seem to slither, really they circle around you
        // phi/  2 pi =  c / t
        float t = Time.time - this.slither_stopwatch;
        // With a frequency of 0.25 the cosine repeats every 4 seconds, adding up to 0.025 units
        // per frame to the local sideways step before it is turned into world space.
        moveVector.x += this.slither_amp*Mathf.Cos(t*2*Mathf.PI*this.slither_freq);


        moveVector = this.transform.TransformDirection(moveVector);
        
        this.total_move_vector += moveVector;
      }
    }
}
