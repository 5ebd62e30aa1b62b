/*
 * Moves a hostile projectile forward at 25 units per second in its own space. It has a vertical
 * speed that drops by a fixed amount each frame, tracing an arc. On any trigger contact, a player
 * is hit through Attacked. Unless the other object belongs to a pass-through set, the projectile
 * explodes: it grows by 20% and is destroyed 0.125 s later. Subclasses can override movement and
 * the start hook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    public float speed;
    public float _vertSpeed;
    public float _gravity;
    public int damage = 1;

    private bool _exploding;

    // Start is called before the first frame update
    void Start()
    {
        speed = 25f;
        _vertSpeed = 2;
        // The change of -0.049 is applied per frame, not per second. Starting from 2, upward
        // motion ends after about 41 frames.
        _gravity = -9.8f*0.005f;
        _exploding = false;
        Start_ProjectileSpecific();
    }

    public virtual void Start_ProjectileSpecific()
    {

    }
    
    // Update is called once per frame
    void Update()
    {
        if (_exploding)
        {
            // Freezes the projectile in place while its explosion plays out.
            return;
        }

        movement();
    }

    public virtual void movement()
    {
        transform.Translate(0, _vertSpeed *Time.deltaTime, speed * Time.deltaTime);
        _vertSpeed += _gravity;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (_exploding)
        {
            return;
        }

        Behaviour_Player behaviour_player = other.GetComponent<Behaviour_Player>();
        if (behaviour_player != null)
        {
            // Damage is applied before the explode check, whatever tags the player has.
            behaviour_player.Attacked(damage);
        }

        if (other.tag != "Ignore"
            && other.tag != "Projectile"
            && other.tag != "MessageTrigger"
            && other.tag != "Enemy"
            && other.GetComponent<Rock>() == null
            && other.GetComponent<Poison>() == null
            && other.GetComponent<MagicMissile>() == null)
        {
            StartCoroutine(ExplodeProjectile());
        }

    }


    private IEnumerator ExplodeProjectile()
    {
        // Set first so that later trigger contacts during the 0.125 s delay are ignored.
        _exploding = true;
        Vector3 scale = transform.localScale;
        scale *= 1.2f;
        transform.localScale = scale;

        yield return new WaitForSeconds(0.125f);

        Destroy(gameObject);
    }

}
