/*
 * Swings a door 90 degrees about its vertical axis over one second after OpenDoor is called, and
 * plays a clip once. OpenDoor sets the flags and the start time, and Update then derives the angle
 * from the elapsed time.
 */
using UnityEngine;

public class Behaviour_Door : MonoBehaviour {

    public bool open0;
    public float height;

    [SerializeField] public AudioClip snd_clip; 

    private bool opening;
    private float timeStartOpen;
    private float timeToOpen;

    private float startAngle;

    private void Start() {

        this.open0 = false;
        this.timeToOpen = 1.0f;
        this.timeStartOpen = Time.time;

        this.startAngle = this.transform.eulerAngles.y;

        this.height = this.GetComponent<BoxCollider>().size.y;
    }	

    // Update is called once per frame
    void Update () {
        float dt = Time.time - timeStartOpen;

        if (opening && dt <= timeToOpen){
            Vector3 eulerAngles = new Vector3();
            // With timeToOpen at 1, at dt 0.5 the door sits 45 degrees below its starting yaw.
            float goalAngle = startAngle - dt * (90.0f / timeToOpen);
            eulerAngles.y = goalAngle;
            this.transform.eulerAngles = eulerAngles;
        }
	}

    public void OpenDoor() {
        // Once open0 is set, later calls do nothing, so the sound and the swing happen only once.
        if (this.open0){
            return;
        }

        this.open0 = true;
        this.opening = true;
        this.timeStartOpen = Time.time;
        this.GetComponent<AudioSource>().PlayOneShot(this.snd_clip);
    }

}
