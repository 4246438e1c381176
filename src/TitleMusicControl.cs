/*
 * Starts the title music when this object starts, through the shared music controller.
 */
using UnityEngine;

public class TitleMusicControl : MonoBehaviour {

	MusicControl musicControl;

	void Awake () {
	
	}
	void Start () {
		musicControl = MusicControl.instance;
		MusicControl.instance.playTitleMusicAudio(true);
	}
	
	void Update () {
	
	}
}
