/*
 * Tests the game scene's Scores component. The cases cover time score from distance flown, awards
 * scaled by the multiplier, the combo window with its labels and colours, coloring and blinking on
 * a new best, coin, car and distance notes, and the saved table of fifteen entries. Flight starts
 * a run at a chosen gull speed, steps one frame and returns the ScoreKeeper, so each test then
 * calls its methods directly. Saves are checked by rereading PlayerPrefs and PlayerPrefsX.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scoring: time score, combos, high score, streaks, the saved table, ScoreFlash.</summary>
public class ScoringTests : EngineTest
{
	/// <summary>
	/// The score label takes this colour when the running score beats the saved best.
	/// </summary>
	static readonly Color Gold = new Color(1f, 0.84f, 0f);

	/// <summary>The game scene in flight with the gull held at the given speed, after one frame.</summary>
	static Scores Flight(float speed = 0)
	{
		GameScene.Build();
		GameScene.Gull.gullSpeed = speed;
		GameScene.Controller.StartGame();
		Engine.Step(1f / 60);
		return GameScene.ScoreKeeper;
	}

	/// <summary>
	/// Streak and distance awards both write to the first streak note.
	/// </summary>
	static string Streak { get { return GameScene.Hud.streakNotes[0].text; } }

	[Fact]
	public void FlightScoresDistanceAndPickupsAndSavesTheBest()
	{
		GameScene.Build();
		GameScene.Controller.StartGame();
		Engine.Run(3);
		Scores scores = GameScene.ScoreKeeper;
		int coins = GameScene.Controller.CurrentCoins;

		// 30 units flown at speed 10: one time step of 100; each coin is worth 5 at multiplier 1.
		Assert.True(coins > 0);
		Assert.Equal(100 + 5 * coins, scores.CurrentScore);
		// The score label pads to seven digits with group separators.
		Assert.Equal(scores.CurrentScore.ToString("0,000,000"), GameScene.Hud.scoreText.text);
		Assert.Equal(Gold, GameScene.Hud.scoreText.color);
		// The saved best already holds the score during the run.
		Assert.Equal(scores.CurrentScore, PlayerPrefs.GetInt("highScore"));

		// The first real score goes in at index 0 of the empty table.
		Assert.Equal(0, scores.AddNewScore(scores.CurrentScore, "Player"));
		PlayerPrefs.Reload();
		Assert.Equal(scores.CurrentScore, PlayerPrefsX.GetIntArray("HighScorePoints")[0]);
		Assert.Equal("Player", PlayerPrefsX.GetStringArray("HighScoreNames")[0]);
	}

	[Fact]
	public void TimeScoreComesWithDistanceOnlyInFlight()
	{
		Engine.BeginLoad();
		GameScene.Build();
		GameScene.Daily.challenges = new[] { "Travel 15000 metres (in total)" };
		Engine.EndLoad();
		Transform gull = GameScene.Gull.transform;
		// The gull is placed clear of pickups, so only time score can build up.
		gull.position = new Vector3(20, 1.5f, 0);   // off the coin line
		GameScene.Gull.gullSpeed = 20;
		Scores scores = GameScene.ScoreKeeper;

		Engine.Run(1.1f);
		// 1.1 s at speed 20 is 22 units, and no score is paid before the flight starts.
		Assert.Equal(0, scores.CurrentScore);

		// The 22 units flown on the title are paid at once when the flight starts.
		GameScene.Controller.StartGame();
		Engine.Step(1f / 60);
		Assert.Equal(100, scores.CurrentScore);
		Engine.Run(1.5f);
		Assert.Equal(200, scores.CurrentScore);
		// 10 units left over; at speed 10 the next 20 take one more second.
		GameScene.Gull.gullSpeed = 10;
		Engine.Run(0.9f);
		Assert.Equal(200, scores.CurrentScore);
		Engine.Run(0.2f);
		Assert.Equal(300, scores.CurrentScore);
		// Each step is 20 metres for the travel challenge.
		Assert.Equal(60, PlayerPrefs.GetInt("DailyChallengeValue"));

		// After game over, no time score is added even at speed 40.
		GameScene.Controller.isGameOver = true;
		GameScene.Gull.gullSpeed = 40;
		Engine.Run(0.6f);
		Assert.Equal(300, scores.CurrentScore);
	}

	[Fact]
	public void PointsScaleByMultiplierAndBaseMultiplierCappedAtNine()
	{
		PlayerPrefs.SetInt("Experience", 3);   // a full mission set: base multiplier 2
		Scores scores = Flight();
		Assert.Equal(1, scores.Multiplier);

		scores.Multiplier = 3;
		// 100 × multiplier 3 × base multiplier 2 = 600.
		scores.AddToCurrentScore(100, Scores.PointType.Shot);
		Assert.Equal(600, scores.CurrentScore);

		scores.Multiplier = 9;
		scores.Multiplier = 10;
		scores.Multiplier++;
		// Setting above 9 or incrementing past it leaves the multiplier at 9.
		Assert.Equal(9, scores.Multiplier);
		scores.AddToCurrentScore(10, Scores.PointType.Pickup);
		// 10 × 9 × 2 = 180 is added: 600 + 180 = 780.
		Assert.Equal(780, scores.CurrentScore);
	}

	[Fact]
	public void AwardsInTheWindowAddUpAndTurnGold()
	{
		Scores scores = Flight();
		// Before any award the combo label reads "GO!".
		Assert.Equal("GO!", scores.ScoreAdd_1.text);
		scores.AddToCurrentScore(5, Scores.PointType.Pickup);
		// A one-second step closes the combo window for the first 5.
		Engine.Step(1);

		// After the window a new combo starts white; awards within 0.7 s join it.
		scores.AddToCurrentScore(5, Scores.PointType.Pickup);
		Assert.Equal("+5", scores.ScoreAdd_1.text);
		Assert.Equal(Color.white, scores.ScoreAdd_1.color);
		Engine.Step(0.5f);
		scores.AddToCurrentScore(7, Scores.PointType.Pickup);
		Engine.Step(0.5f);
		scores.AddToCurrentScore(3, Scores.PointType.Pickup);
		// Gaps of 0.5 s stay inside the 0.7 s window: 5 + 7 + 3 = 15. The score counts all four
		// awards: 5 + 15 = 20.
		Assert.Equal("+15", scores.ScoreAdd_1.text);
		Assert.Equal(0.9f, scores.ScoreAdd_1.color.b, 4);
		Assert.Equal(20, scores.CurrentScore);
		Assert.Equal("ScoreAdded", scores.ScoreAdd_1.animation.started.Last());

		// Under a quarter of 100 the total stays shown when the window closes.
		Engine.Step(1);
		// 15 is under 25, so no tier label replaces the total.
		Assert.Equal("+15", scores.ScoreAdd_1.text);
	}

	[Theory]
	[InlineData(1, 30, "Fly-by!", 0.75f)]
	[InlineData(1, 50, "Strider!", 0.5f)]
	[InlineData(2, 80, "Danger Zone!", 0.25f)]
	[InlineData(1, 100, "Top Gull!", 0f)]
	public void ComboTierLabelsByQuartersOfHundred(int multiplier, int points, string label, float blue)
	{
		Scores scores = Flight();
		scores.Multiplier = multiplier;
		// Two awards in one window are added up, so 50 arrives as 25 + 25. The tier depends on
		// points × multiplier: 80 × 2 = 160 reaches Danger Zone!
		scores.AddToCurrentScore(points / 2, Scores.PointType.Shot);
		scores.AddToCurrentScore(points - points / 2, Scores.PointType.Shot);
		Assert.Equal("+" + points * multiplier, scores.ScoreAdd_1.text);
		// Waiting 0.75 s closes the window and swaps the total for the tier label and its colour.
		Engine.Step(0.75f);
		Assert.Equal(label, scores.ScoreAdd_1.text);
		Assert.Equal(new Color(1, 1, blue), scores.ScoreAdd_1.color);
	}

	[Fact]
	public void RingAndBirdLabelsReplaceTheTierOnce()
	{
		Scores scores = Flight();
		scores.ringthrough = true;
		// With ringthrough set, a 30 combo shows "Hasty Bird!" instead of "Fly-by!", but keeps the
		// Fly-by colour, and the flag clears afterwards.
		scores.AddToCurrentScore(30, Scores.PointType.Shot);
		Engine.Step(0.75f);
		Assert.Equal("Hasty Bird!", scores.ScoreAdd_1.text);
		Assert.Equal(new Color(1, 1, 0.75f), scores.ScoreAdd_1.color);
		Assert.False(scores.ringthrough);

		scores.birdoShot = true;
		scores.AddToCurrentScore(10, Scores.PointType.Shot);
		Engine.Step(0.75f);
		Assert.Equal("Bird Of Prey!", scores.ScoreAdd_1.text);
		Assert.False(scores.birdoShot);
	}

	[Fact]
	public void BeatingTheSavedBestTurnsGoldOtherwiseTowardGreen()
	{
		PlayerPrefs.SetInt("highScore", 1000);
		Scores scores = Flight();
		UILabel label = GameScene.Hud.scoreText;

		scores.AddToCurrentScore(500, Scores.PointType.Shot);
		// 500 against a saved best of 1000 stays below it, so the label lerps from white toward
		// green by 500/1001.
		Assert.Equal(Color.Lerp(Color.white, Color.green, 500f / 1001), label.color);
		Assert.False(scores.highScoreNotice);
		Assert.Equal(1000, scores.HighScore);

		// 1001 beats 1000, and HighScore follows the running score.
		scores.AddToCurrentScore(501, Scores.PointType.Shot);
		Assert.Equal(Gold, label.color);
		Assert.True(scores.highScoreNotice);
		Assert.Equal(1001, scores.HighScore);
	}

	[Fact]
	public void HighScoreLabelBlinksTwentyTimesThenStays()
	{
		Scores scores = Flight();
		UILabel tick = GameScene.Hud.transform.Find("ScoreFrame/Sprite/Label_1/HighScoreBroke").GetComponent<UILabel>();
		Engine.Step(0.5f);
		// The high score tick is enabled before any best is beaten.
		Assert.True(tick.enabled);

		scores.AddToCurrentScore(10, Scores.PointType.Shot);   // beats the empty best
		int toggles = 0;
		bool last = tick.enabled;
		// Seventy 0.1 s steps (7 s) show exactly twenty toggles, and the tick ends enabled.
		for (int frame = 0; frame < 70; frame++)
		{
			Engine.Step(0.1f);
			if (tick.enabled != last) toggles++;
			last = tick.enabled;
		}
		Assert.Equal(20, toggles);
		Assert.True(tick.enabled);
	}

	[Fact]
	public void CoinAndCarStreaksPayAndRestartOnOtherObjects()
	{
		Scores scores = Flight();
		for (int i = 1; i <= 4; i++) scores.AddStreak("coin(Clone)");
		Assert.Equal("", Streak);
		scores.AddStreak("coin(Clone)");
		Assert.Equal("5 coin streak!", Streak);
		// The fifth coin shows the note and pays 500.
		Assert.Equal(500, scores.CurrentScore);
		for (int i = 6; i <= 10; i++) scores.AddStreak("coin(Clone)");
		Assert.Equal("10 coin streak!", Streak);
		// The tenth coin pays 1000 (500 → 1500).
		Assert.Equal(1500, scores.CurrentScore);
		// The count starts again after ten: the 15th coin is a new five.
		for (int i = 11; i <= 15; i++) scores.AddStreak("coin(Clone)");
		Assert.Equal("5 coin streak!", Streak);
		Assert.Equal(2000, scores.CurrentScore);

		// Another object restarts the count: after a van the fifth coin is a five again.
		scores.AddStreak("Van(Clone)");
		Assert.Equal("1 car dodge streak!", Streak);
		// A car object restarts the count and pays 500 for a one-car dodge streak.
		Assert.Equal(2500, scores.CurrentScore);
		for (int i = 1; i <= 5; i++) scores.AddStreak("coin(Clone)");
		Assert.Equal("5 coin streak!", Streak);
		Assert.Equal(3000, scores.CurrentScore);
		for (int i = 1; i <= 5; i++) scores.AddStreak("Truck(Clone)");
		Assert.Equal("5 car dodge streak!", Streak);
		// Five trucks take the score from 3000 to 4500.
		Assert.Equal(4500, scores.CurrentScore);

		scores.AddStreak("Ring");
		// A Ring is neither a coin nor a car and pays nothing.
		Assert.Equal(4500, scores.CurrentScore);
		scores.HideStreaks();
		// HideStreaks parks the notes at (-400, 250, 0).
		Assert.Equal(new Vector3(-400, 250, 0), GameScene.Hud.streakNotes[2].transform.position);
	}

	[Fact]
	public void DistanceAwardsPadTheirDigits()
	{
		Scores scores = Flight();
		// Each award pads to at least two digits with separators, so 7 shows as "07".
		string[] shown = new[] { 7, 250, 1500, 25000, 250000 }.Select(d => { scores.DistanceAward(d); return Streak; }).ToArray();
		Assert.Equal(new[] { "07 Metres!", "250 Metres!", "1,500 Metres!", "25,000 Metres!", "250,000 Metres!" }, shown);
		scores.DistanceAward(2000000);
		// A distance of 2000000 leaves the last note unchanged.
		Assert.Equal("250,000 Metres!", Streak);
	}

	[Fact]
	public void TableOfFifteenIsSavedRenamedAndReloaded()
	{
		Scores scores = Flight();
		Assert.Equal(15, scores.HighScores.Count);
		// Before any entry, the saved points are fifteen zeros.
		Assert.Equal(new int[15], PlayerPrefsX.GetIntArray("HighScorePoints"));

		Assert.Equal(0, scores.AddNewScore(500, "Ann"));
		Assert.Equal(0, scores.AddNewScore(700, "Bob"));
		Assert.Equal(1, scores.AddNewScore(600, "Cy"));
		// 700 pushes 500 down to index 2, 600 lands at index 1, and a score of 0 is not entered
		// (-1).
		Assert.Equal(-1, scores.AddNewScore(0, "Dee"));
		// Index 2 (Ann's 500) is renamed. Indices 15 and -1 are outside the table and change
		// nothing.
		scores.UpdateScoreName(2, "Al");
		scores.UpdateScoreName(15, "Out");
		scores.UpdateScoreName(-1, "Out");
		Assert.Equal(15, scores.HighScores.Count);

		Engine.Unload();
		PlayerPrefs.Reload();
		scores = Flight();
		Assert.Equal(new[] { "Bob", "Cy", "Al", "" }, scores.HighScores.Take(4).Select(s => s.playerName));
		Assert.Equal(new[] { 700, 600, 500, 0 }, scores.HighScores.Take(4).Select(s => s.points));
		Assert.DoesNotContain(scores.HighScores, s => s.playerName == "Out");

		// A full table drops its last entry to keep fifteen.
		for (int i = 0; i < 12; i++) scores.AddNewScore(100, "P" + i);
		Assert.Equal(2, scores.AddNewScore(550, "Eve"));
		Assert.Equal(15, scores.HighScores.Count);
		// Eve's 550 enters at index 2 and pushes P11 off the end, leaving P9 and P10 last. A later
		// 100 only ties the last entry and is refused.
		Assert.Equal(new[] { "P9", "P10" }, scores.HighScores.Skip(13).Select(s => s.playerName));
		Assert.Equal(-1, scores.AddNewScore(100, "Late"));
	}

	[Fact]
	public void ResetClearsTheSavedTableAndBest()
	{
		PlayerPrefs.SetInt("highScore", 900);
		Scores scores = Flight();
		scores.AddNewScore(900, "Ann");
		// ResetScores zeroes every entry, deletes both saved arrays and sets the best to 0.
		scores.ResetScores();

		Assert.All(scores.HighScores, s => Assert.Equal(0, s.points));
		Assert.Equal(15, scores.HighScores.Count);
		PlayerPrefs.Reload();
		Assert.False(PlayerPrefs.HasKey("HighScorePoints"));
		Assert.False(PlayerPrefs.HasKey("HighScoreNames"));
		Assert.Equal(0, scores.HighScore);

		// A flight below the old best is the new best.
		scores.AddToCurrentScore(500, Scores.PointType.Shot);
		// After the reset even 500, below the old 900, raises the notice and becomes the best.
		Assert.True(scores.highScoreNotice);
		Assert.Equal(500, scores.HighScore);
	}
}
