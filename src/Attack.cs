/*
 * Fires a fireball prefab from this object on each frame that the left mouse button is held and
 * the cooldown has passed. Update works out readiness as elapsed time divided by attackDelay and
 * passes it to inner_Shoot. inner_Shoot resets the stopwatch, triggers the child animator and
 * spawns a fireball one unit ahead, alternating between left and right. The fireball's size,
 * damage and speed are then scaled by this component's modifiers.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    [SerializeField] public GameObject prefab_Fireball;
    private GameObject _fireball;
    public float attackDelay;
    public float attackTimeStopwatchStart;

    public float damage_mod; // standard 0.5
    public float explosion_mod; // standard x1

    public float speed_mod; // standard x1

    public bool extreme_mode;
    private int LR;

    void Start()
    {
        damage_mod = 0.5f;
        explosion_mod = 1;
        attackDelay = 0.5f;
        speed_mod = 1;
        // Backdating the stopwatch by one delay puts readiness at exactly 1 on the first frame, so
        // a shot is possible as soon as any time passes.
        attackTimeStopwatchStart = Time.time - this.attackDelay;

        extreme_mode = false;

        LR = 0;
    }

    void Update()
    {
        float propReady = this.inner_show_fireball_readiness();
        this.inner_Shoot(propReady);
    }

    public void inner_Shoot(float propReady)
    {
        if (Input.GetMouseButton(0) && propReady > 1) 
        {
            

            this.attackTimeStopwatchStart = Time.time;
            this.anim_Attack();
            Vector3 pos_move = new Vector3(0,0,0);
            // LR alternates between 0 and 1, giving offsets of -0.25 and +0.25 times the x scale,
            // so successive shots leave from alternate sides.
            pos_move.x = (-0.25f + 0.5f*LR) * this.transform.localScale.x;
            LR = (LR + 1) % 2;

            this._fireball = Object.Instantiate(this.prefab_Fireball);
            this._fireball.transform.position = this.transform.TransformPoint(Vector3.forward*1 + pos_move);
            this._fireball.transform.rotation = this.transform.rotation;

            Vector3 scale = this._fireball.transform.localScale;
            float scale_mod = this.damage_mod;
            if (scale_mod > 5){
                scale_mod = 5;
            }
            // Size grows by half the modifier's excess over 1, with the modifier capped at 5: 0.5
            // gives 0.75x, 3 gives 2x, and 5 or more gives 3x.
            scale *= 1 + (scale_mod - 1) / 2;

            this._fireball.transform.localScale = scale;

            this._fireball.GetComponent<Fireball2>().damage *= this.damage_mod;
            this._fireball.GetComponent<Fireball2>().speed *= this.speed_mod;
        }
    }

    float inner_show_fireball_readiness()
    {
        
        return (Time.time - attackTimeStopwatchStart) / this.attackDelay;
    }


    public void anim_Attack()
    {
        Animator anim = this.transform.GetChild(0).GetComponent<Animator>();
        anim.SetTrigger("Attack");
    }
}
