/*
 * Draws the immediate-mode HUD: a top-left line with the player's health, mouse sensitivity and
 * whole seconds since the level loaded, plus a large centred message whenever added_text is set
 * through DisplayMessage.
 */
using UnityEngine;

public class myGUI : MonoBehaviour
{
	//this gonna be the player
    [SerializeField] public GameObject player0;
	public string added_text;
	
	
	void Start ()
	{	
		added_text = null;
		
		
	}
	
	
	private void OnGUI()
	{
		
		
		// Assumes the Rotate component sits on the player's second child.
		int sens_levels = player0.transform.GetChild(1).GetComponent<Rotate>().nMouseSensAdj;
		int sens = 1 + player0.transform.GetChild(1).GetComponent<Rotate>().mouseSensAdj;
		
		
		
		
		 GUI.Label(new Rect(10, 10, 640, 90), "Health: " + player0.GetComponent<Behaviour_Player>().health + ". Sensitivity: " + (sens) + "/" + (sens_levels) + ". Time: " + Mathf.Round(Time.timeSinceLevelLoad));
 
		//show message if method to do so gets called:
		int h = Screen.height;
		// null means no message, so DisplayMessage(null) hides it.
		if(added_text != null){
			GUIStyle style = new GUIStyle(GUI.skin.label);
			style.alignment = TextAnchor.MiddleCenter;
			style.margin = new RectOffset();
			style.padding = new RectOffset();
			style.fontSize = 25;
			style.fontStyle = FontStyle.Bold;
			GUI.Label(new Rect(10, h/2, Screen.width - 10, 90), added_text, style);	
		}
	}
	
	public void DisplayMessage(string text0){
		added_text = text0;
	}
	
	
	
	
	
}
