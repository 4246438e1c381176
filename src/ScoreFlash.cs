/*
 * Blinks the high-score label once the score keeper flags a new high score, toggling it every 0.3
 * seconds.
 */
using UnityEngine;

public class ScoreFlash : MonoBehaviour {
private Scores scoreKeeper;
public UILabel tick;
private bool beaten = false;
private int counter = 0;
	// Use this for initialization
	void Start () {
		scoreKeeper = GameObject.Find("GameManagers/ScoreKeeper").GetComponent<Scores>();
		tick = GameObject.Find("Menus/Camera/Anchor/HUD/ScoreFrame/Sprite/Label_1/HighScoreBroke").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
	if (scoreKeeper.highScoreNotice == true && beaten == false){
			// Set first so the repeating Flash is scheduled only once.
			beaten = true;
			InvokeRepeating("Flash", 0.0f, 0.3f);
	}
	}

	void Flash () {
		counter = counter + 1;
		// Twenty toggles, about six seconds, then the label stays shown.
		if (counter <= 20){
			tick.enabled = !tick.enabled;
		}
		else {
			tick.enabled = true;
		}
	}
}
