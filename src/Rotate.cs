/*
 * Drives the camera this component sits on and turns the player with the mouse. Each frame Update
 * handles the F key (cycle four camera modes), L (cycle six sensitivity levels) and M (toggle the
 * map), then inner_Rotate yaws the player by mouse X and places the camera from the player's
 * current position and rotation for the active mode. When the map is on, show_map_func runs after
 * inner_Rotate and overrides that pose with a fixed overhead view. upshift_on, upshift and
 * upshift_off let other code pull the camera toward a raycast hit.
 */
using UnityEngine;

public class Rotate : MonoBehaviour{
    [SerializeField] public GameObject player0;
    public float rotate_speed0;

    public float mouse_sensitivity = 0.005f;
    /// <summary>
    /// Ranges from 0 to n_camera_modes - 1 and selects the branch taken in inner_Rotate.
    /// </summary>
    public int camera_mode;
    public int n_camera_modes;
    /// <summary>
    /// Pitch used only by mode 1, kept between -45 and 45 degrees across frames.
    /// </summary>
    public float vert_angle;

    public bool upshifting;
    public RaycastHit upshift_hit;
    /// <summary>
    /// Camera position set by inner_Rotate, before any upshift moves it.
    /// </summary>
    public Vector3 camera0_unshifted_position;
    /// <summary>
    /// Mode 0 offset in the player's local space, and a rotation that is added to the player's
    /// rotation.
    /// </summary>
    private Vector3 mode_0_position;
    private Vector3 mode_0_eulerAngles;

    /// <summary>
    /// Sensitivity index from 0 to nMouseSensAdj - 1; the HUD shows it plus one.
    /// </summary>
    public int mouseSensAdj;
    public int nMouseSensAdj;

    public bool showing_map;
    /// <summary>
    /// Camera pose from inner_Rotate, saved just before the map view replaces it.
    /// </summary>
    private Vector3 map_0_position;
    private Vector3 map_0_eulerAngles;


    private float x_rot_now;
    private float x_rot_acc;
    private float mouseX_prev;
    // Start is called before the first frame update
    void Start()
    {
        // start locked to the screen
        Cursor.lockState = CursorLockMode.Locked;

        // set this:
        rotate_speed0 = 180f;

        camera_mode = 0;
        n_camera_modes = 4;
        
        // need to keep track of this for mode 1:
        vert_angle = 0f;

        // must be false
        upshifting = false;

        mode_0_position = new Vector3(0f, 15f, -13f);
        mode_0_eulerAngles = new Vector3(45f, 0f, 0f);
        
        showing_map = false;
        
        // default mouse speed
        mouseSensAdj = 3;
        nMouseSensAdj = 6;



    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F)){
            camera_mode++;
            // Wraps from 3 back to 0.
            camera_mode = camera_mode % n_camera_modes;
        }

        if(Input.GetKeyDown(KeyCode.L)){
            mouseSensAdj++;
            // Wraps from 5 back to 0, so the shown sensitivity goes from 6 back to 1.
            mouseSensAdj = mouseSensAdj % nMouseSensAdj;
        }

        // Runs before the map check so show_map_func can save the freshly placed camera and then
        // override it.
        inner_Rotate();


        if(Input.GetKeyDown(KeyCode.M)){
            showing_map = !showing_map;
        }

        if(showing_map){
            show_map_func();
        }
        
    }

    public void show_map_func(){
        // Update only calls this while showing_map is true; the else branch restores the saved
        // pose for other callers.
        if(showing_map){
            map_0_position = this.transform.position;
            map_0_eulerAngles = this.transform.eulerAngles;
            Vector3 temp = Vector3.zero;
            temp.y = 350;
            // Puts the camera 350 units above the world origin, pitched 90 degrees to look
            // straight down.
            this.transform.position = temp;

            temp = Vector3.zero;
            temp.x = 90f;
            this.transform.eulerAngles = temp;
        }
        else{
            this.transform.position = (map_0_position);
            this.transform.eulerAngles = (map_0_eulerAngles);
        }
    }

    public void upshift_on(RaycastHit hit){
        upshifting = true;
        upshift_hit = hit;
    }
    public void upshift_off(){
        upshifting = false;
    }

    public void upshift(){
        Vector3 temp = upshift_hit.transform.position;
        // Places the camera at the hit object plus half the hit-to-player distance along the
        // camera's forward axis, e.g. a distance of 8 puts it 4 units forward of the hit.
        temp += this.transform.forward * 0.5f * Vector3.Distance(upshift_hit.transform.position, player0.transform.position);
        this.transform.position = temp;
    }

    public void inner_Rotate(){
        // The sensitivity shown on screen (1 + mouseSensAdj) scales the mouse; the default, 4, turns at rotate_speed0.
        float sens0 = (1 + mouseSensAdj) / 4f;
        // For example, mouseSensAdj 5 gives 6/4 = 1.5 and mouseSensAdj 0 gives 0.25.
        float mouseX0 = Input.GetAxis("Mouse X") * sens0;
        float mouseY0 = Input.GetAxis("Mouse Y") * sens0;

        
        if(camera_mode == 0){
            player0.transform.Rotate(
                0,
                mouseX0 * rotate_speed0 * Time.deltaTime,
                0);

            Vector3 offset = mode_0_position;

            // TransformDirection rotates the offset by the player's rotation, so the camera stays
            // 15 units up and 13 behind whichever way the player faces.
            offset = player0.transform.TransformDirection(offset);

            this.transform.position = (player0.transform.position + offset);

            offset = mode_0_eulerAngles;

            this.transform.eulerAngles = (player0.transform.eulerAngles + offset);

        }

        else if(camera_mode == 1){
            player0.transform.Rotate(
                0,
                mouseX0 * rotate_speed0 * Time.deltaTime,
                0);

            Vector3 offset = Vector3.zero;
            offset.x = 0;
            offset.y = 1;
            offset.z = 0;

            offset = player0.transform.TransformDirection(offset);

            this.transform.position = (player0.transform.position + offset);


            // Subtracting mouse Y pitches the view up when the mouse moves up, since a negative x
            // rotation looks up.
            vert_angle -= mouseY0 * rotate_speed0 * Time.deltaTime;
            if(vert_angle > 45f){
                vert_angle = 45f;
            }
            if(vert_angle < -45f){
                vert_angle = -45f;
            }

            // Keeps the player's yaw and replaces only the pitch.
            offset = player0.transform.eulerAngles;
            offset.x = vert_angle;
            this.transform.eulerAngles = offset;
        }

        else if(camera_mode == 2){
            player0.transform.Rotate(
                0,
                mouseX0 * rotate_speed0 * Time.deltaTime,
                0);

            // Over-the-shoulder view 5 units up and 7 behind, pitched 25 degrees down.
            Vector3 offset = Vector3.zero;
            offset.x = 0;
            offset.y = 5;
            offset.z = -7;

            offset = player0.transform.TransformDirection(offset);

            this.transform.position = (player0.transform.position + offset);

            // offset is reused, but all three components are overwritten, so the world-space
            // position value does not carry into the angles.
            offset.x = 25;
            offset.y = 0;
            offset.z = 0;

            this.transform.eulerAngles = (player0.transform.eulerAngles + offset);

            

        }

        else if(camera_mode == 3){
            player0.transform.Rotate(
                0,
                mouseX0 * rotate_speed0 * Time.deltaTime,
                0);


            // Overhead view 30 units up and 10 ahead of the player, looking straight down.
            Vector3 offset = Vector3.zero;
            offset.x = 0;
            offset.y = 30;
            offset.z = 10;

            offset = player0.transform.TransformDirection(offset);

            this.transform.position = (player0.transform.position + offset);

            offset.x = 90;
            offset.y = 0;
            offset.z = 0;

            this.transform.eulerAngles = (player0.transform.eulerAngles + offset);
        }

        camera0_unshifted_position = this.transform.position;

    }




}
