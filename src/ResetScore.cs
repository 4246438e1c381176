using UnityEngine;

public class ResetScore : MonoBehaviour {
	private AudioController audioController;				// Reference to game's AudioController
	
	// Use this for initialization
	void Start () {
		this.audioController = AudioController.instance;
	}//END Start()
	
	/// <summary>
	/// Sound plays only when sound effects are enabled; the click does nothing else here.
	/// </summary>
	void OnClick () {
		if (SoundController.SoundEnabled){
			this.audioController.playSoundEffect(SoundEffects.ResetButtonSound);
		}//END IF
	}//END OnClick()
	
}//END ResetScore Class
