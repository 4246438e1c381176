/*
 * Builds the menu objects under the title screen's parent, runs the engine in fixed 0.1 s frames,
 * reads the AudioController's played clips, and saves a high-score table to PlayerPrefs. MenuTests
 * sets PlayerPrefs before GameScene.Build when a screen reads them on wake. It then adds menu
 * scripts and sends ButtonHit and OnClick messages as the UI would, checking labels, active flags,
 * stored keys and sounds after frames. ScoresMenu is built inactive, so the board fills and the
 * ping starts only when a test activates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Objects added to the built game scene for the menus, the way GameScene builds them.</summary>
static class MenuKit
{
	/// <summary>The menus' anchor, where the title screen sits.</summary>
	public static Transform Anchor { get { return GameScene.Title.transform.parent; } }

	public static GameObject Obj(string name, Transform parent)
	{
		var g = new GameObject(name);
		// A null parent leaves the object at the scene root; this is used for the row that becomes
		// the prefab.
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>Frames of 0.1 s for the given seconds.</summary>
	public static void Run(float seconds)
	{
		// The frame count is the seconds times ten, rounded: 1.5 gives 15 steps and 0.6 gives 6,
		// while anything under 0.05 runs no frame.
		for (int i = 0; i < (int)Math.Round(seconds * 10); i++) Engine.Step(0.1f);
	}

	/// <summary>The effects the AudioController has played, oldest first.</summary>
	public static List<string> Sounds()
	{
		return AudioController.instance.audio.played.Select(c => c.name).ToList();
	}

	/// <summary>Frames of 1/50 s while the machine answers the ping (under the scripts' 5 s limit).</summary>
	public static void UntilPinged(Func<bool> answered)
	{
		// At most 200 frames of 0.02 s (4 s of engine time), each after a real 5 ms sleep so the
		// ping has wall-clock time to answer; the loop stops at the first true.
		for (int i = 0; i < 200 && !answered(); i++)
		{
			Thread.Sleep(5);
			Engine.Step(0.02f);
		}
	}

	/// <summary>
	/// The scores menu (inactive, as before it opens): a ScoresScreen holding the ScoreScreen with
	/// its coins label, tabs, grid, two scroll views, a row prefab and the four online buttons.
	/// </summary>
	public static ScoreScreen ScoresMenu()
	{
		GameObject menu = Obj("ScoresScreen", Anchor);
		// The menu is made inactive before its scripts are added, so they do not wake until
		// SetActive(true).
		menu.SetActive(false);
		menu.AddComponent<ScoresScreen>().titleScreen = GameScene.Title.gameObject;
		ScoreScreen board = Add<ScoreScreen>("Leaderboard", menu.transform);
		Transform t = board.transform;
		board.coins = Add<UILabel>("Coins", t);
		board.localScores = Obj("LocalScores", t);
		board.fbScores = Obj("FBScores", t);
		board.localScoreGrid = Add<UIGrid>("Grid", board.localScores.transform).transform;
		board.theScrollView = new[] { Add<UIScrollView>("LocalView", t), Add<UIScrollView>("FBView", t) };
		board.localButton = Obj("LocalButton", t);
		board.freindsButton = Obj("FriendsButton", t);
		board.inviteButton = Obj("InviteButton", t);
		board.signInButton = Obj("SignInButton", t);
		GameObject row = Obj("LeaderboardElement", null);
		LeaderboardElementScript rowScript = row.AddComponent<LeaderboardElementScript>();
		rowScript.rankLabel = Add<UILabel>("Rank", row.transform);
		rowScript.nameLabel = Add<UILabel>("Name", row.transform);
		rowScript.pointsLabel = Add<UILabel>("Points", row.transform);
		// The board creates copies of this prefab in the grid, one per row.
		board.leaderBoardElementPrefab = Engine.Prefab(row);
		return board;
	}

	/// <summary>The rows on the board as "rank name points".</summary>
	public static string[] Rows(ScoreScreen board)
	{
		return board.localScoreGrid.GetComponentsInChildren<LeaderboardElementScript>()
			.Select(r => r.rankLabel.text + " " + r.nameLabel.text + " " + r.pointsLabel.text).ToArray();
	}

	/// <summary>Saves a table of 15 with the given first entries, the rest empty.</summary>
	public static void SaveTable(params (string name, int points)[] entries)
	{
		// Pads with blank entries to 15, so two entries get 13 blanks; more than 15 makes the
		// count negative and Repeat throws. Points and names are stored as parallel arrays.
		var all = entries.Concat(Enumerable.Repeat((name: "", points: 0), 15 - entries.Length)).ToArray();
		PlayerPrefsX.SetIntArray("HighScorePoints", all.Select(e => e.points).ToArray());
		PlayerPrefsX.SetStringArray("HighScoreNames", all.Select(e => e.name).ToArray());
	}
}

/// <summary>The title screen, the menu screens, the leaderboard, the review button and the letters.</summary>
public class MenuTests : EngineTest
{
	[Fact]
	public void TitleShowsCoinsTooltipAndMusic()
	{
		PlayerPrefs.SetInt("TotalCoins", 1234);
		// SkipMenus is set so the assert can show the title clears it to 0.
		PlayerPrefs.SetInt("SkipMenus", 1);
		GameScene.Build();
		MenuKit.Add<gameInstantiate>("Game", null);
		Engine.Step(1f / 60);

		TitleScreen title = GameScene.Title;
		// Coins show as six zero-padded digits with a thousands separator: 1234 becomes 001,234,
		// and 250000 becomes 250,000.
		Assert.Equal("001,234", title.coins.text);
		Assert.Equal(0, PlayerPrefs.GetInt("SkipMenus"));
		AudioSource[] music = GameScene.Music.GetComponents<AudioSource>();
		// On the title only the third source, the title track, plays.
		Assert.Equal(new[] { false, false, true }, music.Select(s => s.isPlaying));
		Assert.Equal("TitleTrack", music[2].clip.name);

		title.musicIcon_title.spriteName = "music1";
		title.ShowMusicTooltip();
		Assert.Equal("Music: On", title.tooltip.text);
		// At 1.5 s the tooltip still shows at about half alpha, and by 2.1 s it is hidden.
		MenuKit.Run(1.5f);
		Assert.True(title.tooltip.gameObject.activeSelf);
		Assert.InRange(title.tooltip.alpha, 0.4f, 0.6f);
		MenuKit.Run(0.6f);
		Assert.False(title.tooltip.gameObject.activeSelf);

		PlayerPrefs.SetInt("TotalCoins", 250000);
		title.UpdateCoins();
		Assert.Equal("250,000", title.coins.text);
	}

	[Fact]
	public void TooltipsReadTheirIconAndRestartTheFade()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		TitleScreen title = GameScene.Title;
		title.soundIcon_title.spriteName = "sound0";
		title.tutorialIcon.spriteName = "tutorial1";
		title.musicIcon_title.spriteName = "music0";

		title.ShowSoundTooltip();
		// The tooltip text follows the icon's sprite name: sound0 gives Off and tutorial1 gives
		// On.
		Assert.Equal("Sound: Off", title.tooltip.text);
		MenuKit.Run(1.5f);
		title.ShowTutorialTooltip();
		Assert.Equal("Tutorial: On", title.tooltip.text);
		MenuKit.Run(1);
		// The first fade would have ended by now; the second started again from the top.
		Assert.True(title.tooltip.gameObject.activeSelf);
		// The second tooltip started at 1.5 s; 1 s into its own fade it is near full alpha, so
		// showing a tooltip restarts the timer.
		Assert.InRange(title.tooltip.alpha, 0.9f, 1.1f);
		title.ShowMusicTooltip();
		Assert.Equal("Music: Off", title.tooltip.text);
		MenuKit.Run(2.1f);
		Assert.False(title.tooltip.gameObject.activeSelf);
	}

	[Fact]
	public void MenuButtonBringsTitleBack()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		MissionsScreen missions = MenuKit.Add<MissionsScreen>("MissionsScreen", MenuKit.Anchor);
		missions.titleScreen = GameScene.Title.gameObject;
		ScoreScreen board = MenuKit.ScoresMenu();
		GameObject scores = board.transform.parent.gameObject;

		foreach (GameObject screen in new[] { missions.gameObject, scores })
		{
			screen.SetActive(true);
			GameScene.Title.gameObject.SetActive(false);
			// On both screens, Menu hides the screen and shows the title by the next frame.
			screen.SendMessage("ButtonHit", "Menu");
			Engine.Step(1f / 60);
			Assert.False(screen.activeSelf);
			Assert.True(GameScene.Title.gameObject.activeSelf);
		}

		GameScene.ScoreKeeper.AddNewScore(900, "Ann");
		scores.SetActive(true);
		Engine.Step(1f / 60);
		// Reset deletes the stored key and zeroes the in-memory scores at once, and unlike Menu it
		// leaves the screen open after the next frame.
		scores.SendMessage("ButtonHit", "Reset");
		Assert.False(PlayerPrefs.HasKey("HighScorePoints"));
		Assert.All(GameScene.ScoreKeeper.HighScores, s => Assert.Equal(0, s.points));
		Engine.Step(1f / 60);
		Assert.True(scores.activeSelf);
	}

	[Fact]
	public void NoneKeepsTheLastCommandAndReopenedScreenStays()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		MissionsScreen missions = MenuKit.Add<MissionsScreen>("MissionsScreen", MenuKit.Anchor);
		missions.titleScreen = GameScene.Title.gameObject;
		GameScene.Title.gameObject.SetActive(false);

		missions.SendMessage("ButtonHit", "Menu");
		// None does not cancel the pending Menu, which still runs on the next frame; reopened
		// afterwards, the screen stays active, so the command does not repeat.
		missions.SendMessage("ButtonHit", "None");
		Engine.Step(1f / 60);
		Assert.False(missions.gameObject.activeSelf);
		Assert.True(GameScene.Title.gameObject.activeSelf);

		missions.gameObject.SetActive(true);
		Engine.Run(0.1f);
		Assert.True(missions.gameObject.activeSelf);
	}

	[Fact]
	public void LeaderboardListsAndResetsTable()
	{
		MenuKit.SaveTable(("Ann", 5000), ("Bob", 1200));
		PlayerPrefs.SetInt("TotalCoins", 40);
		GameScene.Build();
		Engine.Step(1f / 60);
		ScoreScreen board = MenuKit.ScoresMenu();
		board.transform.parent.gameObject.SetActive(true);
		Engine.Step(1f / 60);

		// All 15 rows appear; points show as seven zero-padded digits with separators, and blank
		// entries with zero points show GTS.
		string[] rows = MenuKit.Rows(board);
		Assert.Equal(15, rows.Length);
		Assert.Equal("1 Ann 0,005,000", rows[0]);
		Assert.Equal("2 Bob 0,001,200", rows[1]);
		Assert.Equal("15 GTS 0,000,000", rows[14]);
		Assert.Equal("0,000,040", board.coins.text);

		// After a frame the board rebuilds with 15 blank rows and plays ResetButtonSound.
		board.Reset();
		Engine.Step(1f / 60);
		rows = MenuKit.Rows(board);
		Assert.Equal(15, rows.Length);
		Assert.Equal("1 GTS 0,000,000", rows[0]);
		Assert.Equal("ResetButtonSound", MenuKit.Sounds().Last());
		Assert.False(PlayerPrefs.HasKey("HighScorePoints"));
		Assert.Equal(0, GameScene.ScoreKeeper.HighScores[0].points);
	}

	[Fact]
	public void RowShowsGTSOnlyWhenNameAndPointsEmpty()
	{
		MenuKit.SaveTable(("Cy", 0), ("", 300));
		GameScene.Build();
		Engine.Step(1f / 60);
		ScoreScreen board = MenuKit.ScoresMenu();
		board.transform.parent.gameObject.SetActive(true);

		string[] rows = MenuKit.Rows(board);
		// GTS replaces a row only when both name and points are empty: a named zero score keeps
		// its name, and an unnamed score leaves the name blank, giving two spaces in the joined
		// row.
		Assert.Equal("1 Cy 0,000,000", rows[0]);
		Assert.Equal("2  0,000,300", rows[1]);
		Assert.Equal("3 GTS 0,000,000", rows[2]);
	}

	[Fact]
	public void TabsSwitch()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		ScoreScreen board = MenuKit.ScoresMenu();
		board.transform.parent.gameObject.SetActive(true);
		board.FBScoresClicked();
		Assert.True(board.fbScores.activeSelf);
		Assert.False(board.localScores.activeSelf);
		board.LocalScoresClicked();
		Assert.True(board.localScores.activeSelf);
		Assert.False(board.fbScores.activeSelf);
	}

	[Fact]
	public void ReopenedBoardResetsScrollViews()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		ScoreScreen board = MenuKit.ScoresMenu();
		GameObject menu = board.transform.parent.gameObject;
		menu.SetActive(true);
		// The views are moved after the board has settled; on reopening they stay at 300 for 0.3 s
		// and are back near -0.01 by 0.6 s, so the reset waits a while after enabling.
		MenuKit.Run(0.6f);
		foreach (UIScrollView view in board.theScrollView) view.transform.localPosition = new Vector3(0, 300, 0);
		menu.SetActive(false);
		menu.SetActive(true);
		MenuKit.Run(0.3f);
		Assert.Equal(300, board.theScrollView[0].transform.localPosition.y);
		MenuKit.Run(0.3f);
		Assert.All(board.theScrollView, v => Assert.InRange(v.transform.localPosition.y, -0.011f, -0.009f));
	}

	[Fact]
	public void OnlineButtonsAppearWhenPingAnswers()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		ScoreScreen board = MenuKit.ScoresMenu();
		board.transform.parent.gameObject.SetActive(true);
		GameObject[] online = { board.localButton, board.freindsButton, board.inviteButton, board.signInButton };
		// This depends on the machine answering the ping within UntilPinged's frame limit.
		MenuKit.UntilPinged(() => board.localButton.activeSelf);
		Assert.All(online, b => Assert.True(b.activeSelf));
	}

	[Fact]
	public void OnlineButtonsStayHiddenWhenNoPingAnswers()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		ScoreScreen board = MenuKit.ScoresMenu();
		// The host is restored in finally, so later tests get the normal host even if activation
		// throws; the ping reads the host when the menu is enabled.
		string host = Ping.host;
		// A name over 255 characters, which no resolver takes: the ping fails at once, sending nothing.
		Ping.host = new string('x', 256);
		try { board.transform.parent.gameObject.SetActive(true); }
		finally { Ping.host = host; }
		// Six seconds runs past the 5 s limit, and the online buttons stay hidden.
		MenuKit.Run(6);
		Assert.False(board.localButton.activeSelf || board.signInButton.activeSelf);
	}

	[Fact]
	public void ReviewOpensRatingPage()
	{
		GameScene.Build();
		GameObject review = MenuKit.Obj("ReviewButton", MenuKit.Anchor);
		review.AddComponent<ReviewButton>();
		Engine.Step(1f / 60);
		// A click opens exactly one URL, recorded in Application.openedURLs.
		review.SendMessage("OnClick");
		Assert.Equal(new[] { "http://reviews.example/rategame" }, Application.openedURLs);
	}

	[Fact]
	public void LetterClickKeepsItsName()
	{
		// nameLetter is static and keeps its value between tests, so it is cleared first; each
		// click stores the clicked object's name, and the last click wins.
		LetterTitle.nameLetter = "";
		GameScene.Build();
		Transform word = MenuKit.Obj("Letters", MenuKit.Anchor).transform;
		GameObject g = MenuKit.Add<LetterTitle>("G", word).gameObject, t = MenuKit.Add<LetterTitle>("T", word).gameObject;
		Engine.Step(1f / 60);
		g.SendMessage("OnClick");
		Assert.Equal("G", LetterTitle.nameLetter);
		t.SendMessage("OnClick");
		Assert.Equal("T", LetterTitle.nameLetter);
	}
}
