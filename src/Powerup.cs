/*
 * One-time pickup that, when the player touches it, plays a sound, applies one of four boosts
 * chosen by powerup_type to the player's Behaviour_Player or Attack component, flashes the player
 * in a matching colour and hides itself.
 */
using UnityEngine;

public class Powerup : MonoBehaviour{
    [SerializeField] public GameObject player0;
    [SerializeField] public int powerup_type;
    // 0 attack speed
    // 1 restore health
    // 2 damage up
    // 3 speed up

    [SerializeField] public AudioClip snd_clip;
    /// <summary>
    /// False after the first pickup, so further trigger entries do nothing.
    /// </summary>
    private bool alive;
    void Start(){
        alive = true;
    }

    public void OnTriggerEnter(Collider other){
        if(!alive){
            return;
        }
        if(other.name != "Player"){
            return;
        }
        alive = false;
        this.GetComponent<AudioSource>().PlayOneShot(snd_clip);

        Behaviour_Player player_behaviour = player0.GetComponent<Behaviour_Player>();
        Attack weapon_behaviour = player0.GetComponent<Attack>();
        if(powerup_type == 0){
            // Shortens the delay by a third each time, e.g. 0.6 becomes 0.402.
            weapon_behaviour.attackDelay *= 0.67f;
            player_behaviour.StartCoroutine(player_behaviour.Flash(Color.white, 0.15f));
        }
        else if(powerup_type == 1){
            player_behaviour.health = player_behaviour.max_health;
            player_behaviour.StartCoroutine(player_behaviour.Flash(Color.green, 0.15f));
        }
		else if(powerup_type == 2){
            weapon_behaviour.damage_mod += 0.5f;
            player_behaviour.StartCoroutine(player_behaviour.Flash(Color.blue, 0.15f));
        }
		else if(powerup_type == 3){
            weapon_behaviour.speed_mod++;
            player_behaviour.StartCoroutine(player_behaviour.Flash(Color.yellow, 0.15f));
        }

        
        // Hides the mesh and the first child instead of destroying the object, so the AudioSource
        // can still play the clip.
        this.GetComponent<MeshRenderer>().enabled = false;
		this.transform.GetChild(0).gameObject.SetActive(false);

    }


}
