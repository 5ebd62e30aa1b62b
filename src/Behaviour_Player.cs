/*
 * Moves the player from keyboard axes through a CharacterController each frame. Forward is faster
 * than backward, strafing follows the axis directly, and vertical speed accelerates downward up to
 * a limit, with a jump when grounded. It then sets the Walking and Jumping flags on the Animator
 * of the first child. Damage comes in through Attacked, which flashes the scene light or, at zero
 * health, runs GameOver: a message, the death animation and a reload of the village scene half a
 * second later. extreme_mode_game is read by NPCs and set elsewhere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Behaviour_Player : MonoBehaviour
{

    [SerializeField]
    public Light lighting0;

    public float speed0_forward;
    public float speed0_backward;
    public float speed0_side;
    public float speed0_max;
    public float gravity0;
    public float jumpSpeed;
    public float max_health;
    public float health;
    public bool alive;
    public float orig_intensity;
    private CharacterController _characterController;
    public float _vert_speed;
    public float _max_fall_speed;
    public float _hor_speed;
    public float _hor_acc;
    public Vector3 std_eulerAngles_model;
    private float prevInputHorizontal;
    public bool extreme_mode_game;


    // Start is called before the first frame update
    void Start()
    {
        // Child 0 is taken as the model, and every anim_* method also reads child 0, so the order
        // of the hierarchy matters.
        std_eulerAngles_model = transform.GetChild(0).eulerAngles;
        _characterController = GetComponent<CharacterController>();
        // Stored so that Flash and FlashOverload can restore the original brightness.
        orig_intensity = lighting0.intensity;

        speed0_forward = 12f;
        speed0_backward = 4f;
        speed0_side = 10;
        gravity0 = -9.8f;
        jumpSpeed = 20f;

        max_health = 10;
        speed0_max = 12;
        health = max_health;

        _vert_speed = gravity0;
        // The terminal fall speed is 10 * -9.8 = -98 units per second.
        _max_fall_speed = 10*gravity0;
        _hor_speed = 0f;
        _hor_acc = 12;
        alive = true;
        extreme_mode_game = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey("escape"))
        {
            Application.Quit();
        }

        // The Escape check comes before this, so quitting still works after death.
        if (!alive)
        {
            return;
        }

        inner_Move();        
    }

    public void inner_Move()
    {
        Vector3 move_vector;
        move_vector = new Vector3(0, 0, 0);


        float vert_axis = Input.GetAxis("Vertical");
        if (vert_axis > 0)
        {
            move_vector.z += vert_axis * speed0_forward * Time.deltaTime;
        }
        if (vert_axis < 0)
        {
            // vert_axis is negative here, so z becomes negative at the slower backward speed of 4.
            move_vector.z += vert_axis * speed0_backward * Time.deltaTime;
        }

        float hor_axis = Input.GetAxis("Horizontal");
        // There is no acceleration: an axis value of 0.5 gives 5 units per second sideways at
        // once.
        _hor_speed = speed0_side * hor_axis;

        move_vector.x += _hor_speed * Time.deltaTime;

        prevInputHorizontal = hor_axis;

        // isGrounded reflects the previous frame's Move call.
        if (_characterController.isGrounded && Input.GetButtonDown("Jump"))
        {
            _vert_speed = jumpSpeed;
        }
        else
        {
            // Falling accelerates at 5 * -9.8 = -49 units per second squared. A jump at 20
            // therefore peaks after about 0.41 s.
            _vert_speed += 5*gravity0 * Time.deltaTime;
        }

        if(_vert_speed < _max_fall_speed)
        {
            _vert_speed = _max_fall_speed;
        }

        move_vector.y = _vert_speed * Time.deltaTime;
        // Converts to world space, so input moves the player relative to its facing.
        move_vector = transform.TransformDirection(move_vector);
        _characterController.Move(move_vector);


        // Tests the world-space vector, so any horizontal displacement counts as walking.
        if (move_vector.x !=0 || move_vector.z != 0)
        {
            anim_walking();
        } else
        {
            anim_still();
        }

        // The jump animation shows only while moving upward, so it turns off at the peak.
        if(move_vector.y > 0)
        {
            anim_jump();
        } else
        {
            anim_unjump();
        }
    }

    public void Attacked(float damage)
    {
        health--;
        Debug.Log("Health: " + health);
        if (health <= 0)
        {
            // GameOver clears alive, which stops Update from moving the player.
            StartCoroutine(GameOver());
        }
        else
        {
            StartCoroutine(Flash(Color.red, 0.1f));
        }
    }

    public IEnumerator Flash(Color col0, float dur0)
    {
        lighting0.color = col0;
        lighting0.intensity = 1.1f;
        yield return new WaitForSeconds(dur0);
        lighting0.color = Color.white;
        lighting0.intensity = orig_intensity;
    }

    public IEnumerator FlashOverload(Color col0, float dur0)
    {
        lighting0.color = col0;
        lighting0.intensity = 1100f;
        yield return new WaitForSeconds(dur0);
        lighting0.color = Color.white;
        lighting0.intensity = orig_intensity;
    }

    private IEnumerator GameOver()
    {
        // Seconds since this scene loaded.
        string time = "You survived until time: " + Time.timeSinceLevelLoad;
        // Requires a MessageTrigger component on the player object.
        gameObject.GetComponent<MessageTrigger>().DisplayMessage(time, 2f);
        anim_Die();
        alive = false;
        StartCoroutine( Flash(Color.red, 4f) );

        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("LevelVillage");
    }

    public void anim_walking()
    {
        transform.GetChild(0).GetComponent<Animator>().SetBool("Walking", true);
    }

    public void anim_still()
    {
        transform.GetChild(0).GetComponent<Animator>().SetBool("Walking", false);
    }

    public void anim_unjump()
    {
        transform.GetChild(0).GetComponent<Animator>().SetBool("Jumping", false);
    }

    public void anim_jump()
    {
        transform.GetChild(0).GetComponent<Animator>().SetBool("Jumping", true);
    }

    public void anim_Die()
    {
        Animator anim = transform.GetChild(0).GetComponent<Animator>();
        anim.SetBool("Walking", false);
        anim.SetBool("Alive", false);
    }
}
