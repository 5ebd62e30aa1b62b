using UnityEngine;

public class SceneController : MonoBehaviour{
    public bool extreme_mode;
    // Start is called before the first frame update
    void Start(){
        
    }

    // Update is called once per frame
    void Update(){
        Debug.Log(extreme_mode);
    }
}
