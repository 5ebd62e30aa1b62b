/*
 * Base enemy AI that drives a CharacterController. Each frame Update clears total_move_vector,
 * lets ScanForPlayer, RespondToPlayer and Attack add to it unless the enemy is stunned, adds
 * gravity in Drop, and applies the sum once in ExecuteMove. Damage arrives through
 * HitByPlayerAttack, which starts either Die or Wounded. Die disables the colliders and, in
 * extreme mode, later calls Resurrect, whose base animation hook also makes the enemy faster and
 * quicker to attack and respawn. Subclasses set their stats in Start_EnemySpecific and override
 * Attack, RespondToPlayer and the animation hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Behaviour_Enemy : MonoBehaviour{

  [SerializeField] public GameObject player;
  [SerializeField] public AudioClip snd_clip;

  private CharacterController _characterController;

  public float minAngleScan;
  public float maxAngleScan;
  public float scanDistance;
  public float attackDistance;
  public float turnSpeedScan;
  public float turnSpeedMove;
  public float moveSpeed;
  public float moveSpeedAttack;
  public float moveSpeedAttack_max; // 12
  public float gravity0;
  private Vector3 original_pos;

  public float health_full;
  public float health;

  public float random_direction_change_time;
  public float random_direction_change_stopWatch;

  public float avoidWallsDist;

  public float damage;
  public float attackStopwatch;
  public float attackDelay; // 2
  public float attackDelay_min; // 0.5
  public float respawnTime;
  public float respawnTime_min;
  public float alive_y_scale;
  public float preferred_distance;

  public float stun_time;
  public float stun_stopWatch;
  public int stun_chance;

  public bool playerSeen;
  public bool alive;
  public bool wandering;
  public bool inAttackRange;
  public bool extreme_mode;

  public Vector3 total_move_vector;

  

  void Start() {
    this._characterController = this.GetComponent<CharacterController>();

    this.minAngleScan = -45;
    this.maxAngleScan = 45;
    this.scanDistance = 60;
    // Reach is 1 plus half the summed z scales of enemy and player, so with both at scale 1 it is
    // 2 units.
    this.attackDistance = 1+Mathf.Abs(this.transform.localScale.z + this.player.transform.localScale.z) * 0.5f;
    this.turnSpeedScan = 60; //  degs/sec
    this.turnSpeedMove = 20; //  degs/sec
    this.moveSpeed = 3f; // units/sec
    this.moveSpeedAttack = 3f; // units/sec
    this.moveSpeedAttack_max = 12; 
    this.gravity0 = -9.8f;
    this.playerSeen = false;
    this.health_full = 3;
    this.health = this.health_full;
    this.alive = true;
    this.random_direction_change_time = 4;
    this.random_direction_change_stopWatch = Time.time;
    this.avoidWallsDist = this.transform.localScale.z * 1.1f;
    this.damage = 1;
    this.attackStopwatch = Time.time;
    this.attackDelay = 2;
    this.attackDelay_min = 0.5f;
    this.wandering = false;
    this.respawnTime = 20;
    this.respawnTime_min = 4;
    this.alive_y_scale = this.transform.localScale.y;
    this.preferred_distance = 0f;
    this.stun_time = 0.15f;
    // Backdated so the enemy is not stunned on its first frame.
    this.stun_stopWatch = Time.time - this.stun_time;
    this.stun_chance = 20; // probability of stun
    this.inAttackRange = false;
    this.extreme_mode = false;


    // Runs last so that subclasses can overwrite any of the defaults above.
    this.Start_EnemySpecific();
  }

  public virtual void Start_EnemySpecific() {
      
  }

  // Update is called once per frame
  void Update () {
      // Extreme mode is set from the player's flag and never cleared here; an enemy that is
      // already dead when it switches on is revived at once instead of waiting.
      if (player.GetComponent<Behaviour_Player>().extreme_mode_game){ 
        if ((extreme_mode == false) && (alive == false)){
          // The pending Die would raise it a second time when its wait ends.
          this.StopAllCoroutines();
          this.Resurrect();
        }
        extreme_mode = true;
      }

    if (this.alive == false){
      return;
    }

    // Cleared every frame because the steps below add to it and ExecuteMove applies the total
    // once.
    this.total_move_vector = new Vector3(0,0,0);
    
    // For 0.15 s after a stun the enemy neither looks, steers nor attacks, but Drop and
    // ExecuteMove still run, so it keeps falling.
    if (Time.time - this.stun_stopWatch > this.stun_time) {
      this.ScanForPlayer();
      this.RespondToPlayer();
      this.Attack();
    }
    
    this.Drop();
    this.ExecuteMove();
    
  }

  public void ExecuteMove() {
    this._characterController.Move(this.total_move_vector);
  }

  public void PlayerInSight() {
    // Recomputed on every scan, whereas playerSeen stays set until Resurrect clears it.
    this.inAttackRange = false;
    if (Vector3.Distance(this.player.transform.position, this.transform.position) < this.scanDistance) {
      // Casts 90 spheres of radius 1, one per degree from -45 to 44 relative to the enemy's
      // facing.
      for (float i = this.minAngleScan; i < this.maxAngleScan; i += 1) {

        Vector3 lookVector = Quaternion.Euler(0, i, 0) * this.transform.forward;
        RaycastHit hit;
        if (Physics.SphereCast(new Ray(this.transform.position, lookVector), 1.0f, out hit)){
          // The player is recognised by the GameObject name "Player" on whatever the cast hits
          // first.
          if (hit.transform.gameObject.name == "Player"){ // check player is in sight
            float distance = Vector3.Distance(hit.point, this.transform.position);

            if (distance < this.scanDistance){
              if (this.playerSeen == false) { // only play the first time
                this.play_player_seen_sound();
              }

              this.playerSeen = true;
              this.wandering = true;

              if (distance < this.attackDistance){
                this.inAttackRange = true;
              }
            }
          }

          // Hitting another enemy that has already spotted the player marks this one as having
          // spotted it too.
          var enemy = hit.transform.gameObject.GetComponent<Behaviour_Enemy>();
          if (enemy != null){
            this.playerSeen = this.playerSeen || enemy.playerSeen; // Hive mind a bit
          }
        }
      }
    }
  }

  public virtual void play_player_seen_sound() {
    this.GetComponent<AudioSource>().PlayOneShot(this.snd_clip);
  }

  public void ScanForPlayer() {
    this.PlayerInSight();
    // Wandering happens only after a Resurrect, which sets wandering true and playerSeen false;
    // seeing the player sets both true, which stops this branch.
    if (this.playerSeen == false && this.wandering == true) {
      if (Time.time - this.random_direction_change_stopWatch > this.random_direction_change_time) {

        // Random.Range(0, 2) on ints returns 0 or 1, so the factor is -1 or +1: every 4 seconds
        // the turn direction flips or stays, with even odds.
        this.turnSpeedScan *= -1 + 2*Random.Range(0, 2);
        this.random_direction_change_stopWatch = Time.time;
      }
      this.transform.Rotate(0.0f, this.turnSpeedScan * Time.deltaTime, 0.0f, Space.Self);

      Vector3 moveVector = new Vector3(0,0,0);
      moveVector.z = this.moveSpeed * Time.deltaTime;
      moveVector = this.transform.TransformDirection(moveVector);
      
      this.total_move_vector += moveVector;
    }
  }

  public virtual void RespondToPlayer(){
    if (this.playerSeen){
      this.anim_playerSeen();

      this.rotateTowardsHor(this.player.transform.position);

      Vector3 moveVector = new Vector3(0,0,0);

      float distance = Vector3.Distance(this.player.transform.position, this.transform.position);
      // With the base preferred_distance of 0 the enemy always closes in; subclasses with a larger
      // value back away when nearer than that.
      if (this.preferred_distance < distance){
          moveVector.z = this.moveSpeedAttack * Time.deltaTime;
      } else {
          moveVector.z = -this.moveSpeedAttack * Time.deltaTime;
      }
      moveVector = this.transform.TransformDirection(moveVector);
      
      this.total_move_vector += moveVector;
    }
  }
  
  void WallBump() {}
  void OnControllerColliderHit(ControllerColliderHit hit) {

      Rigidbody body = hit.collider.attachedRigidbody;

      // no rigidbody
      if (body == null || body.isKinematic){
          return;
      } else {
        this.WallBump();
      }
  }

  public void Drop() {
    Vector3 moveVector = new Vector3(0,0,0);
    // A fixed downward step of twice gravity0 per second (19.6 units/s), not a velocity that
    // builds up.
    moveVector.y += 2*this.gravity0 * Time.deltaTime;
    this.total_move_vector += moveVector;
  }

  /// <summary>
  /// A melee hit needs the player seen, the player inside attackDistance on the last scan, and
  /// attackDelay elapsed since the previous strike.
  /// </summary>
  public virtual void Attack(){
    if ( 
        this.playerSeen && this.inAttackRange &&
        Time.time - this.attackStopwatch > this.attackDelay){
        this.anim_Attack();
        this.attackStopwatch = Time.time;
        this.player.GetComponent<Behaviour_Player>().Attacked(this.damage);
    }
  }

  public void RespondToWound(Vector3 posAttacker)
  {
      // Turn toward the attacker
      this.playerSeen = true;
      this.rotateTowardsHor(posAttacker);
  }

  public void HitByPlayerAttack(Vector3 pos_attacker, float damage)
  {
      this.health -= damage;
      // The small tolerance makes health left at a tiny positive float by fractional damage still
      // count as dead.
      if (this.health <= 0.0001f)
      {
        // die
        this.StartCoroutine(this.Die());
      } else {
        // do wounded thing
        this.StartCoroutine(this.Wounded(pos_attacker));
      }
  }

  private IEnumerator Wounded(Vector3 pos_attacker) {
      // Random.Range(0,99) returns 0 to 98, so with stun_chance 20 the stun fires on 21 of the 99
      // values, about 21%.
      if (Random.Range(0,99) <= this.stun_chance){
        // Resetting the stopwatch starts the 0.15 s stun that Update checks.
        this.stun_stopWatch = Time.time; 
      }

      // Turns the enemy toward the attacker and sets playerSeen, so a hit from outside its view
      // still makes it respond.
      this.GetComponent<Behaviour_Enemy>().RespondToWound(pos_attacker);

      yield return new  WaitForSeconds(4);
  }


  public GameObject makeBloodPool(float size0) {
    var pool = GameObject.CreatePrimitive(PrimitiveType.Sphere);
    pool.GetComponent<Collider>().isTrigger = false;
    pool.GetComponent<Collider>().enabled = false; // dont let other enemies walk in blood
    // Flattened to a disc size0 wide and 0.01 tall, then placed one y-scale below the enemy's
    // centre.
    pool.transform.localScale = new Vector3(size0, 0.01f, size0);

    Vector3 pos = this.transform.position;
    pos.y = this.transform.position.y - this.transform.localScale.y;
    pool.transform.position = pos;
    pool.GetComponent<Renderer>().material.SetColor("_Color", Color.red);

    return pool;
  }


  /// <summary>
  /// Disables the root collider, child 1's collider and the CharacterController; Update returns
  /// early while alive is false, so no movement is applied either.
  /// </summary>
  public IEnumerator Die() {
    this.anim_Die();

    this.alive = false;

    this.GetComponent<Collider>().enabled = false;
    this.transform.GetChild(1).GetComponent<Collider>().enabled = false;
    this.GetComponent<CharacterController>().enabled = false;

    yield return new WaitForSeconds(this.respawnTime);

    // Outside extreme mode the enemy stays dead; in extreme mode it returns after respawnTime.
    if (this.extreme_mode == true){
      this.Resurrect();
    }
  }

  public virtual void Resurrect(){
    this.GetComponent<Collider>().enabled = true;
    this.transform.GetChild(1).GetComponent<Collider>().enabled = true;
    this.GetComponent<CharacterController>().enabled = true;
    this.alive = true;
    this.playerSeen = false;
    // Setting wandering to true with playerSeen false sends the revived enemy into the random
    // roaming branch of ScanForPlayer.
    this.wandering = true;

    this.health = this.health_full;
    this.anim_Resurrect();
  }

  public void rotateTowardsHor(Vector3 pos) {
      // Levelling the target to the enemy's own height keeps LookAt from tilting the body up or
      // down.
      pos.y = this.transform.position.y;
      this.transform.LookAt(pos);
  }

  public virtual void anim_playerSeen() {
    // weapon moves
    Animator anim = this.transform.GetChild(0).GetComponent<Animator>();
    anim.SetBool("playerSeen", true);
  }

  public virtual void anim_Attack() {
    Animator anim = this.transform.GetChild(0).GetComponent<Animator>();
    anim.SetTrigger("Attack");
  }

  public virtual void anim_Die() {
    Animator anim = this.transform.GetChild(0).GetComponent<Animator>();
    anim.SetBool("playerSeen", false);
    anim.SetBool("Alive", false);
  }

  public virtual void anim_Resurrect()
  {
      // Besides setting Alive, each revival tightens the stats within bounds: respawnTime goes
      // from 20 to 15, 11.25, 8.44, 6.33 and 4.75, then stays at 4; moveSpeedAttack goes from 3 to
      // 4.5, 6.75 and 10.125, then stays at 12; attackDelay goes from 2 to 1, then stays at 0.5.
      this.transform.GetChild(0).GetComponent<Animator>().SetBool("Alive", true);
      
      //difficulty
      this.respawnTime *= 0.75f;
      if (this.respawnTime < this.respawnTime_min){
        this.respawnTime = this.respawnTime_min;
      }

      this.moveSpeedAttack *= 1.5f;
      if (this.moveSpeedAttack > this.moveSpeedAttack_max){
        this.moveSpeedAttack = this.moveSpeedAttack_max;
      }

      this.attackDelay *= 0.5f;
      if (this.attackDelay < this.attackDelay_min){
        this.attackDelay = this.attackDelay_min;
      }
  }
}
