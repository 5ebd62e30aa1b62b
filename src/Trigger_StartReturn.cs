using UnityEngine;

public class Trigger_StartReturn : MonoBehaviour{
    [SerializeField] public GameObject player;
    

    // Start is called before the first frame update
    void Start(){
        
    }

    // Update is called once per frame
    void Update(){
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.name != "Player"){
            return;
        }

        
        player.GetComponent<Behaviour_Player>().extreme_mode_game = true;
        
        

    }

}
