/*
 * Draws the pause screen's daily-challenge readout every frame from the progress count saved in
 * PlayerPrefs and the target held by the DailyChallenge component. Progress appears as text and as
 * a bar whose horizontal scale is the completed fraction, held at 1 once the count passes the
 * target. Awake finds those objects by name and tag, so they must exist in the scene before Start
 * and Update use them.
 */
using UnityEngine;
using System.Net.Sockets;


public class PauseController : MonoBehaviour {
	public UILabel pauseOne,pauseTwo,pauseThree;
	public UISprite pauseProgressOne,pauseProgressTwo,pauseProgressThree;
	public UISprite pauseOneCompletion,pauseTwoCompletion,pauseThreeCompletion;
	public UILabel pause_coins;
	public UISprite musicIcon,soundIcon;

	public UILabel challengeName;
	private float challengeXScale;
	private DailyChallenge dailychallenge;	
	public UILabel dailyAmount;
	public UISprite challengeProgress, challengeComplete;

	private GameController gameController;

	public static string coinsFormat="0,000,000";

	void Awake(){

		dailychallenge = GameObject.Find("DailyChallengeScreen").GetComponent<DailyChallenge>();

		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

	}

	void Start () {
		challengeComplete.gameObject.SetActive(false);

		challengeName.text = "" + dailychallenge.GetCurrentChallenge();
	
	}
	
	// Update is called once per frame
	void Update () {

		// Only a count strictly above the target takes this branch, e.g. 12 with target 10 shows
		// "10 of 10" with a full bar.
		if (PlayerPrefs.GetInt("DailyChallengeValue") > dailychallenge.getCompletionValue()) {
			dailyAmount.text = dailychallenge.getCompletionValue() + " of " + dailychallenge.getCompletionValue();
			challengeXScale = 1.0f;
		}
		else {
			dailyAmount.text = "Progress: " + PlayerPrefs.GetInt("DailyChallengeValue") + " of " + dailychallenge.getCompletionValue();
			// A count equal to the target lands here: 10 of 10 gives 1.0 and so the complete
			// sprite below, while 3 of 10 gives 0.3.
			challengeXScale = (float)PlayerPrefs.GetInt("DailyChallengeValue") / (float)dailychallenge.getCompletionValue();
		}
			
			challengeProgress.transform.localScale = new Vector3(challengeXScale,1,1);
			challengeProgress.spriteName = challengeXScale >= 1.0f ? "missionbar_complete" : "missionbar1";

		// The completion marker is only switched on here; nothing in this class hides it again
		// after Start.
		if (dailychallenge.IsCurrentMissionComplete) {
			challengeComplete.gameObject.SetActive(true);
		}
	}
}
