/*
 * One-shot pressure plate: the first time an object named Player or Knight enters it, it opens
 * door1 through Behaviour_Door, squashes itself to a tenth of its height and plays a sound.
 */
using UnityEngine;

public class Trigger_Door_1 : MonoBehaviour{
    [SerializeField] public GameObject door1;

    [SerializeField] public AudioClip snd_clip_trigger;
    private bool fired;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(this.gameObject + " " + other);
        if(fired || (other.name != "Player" && other.name != "Knight")){
            return;
        }
        // Set before the door opens so later entries return early.
        fired = true;
        door1.GetComponent<Behaviour_Door>().OpenDoor();
        
        Vector3 temp = this.transform.localScale;
        temp.y *= 0.1f;
        this.transform.localScale = temp;
        this.GetComponent<AudioSource>().PlayOneShot(snd_clip_trigger);

    }

}
