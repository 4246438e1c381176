/*
 * When an object tagged seagull enters, sets the controller's isInTutorial to this trigger's
 * entryBool.
 */
using UnityEngine;

public class TutorialSpeedTriggerScipt : MonoBehaviour {

    GameController gameController;
    public bool entryBool = false;

	// Use this for initialization
	void Start () {

        // Looks the controller up by object name rather than tag; if none is found, GetComponent
        // throws here.
        gameController = GameObject.Find("gameController").GetComponent<GameController>();
	
	}
	
	void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag("seagull"))
        {
            gameController.isInTutorial = entryBool;
        }
    }
}
