/*
 * Acts as a level exit. When an object named Player enters the trigger, it shows a message with
 * the time since the level loaded, plays a 3.1-second light sequence, then loads the scene chosen
 * by toLevel. A toLevel outside 0 to 4 does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndLevel : MonoBehaviour
{
    [SerializeField] public Light lighting0;
    [SerializeField] public GameObject player0;
    [SerializeField] public GameObject myGUI;
    [SerializeField] public int toLevel;  // 0: Level1 (dungeon); 1: LevelVillageAttack; 2: LevelArcade, 3: LevelArcade; 4: LevelVillage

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
        // Any other entering object is ignored.
        if (other.name != "Player")
        {
            return;
        }

        if (toLevel == 0)
        {
            string time = "Entering the old dungeons... Time: " + Time.timeSinceLevelLoad;
            myGUI.GetComponent<myGUI>().DisplayMessage(time);
            StartCoroutine(EndLevelAnim());
            return;
        }
        if (toLevel == 1)
        {
            string time = "Screams in the distance - the village is under attack! Time: " + Time.timeSinceLevelLoad;
            myGUI.GetComponent<myGUI>().DisplayMessage(time);
            StartCoroutine(EndLevelAnim());
            return;
        }
        if (toLevel == 2)
        {
            string time = "The evil was among us. Time: " + Time.timeSinceLevelLoad;
            myGUI.GetComponent<myGUI>().DisplayMessage(time);
            StartCoroutine(EndLevelAnim());
            return;
        }
        if (toLevel == 3)
        {
            string time = "Arcade game (in progress). Time: " + Time.timeSinceLevelLoad;
            myGUI.GetComponent<myGUI>().DisplayMessage(time);
            StartCoroutine(EndLevelAnim());
            return;
        }
        if (toLevel == 4)
        {
            string time = "Return... eternally... Time : " + Time.timeSinceLevelLoad;
            myGUI.GetComponent<myGUI>().DisplayMessage(time);
            StartCoroutine(EndLevelAnim());
            return;
        }        
    }

    public IEnumerator EndLevelAnim()
    {
        lighting0.color = Color.white;
        lighting0.intensity = 0.5f;
        // The light goes dim at 0.5 for 1.5 s, then 1 for 1.5 s, then flares to 100.5 for 0.1 s
        // before the scene changes.
        yield return new WaitForSeconds(1.5f);

        lighting0.color = Color.white;
        lighting0.intensity = 1f;
        yield return new WaitForSeconds(1.5f);

        lighting0.color = Color.white;
        lighting0.intensity = 100.5f;
        yield return new WaitForSeconds(0.1f);

        // Scene names are resolved at runtime, so each must be included in the build for the load
        // to succeed.
        if (toLevel == 0)
        {
            SceneManager.LoadScene("Level1");
        }
        else if (toLevel == 1)
        {
            SceneManager.LoadScene("LevelVillageAttack");
        }
        else if (toLevel == 2)
        {
            SceneManager.LoadScene("LevelArcade");
        }
        else if (toLevel == 3)
        {
            SceneManager.LoadScene("LevelArcade");
        }
        else if (toLevel == 4)
        {
            SceneManager.LoadScene("LevelVillage");
        }
    }
}
