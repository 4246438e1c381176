/*
 * Plays the mute sound effect when this object is clicked.
 */
using UnityEngine;

public class SoundMute : MonoBehaviour
{
	AudioController audioController;
	
	void Start()
	{
		audioController = AudioController.instance;
	}
	void OnClick()
	{
	       audioController.playSoundEffect(SoundEffects.SoundMute);
	}

}
