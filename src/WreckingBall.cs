/*
 * Loops the crane clip on objects named WreckingBall if sound is on at start. After that, every
 * frame sets the volume to full or zero to match the game's sound setting.
 */
using UnityEngine;

public class WreckingBall : MonoBehaviour {

	public AudioClip crane;

	GameController gameController;

	void Start () {
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();

		audio.loop = true;
		audio.volume = 1.0f;

		if ((gameObject.name.Contains ("WreckingBall")) && (gameController.soundOn)) {
			audio.clip = crane;
			audio.Play ();
			}
	}
	

	void Update () {
		if (gameController.soundOn) {
			audio.volume = 1.0f;
		} else {
			audio.volume = 0.0f;
		}
	}
}
