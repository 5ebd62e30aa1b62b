/*
 * Runs a non-player character each frame. Unless it is dead, Update clears an accumulated movement
 * vector. When the NPC is not stunned, it scans a cone for the player, wanders and tries to
 * attack. It then adds gravity and applies the sum through the CharacterController in a single
 * Move call. Hits arrive through HitByPlayerAttack, which starts either a death coroutine that
 * disables the colliders or a wound coroutine that may stun the NPC and turn it toward the
 * attacker. A dead NPC comes back only in extreme mode, and the virtual Start_EnemySpecific,
 * anim_*, Attack and Resurrect members let subclasses add their own behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* Collision logic used in web tutorial: http://answers.unity.com/answers/1495737/view.html
 * */

public class Behaviour_NPC : MonoBehaviour
{

    /// <summary>
    /// Must be assigned before Start runs, because Start reads its localScale to derive
    /// attackDistance and Update reads its Behaviour_Player every frame.
    /// </summary>
    [SerializeField] public GameObject player;
    [SerializeField] public AudioClip snd_clip;
    /// <summary>
    /// When true, ScanForPlayer skips the random turning and the forward drift, so only gravity
    /// moves the NPC.
    /// </summary>
    [SerializeField] public bool do_not_wander = false;

    private CharacterController _characterController;
    public float minAngleScan;
    public float maxAngleScan;
    public float scanDistance;
    public float attackDistance;
    public float turnSpeedScan;
    public float turnSpeedMove;
    public float moveSpeed;
    public float moveSpeedAttack;
    public float gravity0;
    private Vector3 original_pos;
    public float health_full;
    public float health;
    public float random_direction_change_time;
    public float random_direction_change_stopWatch;
    public float avoidWallsDist;
    public float damage;
    public float attackStopwatch;
    public float attackDelay;
    public float respawnTime;
    public float alive_y_scale; // original y-scale when alive and not sunk into the ground
    public float preferred_distance; // preferred distance to player
    public float stun_time; // seconds stunned after being hit
    public float stun_stopWatch; // when was stun triggered
    public int stun_chance; // chance of being stunned when hit

    public bool playerSeen;
    public bool alive;
    public bool wandering;
    public bool inAttackRange;
    public bool extreme_mode;

    public Vector3 total_move_vector;

    // Start is called before the first frame update
    void Start()
    {
        _characterController = GetComponent<CharacterController>();
        minAngleScan = -45;
        maxAngleScan = 45;
        scanDistance = 15;
        // The absolute value of the summed depths is halved and added to 1: with both z scales at
        // 1, the result is 1 + 2 * 0.5 = 2 units.
        attackDistance = 1 + Mathf.Abs( transform.localScale.z + player.transform.localScale.z ) * 0.5f;

        turnSpeedScan = 60;
        turnSpeedMove = 20;
        moveSpeed = 1;
        moveSpeedAttack = 3f;
        gravity0 = -9.8f;

        playerSeen = false;
        health_full = 3;
        health = health_full;
        alive = true;

        random_direction_change_time = 4;
        random_direction_change_stopWatch = Time.time;

        avoidWallsDist = transform.localScale.z*1.1f;
        damage = 1f;
        attackStopwatch = Time.time;
        attackDelay = 2f;
        wandering = true;
        respawnTime = 20f;
        alive_y_scale = transform.localScale.y;

        stun_time = 0.15f;
        // Back-dating the stun stopwatch by stun_time makes the NPC start unstunned, because the
        // check in Update passes as soon as any time has elapsed.
        stun_stopWatch = Time.time - stun_time;
        // Compared in Wounded against Random.Range(0, 99).
        stun_chance = 20;
        inAttackRange = false;
        extreme_mode = false;

        // Runs after every default is set, so a subclass can overwrite any of them.
        Start_EnemySpecific();
    }

    public virtual void Start_EnemySpecific()
    {

    }


    // Update is called once per frame
    void Update()
    {
        // The extreme_mode latch makes this switch happen once. A dead NPC is revived at once
        // instead of waiting out respawnTime.
        if(player.GetComponent<Behaviour_Player>().extreme_mode_game && !extreme_mode)
        {
            if (!alive)
            {
                // Stops the pending Die coroutine, which would otherwise call Resurrect a second
                // time, since extreme_mode is now true.
                StopAllCoroutines();
                Resurrect();
            }
            extreme_mode = true;
        }

        if (!alive)
        {
           return;
        }

        // Reset every frame. ScanForPlayer and Drop add to the vector and ExecuteMove applies it,
        // so these calls must stay in this order.
        total_move_vector = Vector3.zero;

        // For stun_time seconds after a stun (0.15 s by default), the NPC does no scanning,
        // wandering or attacking, although gravity still acts.
        if (Time.time - stun_stopWatch > stun_time )
        {
            ScanForPlayer();
            Attack();
        }

        Drop();
        
        ExecuteMove();
    }

    public void ExecuteMove()
    {
        _characterController.Move(total_move_vector);
    }

    public void PlayerInSight()
    {
        // Recomputed on every scan, so it stays true only while a cast this frame reaches the
        // player within attackDistance.
        inAttackRange = false;
        if (Vector3.Distance( player.transform.position, transform.position )  < scanDistance)
        {
            // One sphere cast per degree, from -45 up to 44, which is 90 casts per frame while the
            // player is within scanDistance.
            for (float ang = minAngleScan; ang < maxAngleScan; ang++)
            {
                Vector3 lookVector = Quaternion.Euler(0, ang, 0) * transform.forward;
                Ray ray = new Ray(transform.position, lookVector);

                RaycastHit info;
                // The cast has radius 1 and no length limit, so the distance check below is what
                // caps detection at scanDistance.
                if (Physics.SphereCast(ray, 1f, out info))
                {
                    GameObject objHit = info.transform.gameObject;
                    // The player is recognised only by its GameObject name.
                    if (objHit.name == "Player")
                    {

                        float distToPlayer = Vector3.Distance(info.point, transform.position);

                        if ( distToPlayer < scanDistance)
                        {
                            // The sound plays only on the change from unseen to seen.
                            if (!playerSeen)
                            {
                                play_player_seen_sound(); 
                            }
                            playerSeen = true;
                            wandering = true;

                            if (distToPlayer < attackDistance)
                            {
                                inAttackRange = true;
                            }
                        }

                    }

                    // if would like to assign same to be seen settings to other objects of same type.
                    Behaviour_Enemy enemy = objHit.GetComponent<Behaviour_Enemy>();
                    // Alertness spreads between NPCs: a cast that hits another Behaviour_Enemy
                    // that has already seen the player marks this one as having seen it too,
                    // without playing the sound.
                    if (enemy != null)
                    {
                        playerSeen = playerSeen || enemy.playerSeen;
                    }


                }
            }
        }
    }

    public virtual void play_player_seen_sound()
    {
        GetComponent<AudioSource>().PlayOneShot(snd_clip);
    }

    public void ScanForPlayer()
    {
        PlayerInSight();

        if (!do_not_wander && wandering )
        {
            if(Time.time - random_direction_change_stopWatch > random_direction_change_time)
            {
                // Random.Range(0, 2) returns 0 or 1, so the factor is -1 or +1. Every 4 seconds,
                // the turn direction therefore flips with even odds.
                turnSpeedScan *= -1+2*Random.Range(0, 2);
                random_direction_change_stopWatch = Time.time;
            }

            transform.Rotate(0, turnSpeedScan * Time.deltaTime, 0, Space.Self);

            Vector3 move_vector = Vector3.zero;
            move_vector.z = moveSpeed * Time.deltaTime;
            // Turns the local forward step into world space along the NPC's current heading.
            move_vector = transform.TransformDirection(move_vector);

            total_move_vector += move_vector;

        }
    }

    public virtual void RespondToPlayer()
    {

        if (playerSeen)
        {
            anim_playerSeen(); // does nothing as default
            rotateTowardsHor(player.transform.position);

            Vector3 move_vector = Vector3.zero;

            // distance to player
            float distance = Vector3.Distance(player.transform.position, transform.position);
             // The NPC closes in while farther than preferred_distance and backs off otherwise.
             // For example, with a preferred distance of 5 and an actual distance of 8, it moves
             // forward at 3 units per second.
             if(preferred_distance < distance)
            {
                move_vector.z = moveSpeedAttack * Time.deltaTime;
            } else
            {
                move_vector.z = -moveSpeedAttack * Time.deltaTime;
            }

            move_vector = transform.TransformDirection(move_vector);

            total_move_vector += move_vector;
        }
    }

    private void WallBump()
    {
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;

        // no rigidbody
        if (body == null || body.isKinematic)
            return;

        WallBump();
    }

    public void Drop()
    {
        Vector3 drop_vector = Vector3.zero;
        // This is a fixed downward step of 2 * -9.8 = -19.6 units per second, not an accelerating
        // fall. The CharacterController stops it at the ground.
        drop_vector.y += 2*gravity0 * Time.deltaTime;
        total_move_vector += drop_vector;
    } 

    public virtual void Attack()
    {
        if (playerSeen && inAttackRange)
        {
            // A 2-second cooldown. Because Start sets attackStopwatch to Time.time, the first
            // attack comes at least 2 s after spawning.
            if (Time.time - attackStopwatch > attackDelay)
            {
                anim_Attack();
                attackStopwatch = Time.time;
            }
        }
    }

    public void RespondToWound(Vector3 posAttacker)
    {
        playerSeen = true;
        rotateTowardsHor(posAttacker);
    }

    public void HitByPlayerAttack(Vector3 pos_attacker, float damage)
    {
        health -= damage;
        // The small tolerance absorbs rounding left over from fractional damage.
        if(health <= 0.0001f)
        {
            StartCoroutine( Die() );
        } else
        {
           StartCoroutine( Wounded(pos_attacker) );
        }
    }

    private IEnumerator Wounded(Vector3 pos_attacker)
    {
        // The integer overload returns 0 to 98. With stun_chance at 20, 21 of those 99 values
        // cause a stun, about 21%.
        if (Random.Range(0,99) <= stun_chance)
        {
            stun_stopWatch = Time.time;
        }
        GetComponent<Behaviour_NPC>().RespondToWound( pos_attacker );
        yield return new WaitForSeconds(4f);
    }

    public GameObject makeBloodPool(float size0)
    {
        GameObject pool = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        pool.GetComponent<Collider>().isTrigger = false;
        pool.GetComponent<Collider>().enabled = false;

        // A flattened sphere whose collider is disabled, so it is purely visual.
        pool.transform.localScale = new Vector3(size0, 0.01f, size0);
        Vector3 pos_new = transform.position;
        // Lowered by the NPC's own y scale so the pool sits near its feet.
        pos_new.y = transform.position.y - transform.localScale.y;
        pool.transform.position = pos_new;
       
        pool.GetComponent<Renderer>().material.SetColor("_Color", Color.red);

        return pool;
    }

    public IEnumerator Die()
    {
        anim_Die();
        // Clearing alive makes Update return early. Disabling both colliders stops further hits
        // and movement.
        alive = false;
        GetComponent<Collider>().enabled = false;
        GetComponent<CharacterController>().enabled = false;
        yield return new WaitForSeconds(respawnTime);
        // Outside extreme mode, a dead NPC stays dead.
        if (extreme_mode)
        {
            Resurrect();
        }
    }

    public virtual void Resurrect()
    {
        GetComponent<Collider>().enabled = true;
        GetComponent<CharacterController>().enabled = true;
        alive = true;
        // Forgets the player, so it must spot them again before attacking.
        playerSeen = false;
        wandering = true;
        health = health_full;
        anim_Resurrect();
    }

    public void rotateTowardsHor(Vector3 pos)
    {
        // Levelling the target height makes LookAt turn the NPC only about the vertical axis.
        pos.y = transform.position.y;
        transform.LookAt(pos);
    }

    public virtual void anim_playerSeen()
    {

    }

    public virtual void anim_Attack()
    {

    }

    public virtual void anim_Die()
    {
    }

    /// <summary>
    /// Each resurrection halves the next wait: 20, then 10, then 5 seconds. A subclass override
    /// that skips base loses this shortening.
    /// </summary>
    public virtual void anim_Resurrect()
    {
        respawnTime *= 0.5f;
    }
}
