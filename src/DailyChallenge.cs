using UnityEngine;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// One challenge a day, picked from the texts Missions passes to IncrementDailyChallenge. The
/// target is the number in the text; progress is kept in "DailyChallengeValue". An "(in one
/// flight)" challenge starts again from 0 each flight; a challenge completes once, at its target.
/// </summary>
public class DailyChallenge : MonoBehaviour
{
	#region Variables
	public string[] challenges = new string[] {
		"Travel 15000 metres (in total)",
		"Score 300000 points (in total)",
		"Score 50000 points (in one flight)",
		"Dodge 10 Missiles (in total)",
		"Collect 1500 coins (in total)",
		"Collect 15 burgers (in total)",
		"Collect 5 burgers (in one flight)",
		"Collect 15 lollies (in total)",
		"Collect 5 lollies (in one flight)",
		"Collect 15 tuna cans (in total)",
		"Collect 5 tuna cans (in one flight)",
		"Use 5 powerups (in total)",
		"Shoot 25 birds (in total)",
		"Shoot 30 cars (in total)",
		"Shoot 30 people (in total)",
		"Shoot 10 people (in one flight)"
	};

	public bool missionComplete;
	private string currentChallenge;
	private int completionValue;
	#endregion

	void Awake()
	{
		// The day number picks the challenge; a new day clears the progress and completion.
		int day = (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay);
		currentChallenge = challenges[day % challenges.Length];
		completionValue = int.Parse(Regex.Match(currentChallenge, "[0-9]+").Value);

		if (PlayerPrefs.GetInt("DailyChallengeDay") != day)
		{
			PlayerPrefs.SetInt("DailyChallengeDay", day);
			PlayerPrefs.SetInt("DailyChallengeValue", 0);
			PlayerPrefs.SetInt("DailyChallengeComplete", 0);
		}
		missionComplete = PlayerPrefs.GetInt("DailyChallengeComplete") == 1;

		if (!missionComplete && currentChallenge.Contains("(in one flight)"))
		{
			PlayerPrefs.SetInt("DailyChallengeValue", 0);
		}
	}

	public string GetCurrentChallenge()
	{
		return currentChallenge;
	}

	public int getCompletionValue()
	{
		return completionValue;
	}

	public bool IsCurrentMissionComplete
	{
		get { return missionComplete; }
	}

	/// <summary>
	/// Adds to the saved progress; reaching the target completes the challenge.
	/// </summary>
	public void IncreaseValue(int value)
	{
		if (missionComplete)
			return;

		int progress = PlayerPrefs.GetInt("DailyChallengeValue") + value;
		PlayerPrefs.SetInt("DailyChallengeValue", progress);

		if (progress >= completionValue)
		{
			missionComplete = true;
			PlayerPrefs.SetInt("DailyChallengeComplete", 1);
		}
	}
}
