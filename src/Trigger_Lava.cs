/*
 * While an object with Behaviour_Player stays in the lava, calls its Attacked with 1 damage at
 * most once every 0.3 seconds; the whole trigger shares one timer.
 */
using UnityEngine;

public class Trigger_Lava : MonoBehaviour{
    // Start is called before the first frame update
    public float damage;
    public float damage_Time;
    public float damage_Stopwatch;
    void Start(){
        damage = 1f;
        damage_Time = 0.3f;
        // Starting the stopwatch one interval back lets the first contact deal damage at once.
        damage_Stopwatch = Time.time - damage_Time;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other){
        Behaviour_Player behaviour_player = other.GetComponent<Behaviour_Player>();
        if(behaviour_player != null){
            if(Time.time - damage_Stopwatch > damage_Time){
                behaviour_player.Attacked(damage);
                damage_Stopwatch = Time.time;            
            }
        }
    }
}
