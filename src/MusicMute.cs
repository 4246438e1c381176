using UnityEngine;

public class MusicMute : MonoBehaviour {
	private AudioController audioController;				// Reference to game's AudioController
	
	// Use this for initialization
	void Start () {
		// Taken in Start so AudioController's Awake has already set its instance.
		this.audioController = AudioController.instance;
	}//END Start()
	
	/// <summary>
	/// Plays the mute sound regardless of the sound setting, unlike ResetScore.
	/// </summary>
	void OnClick () {
		this.audioController.playSoundEffect(SoundEffects.MusicMute);
	}//END OnClick()
	
}//END MusicMute Class
