/*
 * Builds the game scene, steps one frame so the scripts wake, then drives MusicControl,
 * SoundController's static switches and the menu buttons' scripts. It checks which music sources
 * play and which effect clips the AudioController recorded. Playing reads the music object's three
 * AudioSources in the order game, game over, title, and every array assert depends on that order.
 * Switches are set either before the first frame or after it, depending on whether the case is
 * about how the scripts wake or how they react later.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The music tracks, the sound switches and the buttons' sounds.</summary>
public class AudioTests : EngineTest
{
	/// <summary>Which of the three music sources (game, game over, title) play.</summary>
	static bool[] Playing()
	{
		// The result follows GetComponents order, so position 0 is the game track, 1 game over and
		// 2 title only while the sources are added in that order.
		return GameScene.Music.GetComponents<AudioSource>().Select(s => s.isPlaying).ToArray();
	}

	[Fact]
	public void MusicPlaysPausesResumesAndGameSoundsStop()
	{
		GameScene.Build();
		// One frame runs the scripts' first update before StartGame; the asserts below assume the
		// sources are already set up.
		Engine.Step(1f / 60);
		MusicControl music = GameScene.Music;
		GameScene.Controller.StartGame();
		Assert.Equal(new[] { true, false, false }, Playing());

		music.PauseMusic();
		Assert.Equal(new[] { false, false, false }, Playing());
		music.ResumeMusic();
		Assert.Equal(new[] { true, false, false }, Playing());

		// Game-over audio plays alongside the game track rather than replacing it, and a pause and
		// resume pair leaves both tracks as they were.
		music.playGameOverAudio(true);
		Assert.Equal(new[] { true, true, false }, Playing());
		music.PauseMusic();
		music.ResumeMusic();
		Assert.Equal(new[] { true, true, false }, Playing());
		music.playGameOverAudio(false);
		Assert.Equal(new[] { true, false, false }, Playing());
	}

	[Fact]
	public void GameSoundsStopAllButGameOverAndPlayAgain()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		GameScene.Controller.StartGame();
		GameScene.Music.playGameOverAudio(true);
		AudioSource effects = AudioController.instance.audio;
		effects.Play();
		// Switching game sounds off stops the game track and the effects source but leaves the
		// game-over track playing.
		SoundController.GameSoundsEnabled = false;
		Assert.Equal(new[] { false, true, false }, Playing());
		Assert.False(effects.isPlaying);

		// Game over is stopped first so the next assert shows that switching back on restarts the
		// game track, the title track and the effects, but not game over.
		GameScene.Music.GameOverMusicSource.Stop();
		SoundController.GameSoundsEnabled = true;
		Assert.Equal(new[] { true, false, true }, Playing());
		Assert.True(effects.isPlaying);
	}

	[Fact]
	public void NothingPlaysWithMusicOff()
	{
		GameScene.Build();
		// The switch is set before the first frame, so no source ever starts, and later StartGame
		// and game-over calls play nothing either.
		SoundController.MusicEnabled = false;
		Engine.Step(1f / 60);
		GameScene.Controller.StartGame();
		GameScene.Music.playGameOverAudio(true);
		Assert.Equal(new[] { false, false, false }, Playing());
	}

	[Fact]
	public void MusicVolumeClamped()
	{
		GameScene.Build();
		// A value of 1.5 set before waking ends as volume 1 on every source, so the volume is
		// clamped to 0..1 when it is applied.
		GameScene.Music.musicVolume = 1.5f;
		Engine.Step(1f / 60);
		Assert.All(GameScene.Music.GetComponents<AudioSource>(), s => Assert.Equal(1f, s.volume));
		Assert.All(GameScene.Music.GetComponents<AudioSource>(), s => Assert.True(s.loop));
	}

	[Fact]
	public void ButtonsPlayTheirEffectsAndScoreButtonFollows()
	{
		GameScene.Build();
		Transform anchor = MenuKit.Anchor;
		GameObject[] buttons =
		{
			MenuKit.Add<ScreenIn>("In", anchor).gameObject, MenuKit.Add<ScreenOut>("Out", anchor).gameObject,
			MenuKit.Add<SoundMute>("Sound", anchor).gameObject, MenuKit.Add<MusicMute>("Music", anchor).gameObject,
			MenuKit.Add<ResetScore>("Reset", anchor).gameObject,
		};
		GameObject scoreButton = MenuKit.Obj("LocalTab", anchor);
		scoreButton.AddComponent<BoxCollider>();
		scorebuttonScript tab = scoreButton.AddComponent<scorebuttonScript>();
		tab.mySprite = MenuKit.Add<UISprite>("Sprite", scoreButton.transform);
		tab.onString = "tab_on";
		tab.offString = "tab_off";
		Engine.Step(1f / 60);
		// Without a start state the tab wakes switched off, with its collider disabled and the off
		// sprite, and that switch-off plays ScreenSlideIn once.
		Assert.False(scoreButton.collider.enabled);
		Assert.Equal("tab_off", tab.mySprite.spriteName);
		Assert.Equal(new[] { "ScreenSlideIn" }, MenuKit.Sounds());

		// Each OnClick plays one effect in click order; Skip(1) drops the tab's wake sound.
		foreach (GameObject b in buttons) b.SendMessage("OnClick");
		Assert.Equal(new[] { "ScreenSlideIn", "ScreenSlideOut", "SoundMute", "MusicMute", "ResetButtonSound" }, MenuKit.Sounds().Skip(1));

		tab.SwitchOn();
		Assert.True(scoreButton.collider.enabled);
		Assert.Equal("tab_on", tab.mySprite.spriteName);
	}

	[Fact]
	public void ScoreButtonStartsOnSilentlyAndSwitchesOff()
	{
		GameScene.Build();
		GameObject scoreButton = MenuKit.Obj("FriendsTab", MenuKit.Anchor);
		scoreButton.AddComponent<BoxCollider>().enabled = false;
		scorebuttonScript tab = scoreButton.AddComponent<scorebuttonScript>();
		tab.startState = true;
		tab.mySprite = MenuKit.Add<UISprite>("Sprite", scoreButton.transform);
		tab.onString = "tab_on";
		tab.offString = "tab_off";
		Engine.Step(1f / 60);
		Assert.True(scoreButton.collider.enabled);
		Assert.Equal("tab_on", tab.mySprite.spriteName);
		// Starting on plays no sound, unlike waking off.
		Assert.Empty(MenuKit.Sounds());

		tab.SwitchOff();
		Assert.False(scoreButton.collider.enabled);
		Assert.Equal("tab_off", tab.mySprite.spriteName);
		Assert.Equal(new[] { "ScreenSlideIn" }, MenuKit.Sounds());
	}

	[Fact]
	public void ResetSoundFollowsTheSettingMuteSoundPlaysRegardless()
	{
		GameScene.Build();
		GameObject reset = MenuKit.Add<ResetScore>("Reset", MenuKit.Anchor).gameObject;
		GameObject mute = MenuKit.Add<MusicMute>("Mute", MenuKit.Anchor).gameObject;
		Engine.Step(1f / 60);
		// With sound off the reset button stays silent, but the music mute button still plays its
		// effect.
		SoundController.SoundEnabled = false;
		reset.SendMessage("OnClick");
		mute.SendMessage("OnClick");
		Assert.Equal(new[] { "MusicMute" }, MenuKit.Sounds());
		SoundController.SoundEnabled = true;
		reset.SendMessage("OnClick");
		Assert.Equal(new[] { "MusicMute", "ResetButtonSound" }, MenuKit.Sounds());
	}
}
