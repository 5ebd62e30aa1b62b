/*
 * Shows this trigger's text on the shared myGUI while the player stands inside it, or for a given
 * time when DisplayMessage is called, and clears it 1.8 seconds after the player leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageTrigger : MonoBehaviour{
    [SerializeField] public GameObject myGUI;
    public string text0;
    // Start is called before the first frame update
    void Start(){
       
    }

    // Update is called once per frame
    void Update(){
        
    }

    public void DisplayMessage(string text0, float dur0){
        this.text0 = text0;
        myGUI.GetComponent<myGUI>().DisplayMessage(text0);
        StartCoroutine(EndMessage(dur0));
    }
    private void OnTriggerEnter(Collider other)
    {

        // Matches by object name, so the player object must be named exactly "Player".
        if(other.name == "Player"){
            myGUI.GetComponent<myGUI>().DisplayMessage(text0);
        
        }
       
    }

     private void OnTriggerExit(Collider other)
    {

        if(other.name == "Player"){
            Debug.Log("x " + this.gameObject);
            StartCoroutine(EndMessage(1.8f));
        }
       
    }
     public IEnumerator EndMessage(float dur0){
        yield return new WaitForSeconds(dur0);
        // Clears the GUI only if it still shows this trigger's text, so a newer message from
        // another source is not wiped out.
        if(myGUI.GetComponent<myGUI>().added_text == text0){
            myGUI.GetComponent<myGUI>().DisplayMessage(null);
            
        }
        text0 = null;
    }

       





}
