/*
 * Tests the mission system by calling the game scene's Missions event methods (distance, score,
 * collection, dodging, shooting, powerups) directly. They then read the pause screen, the mission
 * menu, the HUD banners, the chime count and the saved PlayerPrefs to check texts, progress bars,
 * completion, experience and moving between mission sets. Flight builds the scene and can replace
 * the daily challenge and each slot's mission list before the scene wakes, so each test controls
 * its own targets. Reload drops the scene and rereads PlayerPrefs, so the next Flight starts only
 * from what was saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Missions and the daily challenge: texts, bars, completion, sets, browsing, pause screen.</summary>
public class MissionTests : EngineTest
{
	/// <summary>A daily challenge none of these tests completes.</summary>
	const string Other = "Use 5 powerups (in total)";

	static Missions M { get { return GameScene.GameMissions; } }
	static PauseController P { get { return GameScene.Pause; } }
	static MissionLabels Menu { get { return GameScene.MissionMenu; } }
	static UILabel Hud(string path) { return GameScene.Hud.transform.Find(path).GetComponent<UILabel>(); }
	/// <summary>
	/// Counts every MissionChime clip played so far, so each completion should raise it by exactly
	/// one.
	/// </summary>
	static int Chimes { get { return AudioController.instance.audio.played.Count(c => c.name == "MissionChime"); } }

	/// <summary>The game scene, woken with the given daily challenge (and mission slots) in place,
	/// in flight with the gull held still, after one frame.</summary>
	static void Flight(string daily = null, string one = null, string two = null, string three = null)
	{
		// The overrides are assigned between BeginLoad and EndLoad, so the scene wakes with the
		// replaced daily list and definitions rather than its own.
		Engine.BeginLoad();
		GameScene.Build();
		if (daily != null) GameScene.Daily.challenges = new[] { daily };
		if (one != null) M.missionOneDefinitions = Defs(one);
		if (two != null) M.missionTwoDefinitions = Defs(two);
		if (three != null) M.missionThreeDefinitions = Defs(three);
		Engine.EndLoad();
		// With the gull at speed zero no distance or pickups build up during the frame step, so
		// every count comes only from the test's own calls.
		GameScene.Gull.gullSpeed = 0;
		GameScene.Controller.StartGame();
		Engine.Step(1f / 60);
	}

	/// <summary>
	/// Turns "Type Amount, Type Amount" into one definition per entry, in set order; "Travel 3000,
	/// Coin 1" gives Travel/3000 for set 0 and Coin/1 for set 1. An unknown type name or a missing
	/// amount throws from Enum.Parse, int.Parse or the index.
	/// </summary>
	static Missions.MissionDefinition[] Defs(string list)
	{
		return list.Split(", ").Select(d => d.Split(' ')).Select(d => new Missions.MissionDefinition
		{
			missionType = Enum.Parse<Missions.MissionType>(d[0]), missionAmount = int.Parse(d[1])
		}).ToArray();
	}

	static void Repeat(int times, Action a) { for (int i = 0; i < times; i++) a(); }

	static string[] Texts()
	{
		// Every caller checks at once that the menu and the pause screen show the same three
		// texts.
		Assert.Equal(new[] { Menu.missionOne.text, Menu.missionTwo.text, Menu.missionThree.text }, new[] { P.pauseOne.text, P.pauseTwo.text, P.pauseThree.text });
		return new[] { P.pauseOne.text, P.pauseTwo.text, P.pauseThree.text };
	}

	static void Reload()
	{
		// PlayerPrefs.Reload rereads the stored values, so anything set in memory but never saved
		// is lost before the next Flight.
		Engine.Unload();
		PlayerPrefs.Reload();
	}

	[Fact]
	public void CoinsFillTheBarThenCompleteTheMission()
	{
		// Without overrides the scene uses its built-in first set, whose slot two is "Collect 20
		// Coins".
		GameScene.Build();
		GameScene.Controller.StartGame();
		Engine.Step(1f / 60);
		Assert.Equal("Collect 20 Coins", P.pauseTwo.text);

		Repeat(10, () => M.CollectionMissions("coin(Clone)"));
		// Ten coins of twenty fill half the bar: 10 / 20 = 0.5.
		Assert.Equal(0.5f, P.pauseProgressTwo.fillAmount);
		Assert.False(P.pauseTwoCompletion.enabled);

		Repeat(10, () => M.CollectionMissions("coin(Clone)"));
		Assert.True(P.pauseTwoCompletion.enabled);
		Assert.Equal("missionbar_complete", P.pauseProgressTwo.spriteName);
		Assert.Equal("Collect 20 Coins \n Mission Complete!", Hud("Mission/Mission_Label").text);
		Assert.Equal(1, Chimes);
		// Rereading PlayerPrefs shows that the completion and the experience point were saved, not
		// just held in memory.
		PlayerPrefs.Reload();
		Assert.Equal("Complete", PlayerPrefs.GetString("CurrentMissionTwo"));
		Assert.Equal(1, PlayerPrefs.GetInt("Experience"));
	}

	[Fact]
	public void EachMissionTypeHasItsText()
	{
		PlayerPrefs.SetInt("TotalCoins", 1234);
		Flight(one: "Travel 3000, DodgeCars 5, DodgeMissile 2, Score 5000, Coin 1, Coin 1, Coin 1",
			two: "Coin 20, Burger 3, Tuna 4, Lolly 5, CollectPowerup 2, CollectPowerup 1, Travel 1",
			three: "ShootCars 3, ShootTimmy 2, ShootTimmy 1, ShootHarrison 2, ShootHarrison 1, ShootFrancis 2, ShootFrancis 1");
		// The coin total is padded to seven digits, so 1234 shows as "0,001,234".
		Assert.Equal("0,001,234", Menu.currentCoins.text);
		string[][] shown = new string[7][];
		shown[0] = Texts();
		// Each ShowNextMissions moves the browsed set one step forward, and the texts of sets 0 to
		// 6 are kept in turn.
		for (int i = 1; i < 7; i++) { M.ShowNextMissions(); shown[i] = Texts(); }

		// A type a slot does not list leaves the slot's text as it was.
		Assert.Equal(new[] { "Travel 3000 Metres", "Dodge 5 Cars", "Dodge 2 Missiles", "Score 5000 Points", "Score 5000 Points", "Score 5000 Points", "Score 5000 Points" }, shown.Select(t => t[0]));
		Assert.Equal(new[] { "Collect 20 Coins", "Collect 3 Burgers", "Collect 4 Cans of Tuna", "Collect 5 Lollies", "Collect 2 Powerups", "Collect 1 Powerup", "Collect 1 Powerup" }, shown.Select(t => t[1]));
		// An amount of one drops the count from a person's text: "Shoot Timmy" rather than "Shoot
		// Timmy 1 times".
		Assert.Equal(new[] { "Shoot 3 Cars", "Shoot Timmy 2 times", "Shoot Timmy", "Shoot Harrison 2 times", "Shoot Harrison", "Shoot Francis 2 times", "Shoot Francis" }, shown.Select(t => t[2]));

		Reload();
		// Only slot three is replaced here, so slots one and two show the built-in texts when
		// browsing.
		Flight(three: "ShootCrow 4, ShootPigeon 3, ShootBalloon 6");
		M.ShowNextMissions();
		Assert.Equal("Shoot 3 Pigeons", P.pauseThree.text);
		M.ShowNextMissions();
		Assert.Equal(new[] { "Score 10000 Points", "Collect 40 Coins", "Shoot 6 Balloons" }, Texts());
		M.ShowPreviousMissions();
		M.ShowPreviousMissions();
		// Two steps back from set 2 return to set 0.
		Assert.Equal(new[] { "Score 5000 Points", "Collect 20 Coins", "Shoot 4 Crows" }, Texts());
	}

	[Fact]
	public void EventsCountOnlyForTheirOwnMissionType()
	{
		Flight(daily: "Travel 15000 metres (in total)", one: "Travel 3000", two: "Burger 4", three: "ShootTimmy 2");
		M.DistanceMissions(1200);
		// 1200 of 3000 metres is 0.4. The delta allows for float rounding.
		Assert.Equal(0.4f, P.pauseProgressOne.fillAmount, 4);
		M.ScoreMissions(2000, 2000);
		M.DodgeMissiles("Missile");
		M.DodgeCarStreak("Car(Clone)");
		// Score, missile and car-dodge events left the Travel bar where it was.
		Assert.Equal(0.4f, P.pauseProgressOne.fillAmount, 4);

		// Collect items match by substring, people by their type name.
		M.CollectionMissions("Burger(Clone)");
		M.CollectionMissions("coin(Clone)");
		M.PowerupStreak("RapidFire");
		// One burger of four is 0.25. The coin and the powerup did not count toward the Burger
		// mission.
		Assert.Equal(0.25f, P.pauseProgressTwo.fillAmount);
		M.ShootNPCs("Hobo");
		M.ShootBirds("Pigeon");
		M.ShootCarStreak("Car(Clone)");
		M.ShootBalloon();
		// A Hobo, birds, cars and a balloon do not count for ShootTimmy.
		Assert.Equal(0, P.pauseProgressThree.fillAmount);
		M.ShootNPCs("Kid");
		// The type name Kid counts for Timmy: 1 of 2 is 0.5, and the bar keeps its in-progress
		// sprite.
		Assert.Equal(0.5f, P.pauseProgressThree.fillAmount);
		Assert.Equal("missionbar1", P.pauseProgressThree.spriteName);
		Assert.Equal(0, Chimes);
		Assert.Equal(0, PlayerPrefs.GetInt("Experience"));

		// The travel challenge adds each distance once.
		M.DistanceMissions(300);
		// The daily value is 1200 + 300 = 1500.
		Assert.Equal(1500, PlayerPrefs.GetInt("DailyChallengeValue"));
	}

	[Fact]
	public void CompletionShowsItsBannerAndRaisesExperience()
	{
		// The daily challenge Other is never met here, so every chime and experience point comes
		// from slot missions.
		Flight(daily: Other, one: "Travel 3000, Travel 1", two: "CollectPowerup 1, Coin 1", three: "ShootPigeon 2, ShootCrow 1");
		UILabel distance = Hud("Distance"), collect = Hud("Mission/Mission_Label");
		Animation frame = GameScene.Hud.transform.Find("Mission/Frame").GetComponent<Animation>();

		M.DistanceMissions(1200);
		// 1200 + 1800 reaches the 3000 target, which brings in the distance banner and the frame.
		M.DistanceMissions(1800);
		Assert.Equal("3,000 Metre Challenge Completed", distance.text);
		Assert.Equal(new Vector3(0, -1, 0), distance.transform.position);
		Assert.Equal("MissionCompleteEnter", distance.animation.started.Last());
		Assert.Equal("MissionFrameEnter", frame.started.Last());
		Assert.True(P.pauseOneCompletion.enabled);
		Assert.True(Menu.menuOneCompletion.enabled);
		Assert.Equal(1, Menu.menuOneProgress.fillAmount);
		// Distance after completion adds nothing. The chime total below stays at three.
		M.DistanceMissions(5000);

		M.PowerupStreak("Scream");
		Assert.Equal("Collect 1 Powerup \n Mission Complete!", collect.text);
		// Showing the collect banner puts the distance label back at its parked position.
		Assert.Equal(new Vector3(-350, 200, 0), distance.transform.position);
		Repeat(2, () => M.ShootBirds("Pigeon"));
		Assert.Equal("Shoot 2 Pigeons \n Mission Complete!", collect.text);
		Assert.Equal(3, Chimes);
		Assert.Equal(3, PlayerPrefs.GetInt("Experience"));
		// Three completions give three chimes and three experience points, and one full set raises
		// the base multiplier to 2.
		Assert.Equal(2, GameScene.Controller.GetComponent<ExperienceController>().baseMultiplier);
	}

	[Fact]
	public void ScoreMissionReadsTheRunningScore()
	{
		Flight(daily: Other);
		M.ScoreMissions(2500, 100);
		// The bar follows the first argument only: 2500 of 5000 is 0.5, and the 100 is ignored.
		Assert.Equal(0.5f, P.pauseProgressOne.fillAmount);
		M.ScoreMissions(5000, 100);
		// The score in the banner is padded to five digits.
		Assert.Equal("05,000 Points Challenge Completed", Hud("Distance").text);
		Assert.Equal("Complete", PlayerPrefs.GetString("CurrentMissionOne"));

		// Saved completion comes back on the next load and stops the count.
		Reload();
		Flight(daily: Other);
		Assert.True(P.pauseOneCompletion.enabled);
		Assert.Equal("missionbar_complete", Menu.menuOneProgress.spriteName);
		Assert.False(Menu.menuTwoCompletion.enabled);
		Assert.Equal("Incomplete", PlayerPrefs.GetString("CurrentMissionTwo"));
		// The slot reloaded as Complete takes no more count, so experience stays at 1.
		M.ScoreMissions(9000, 9000);
		Assert.Equal(1, PlayerPrefs.GetInt("Experience"));
	}

	[Fact]
	public void FinishedSetMovesToTheNextAndSavesIt()
	{
		Flight(daily: Other);
		M.ScoreMissions(5000, 5000);
		Repeat(20, () => M.CollectionMissions("coin(Clone)"));
		// These calls finish the built-in set 0 (5000 points, 20 coins, 3 pigeons), which moves
		// every slot to set 1.
		Repeat(3, () => M.ShootBirds("Pigeon"));

		Assert.Equal(new[] { "Dodge 2 Missiles", "Collect 30 Coins", "Shoot Francis" }, Texts());
		Assert.False(P.pauseOneCompletion.enabled || P.pauseTwoCompletion.enabled || P.pauseThreeCompletion.enabled);
		// The new set starts with every bar empty on both screens.
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { P.pauseProgressOne, P.pauseProgressTwo, P.pauseProgressThree }.Select(b => b.fillAmount));
		Assert.Equal(0, Menu.menuThreeProgress.fillAmount);
		M.DodgeMissiles("Missile");
		// One missile of two is 0.5.
		Assert.Equal(0.5f, P.pauseProgressOne.fillAmount);

		PlayerPrefs.Reload();
		// Each slot's saved progress index is now 1, and each slot is saved as Incomplete.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "missionOneProgress", "missionTwoProgress", "missionThreeProgress" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(new[] { "Incomplete", "Incomplete", "Incomplete" }, new[] { "CurrentMissionOne", "CurrentMissionTwo", "CurrentMissionThree" }.Select(k => PlayerPrefs.GetString(k)));
		Reload();
		Flight(daily: Other);
		Assert.Equal("Dodge 2 Missiles", P.pauseOne.text);
		Assert.Equal(2, GameScene.Controller.GetComponent<ExperienceController>().baseMultiplier);

		// The last set stays when it is finished.
		Reload();
		// Set 15 is saved as the current set before loading, so the set reached here is the last
		// one.
		PlayerPrefs.SetInt("missionOneProgress", 15);
		Flight(daily: Other);
		// These amounts are large enough to complete all three slots, as the next assertion
		// checks.
		M.ScoreMissions(200000, 1);
		Repeat(600, () => M.CollectionMissions("coin(Clone)"));
		Repeat(30, () => M.ShootBirds("Pigeon"));
		Assert.True(P.pauseOneCompletion.enabled && P.pauseTwoCompletion.enabled && P.pauseThreeCompletion.enabled);
		// The progress index stays at 15 rather than going past it.
		Assert.Equal(15, PlayerPrefs.GetInt("missionOneProgress"));
	}

	[Fact]
	public void PeopleShotCountAgainFromNothingInTheNextSet()
	{
		PlayerPrefs.SetInt("missionOneProgress", 5);
		// Starting from saved progress 5 shows set 5.
		Flight(daily: Other);
		Assert.Equal(new[] { "Dodge 4 Missiles", "Collect 80 Coins", "Shoot Francis 2 times" }, Texts());
		Repeat(4, () => M.DodgeMissiles("Missile"));
		Assert.Equal("Dodge 4 Missiles \n Mission Complete!", Hud("Mission/Mission_Label").text);
		Repeat(80, () => M.CollectionMissions("coin(Clone)"));
		// Two shots of type Teen finish "Shoot Francis 2 times", which completes the set and moves
		// slot three on to Timmy.
		Repeat(2, () => M.ShootNPCs("Teen"));
		Assert.Equal("Shoot Timmy 2 times", P.pauseThree.text);

		M.ShootNPCs("Kid");
		Assert.False(P.pauseThreeCompletion.enabled);
		// The Teen shots do not carry over, so one Kid shot gives 1 of 2.
		Assert.Equal(0.5f, P.pauseProgressThree.fillAmount);
	}

	[Fact]
	public void LetterAndPowerupBannersAndHiding()
	{
		Flight(daily: Other);
		UILabel distance = Hud("Distance"), collect = Hud("Mission/Mission_Label");
		M.ShowCollectedLetter(0, 5, "A");
		// A letter index of 0 shows as "1 of 5", and collecting a letter plays no chime.
		Assert.Equal("Collected 'A'\n1 of 5", collect.text);
		Assert.Equal(0, Chimes);

		M.ShowPowerupMission("Rapid Fire");
		Assert.Equal("Rapid Fire Challenge Completed", collect.text);
		Assert.Equal(1, Chimes);
		// A powerup challenge chimes and adds one experience point like a mission.
		Assert.Equal(1, PlayerPrefs.GetInt("Experience"));

		M.HideStreakMission();
		Vector3 parked = new Vector3(-350, 200, 0);
		// HideStreakMission parks the distance label, the collect label and the frame at the same
		// spot.
		Assert.Equal(new[] { parked, parked, parked }, new[] { distance, collect, (UIWidget)GameScene.Hud.transform.Find("Mission/Frame").GetComponent<UISprite>() }.Select(w => w.transform.position));

		PlayerPrefs.SetInt("TotalCoins", 56789);
		M.UpdateCoins();
		Assert.Equal("0,056,789", Menu.currentCoins.text);
	}

	[Fact]
	public void BrowsingOpensBackAndForwardWithinTheSetsReached()
	{
		// Saved progress 2 makes set 2 the current set, so sets 0 and 1 can be browsed.
		PlayerPrefs.SetInt("missionOneProgress", 2);
		Flight(daily: Other);
		Animation menuOne = Menu.missionOneMenu.GetComponent<Animation>();
		M.PlayNextMissionsAnimations();
		// At the latest set reached, the next-animation call starts nothing.
		Assert.Empty(menuOne.started);

		M.PlayPrevMissionsAnimations();
		M.ShowPreviousMissions();
		Assert.Equal("MenuMissionsPrev", menuOne.started.Last());
		Assert.Equal("Dodge 2 Missiles", Menu.missionOne.text);
		Assert.True(Menu.back.isEnabled && Menu.forward.isEnabled);
		// A set already passed shows every slot as completed, with full bars.
		Assert.True(Menu.menuOneCompletion.enabled && Menu.menuThreeCompletion.enabled);
		Assert.Equal(1, Menu.menuTwoProgress.fillAmount);

		M.ShowPreviousMissions();
		Assert.Equal("Score 5000 Points", Menu.missionOne.text);
		// At set 0 only forward stays enabled.
		Assert.False(Menu.back.isEnabled);
		Assert.True(Menu.forward.isEnabled);

		M.PlayNextMissionsAnimations();
		Assert.Equal("MenuMissionsChange", menuOne.started.Last());
		M.ShowNextMissions();
		M.ShowNextMissions();
		Assert.Equal("Score 10000 Points", Menu.missionOne.text);
		Assert.False(Menu.forward.isEnabled);
		Assert.True(Menu.back.isEnabled);
		Assert.False(Menu.menuOneCompletion.enabled);
		// Back at the current set, the bars show their live state, which is empty and incomplete.
		Assert.Equal(0, Menu.menuOneProgress.fillAmount);
	}

	[Fact]
	public void DailyChallengeCountsCompletesOnceAndShowsOnPause()
	{
		// The challenge text is shown on the pause screen as it is given.
		Flight(daily: "Collect 5 burgers (in one flight)");
		Assert.Equal("Collect 5 burgers (in one flight)", P.challengeName.text);
		Repeat(4, () => M.CollectionMissions("Burger(Clone)"));
		M.CollectionMissions("Lolly(Clone)");
		// The pause screen's daily readout refreshes on a frame step, not on the event.
		Engine.Step(1f / 60);
		Assert.Equal("Progress: 4 of 5", P.dailyAmount.text);
		// 4 of 5 sets the bar's x scale to 0.8. The lolly did not count.
		Assert.Equal(0.8f, P.challengeProgress.transform.localScale.x, 4);
		Assert.Equal("missionbar1", P.challengeProgress.spriteName);
		Assert.False(P.challengeComplete.gameObject.activeSelf);

		M.CollectionMissions("Burger(Clone)");
		UILabel banner = Hud("Mission/Mission_Label");
		Assert.Equal("Collect 5 burgers (in one flight) Challenge Completed", banner.text);
		Assert.Equal(1, Chimes);
		banner.text = "";
		M.CollectionMissions("Burger(Clone)");
		// A sixth burger neither shows the banner again nor chimes, so the challenge completes
		// once.
		Assert.Equal("", banner.text);
		Assert.Equal(1, Chimes);
		Engine.Step(1f / 60);
		Assert.Equal("Progress: 5 of 5", P.dailyAmount.text);
		Assert.Equal("missionbar_complete", P.challengeProgress.spriteName);
		Assert.True(P.challengeComplete.gameObject.activeSelf);
		PlayerPrefs.Reload();
		// Completion of the daily challenge is saved as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("DailyChallengeComplete"));

		// Points past the target show the target on the pause screen.
		Engine.Unload();
		// Clearing all prefs means the score challenge starts with nothing saved from the burger
		// one.
		PlayerPrefs.DeleteAll();
		Flight(daily: "Score 50000 points (in one flight)");
		M.ScoreMissions(60000, 60000);
		Engine.Step(1f / 60);
		Assert.Equal("50000 of 50000", P.dailyAmount.text);
		// 60000 points show as 50000 of 50000, and the bar scale stops at 1.
		Assert.Equal(1, P.challengeProgress.transform.localScale.x);
	}

	[Theory]
	[InlineData("Collect 5 lollies (in one flight)", 0)]
	[InlineData("Collect 15 lollies (in total)", 3)]
	public void OneFlightChallengeStartsAgainEachFlight(string challenge, int kept)
	{
		Flight(daily: challenge);
		Repeat(3, () => M.CollectionMissions("Lolly(Clone)"));
		Assert.Equal(3, PlayerPrefs.GetInt("DailyChallengeValue"));
		Engine.Unload();
		Flight(daily: challenge);
		// After a new flight the one-flight challenge restarts at 0, while the in-total one keeps
		// its 3.
		Assert.Equal(kept, PlayerPrefs.GetInt("DailyChallengeValue"));

		// A new day clears the progress.
		Engine.Unload();
		// With DailyChallengeDay overwritten before the next load, even the in-total count is
		// cleared.
		PlayerPrefs.SetInt("DailyChallengeDay", 1);
		Flight(daily: challenge);
		Assert.Equal(0, PlayerPrefs.GetInt("DailyChallengeValue"));
	}
}
