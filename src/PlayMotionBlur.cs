using UnityEngine;

public class PlayMotionBlur : MonoBehaviour {
	// Misc Objects needed
	private GameController gameController;					// Reference to game's GameController
	private GullBehaviour gull;								// Reference to Gull Object Behaviour
	private MotionBlur motionBlur;							// Motion Blur Object
	
	// Use this for initialization
	void Awake () {
		// Needs an object named exactly "gameController" in the scene, otherwise this throws in
		// Awake.
		this.gameController = GameObject.Find("gameController").GetComponent<GameController>();
		this.gull = this.gameController.player.GetComponent<GullBehaviour>();
		this.motionBlur = this.gameObject.GetComponent<MotionBlur>();
		
		// Blur is switched off as soon as the object wakes, before its first rendered frame.
		this.DeactivateEffect();
	}//END Awake()
	
	// Update is called once per frame
	void Update () {
	
	}//END Update()
	
	/*
	 * 	DeactivateEffect()
	 * 
	 * 	Deactivates The Motion Blur's Effect
	 */
	private void DeactivateEffect () { 
		this.motionBlur.enabled = false;

	}//END DeactivateEffect()
}//END Class
