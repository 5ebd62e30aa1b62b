/*
 * Keeps the player visible from the camera. In camera mode 0, each frame clears the Rotate
 * component's upshift, then casts a ray from the camera toward the player. If something other than
 * the player is hit first, the camera is shifted using that hit. Separately, objects entering this
 * trigger fade to 10% alpha and become opaque again on exit.
 */
using UnityEngine;

public class CameraConnection : MonoBehaviour
{
    [SerializeField] public GameObject player0;
    [SerializeField] public Camera camera0;

    public int blocking_method; // 0: transparency of box, 1: walk around box

    // Start is called before the first frame update
    void Start()
    {
        blocking_method = 0;
    }

    // Update is called once per frame
    void Update()
    {     
        if (camera0.GetComponent<Rotate>().camera_mode == 0)
        {
            connect_to_player();
        }
    }

    public void connect_to_player()
    {
        // Clearing the shift before every ray means it lasts only as long as something still
        // blocks the view.
        camera0.GetComponent<Rotate>().upshift_off();

        // The direction is measured from the unshifted position, while the ray starts from the
        // camera's current position.
        Vector3 to_player = (player0.transform.position - camera0.GetComponent<Rotate>().camera0_unshifted_position );
        Ray ray = new Ray(camera0.transform.position, to_player);
        
        if ( Physics.Raycast(ray, out RaycastHit info) )
        {
            GameObject objHit = info.transform.gameObject;
            if (objHit.name != "Player")
            {
                camera0.GetComponent<Rotate>().upshift_on( info );
            }

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject);
        // Only method 0 does anything; any other value leaves objects unchanged.
        if (blocking_method == 0)
        {
            set_transparent(other.gameObject);
            return;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (blocking_method == 0)
        {
            set_opaque(other.gameObject);
        }
    }

    public void set_transparent(GameObject GO_hit)
    {
        // Objects tagged Ignore are skipped. Any other object needs a Renderer, or this throws.
        if (GO_hit.tag != "Ignore")
        {
            Color color = GO_hit.GetComponent<Renderer>().material.color;
            color.a = 0.1f;
            GO_hit.GetComponent<Renderer>().material.color = color;
        }
    }

    public void set_opaque(GameObject GO_hit)
    {
        if (GO_hit.tag != "Ignore")
        {
            Color color = GO_hit.GetComponent<Renderer>().material.color;
            color.a = 1f;
            GO_hit.GetComponent<Renderer>().material.color = color;
        }
    }
}
