/*
 * Handles a player fireball. It plays a shoot sound on spawn, flies forward at 20 units per
 * second, and is destroyed after 1.25 s if nothing stops it. A live enemy tagged Enemy takes
 * damage and the fireball explodes. Most other colliders also explode it, while the player,
 * weapon, powerups and other projectiles let it pass. The explosion plays a sound, raises the
 * light to 10 and destroys the object 0.125 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fireball2 : MonoBehaviour
{
    // a new fireball

    [SerializeField] public Light light0;
    [SerializeField] public GameObject prefab_Fireball;
    [SerializeField] public AudioClip snd_clip_shoot;
    [SerializeField] public AudioClip snd_clip_explode;

    public float speed = 20f;
    public float damage = 1f;
    public float explosion_mod = 1f;
    private GameObject _fireball;

    private float lifespan = 1.25f;
    public bool _exploding;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<AudioSource>().PlayOneShot(snd_clip_shoot);
        _exploding = false;
        // The lifetime timer runs alongside any explosion, and whichever Destroy comes first
        // removes the object.
        StartCoroutine( fizzle_out() );
    }

    // Update is called once per frame
    void Update()
    {
        if (_exploding)
        {
            return;
        }

        transform.Translate(0, 0, speed*Time.deltaTime );
    }

    private void OnTriggerEnter(Collider other)
    {
        if (_exploding)
        {
            return;
        }

        // An enemy that is already dead never reaches the else branch, so the fireball passes
        // through without exploding.
        if (other.tag == "Enemy")
        {
            // Requires a Behaviour_Enemy component on anything tagged Enemy.
            Behaviour_Enemy target = other.GetComponent<Behaviour_Enemy>();

            if (target.alive)
            {
                target.HitByPlayerAttack(transform.position, damage);
                StartCoroutine(ExplodeFireball());
            }
        }
        else if (   other.tag != "Ignore"
            && other.tag != "Powerup"
            && other.tag != "Projectile"
            && other.tag != "MessageTrigger"
            && other.name != "Player"
            && other.name != "Weapon"
            && other.GetComponent<Rock>() == null
            && other.GetComponent<Poison>() == null
            && other.GetComponent<MagicMissile>() == null
            && other.GetComponent<Fireball2>() == null )
        {
            Debug.Log(other);
            StartCoroutine(ExplodeFireball());
        }

    }


    private IEnumerator ExplodeFireball()
    {
        GetComponent<AudioSource>().PlayOneShot(snd_clip_explode);
        // Stops movement and blocks further hits while the explosion plays.
        _exploding = true;
        light0.intensity = 10f;

        yield return new WaitForSeconds(0.125f);

        Destroy(gameObject);
    }

    private IEnumerator fizzle_out()
    {
        yield return new WaitForSeconds(lifespan);

        Destroy(gameObject);
    }
}
