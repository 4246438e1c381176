/*
 * Plays the attached audio on Awake unless the saved SFX setting is 0.
 */
using UnityEngine;

public class TrollIntroAudio : MonoBehaviour {

	void Awake () {
		bool SFX_On = PlayerPrefs.GetInt("SFX_On", 1) == 1 ? true : false;
		if (SFX_On)
		{
			audio.Play ();
		}
	}
	
	void Update () {
	
	}
}
