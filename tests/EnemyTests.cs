using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>Enemy birds (SpawnPigeons, BirdGroup, Pigeon), missiles and pedestrians in the game scene.</summary>
public class EnemyTests : EngineTest
{
	public EnemyTests()
	{
		SpawnPigeons.ResetSpawning();
		MissileSpawner.ResetSpawning();
	}

	static Transform Group { get { return GameObject.Find("Birds").transform.GetChild(0); } }
	static GameObject[] Missiles { get { return Object.FindObjectOfType<MissileSpawner>().missileObjects; } }

	/// <summary>The scene with the gull held still (it moves only by Play.Fly), after its first frame.</summary>
	static void Still()
	{
		GameScene.Build();
		GameScene.Gull.gullSpeed = 0;
		Engine.Step(1f / 60);
	}

	#region Birds
	[Fact]
	public void PigeonsComeAheadAndBombThePlayer()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		Assert.False(Group.gameObject.activeSelf);
		Play.Fly(70);
		Assert.True(Group.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 1.5f, GameScene.Gull.transform.position.z + 70), Group.position);
		// A second on the gull's line and each pigeon drops a bomb that falls.
		Engine.Run(1.1f);
		EnemyBullet[] bombs = Object.FindObjectsOfType<EnemyBullet>();
		Assert.Equal(3, bombs.Length);
		Assert.All(bombs, b => Assert.True(b.transform.position.y < 1.5f));
		// Each pigeon's flap, started at a random point, runs out and starts again.
		Assert.All(Group.GetComponentsInChildren<Pigeon>(), p => Assert.True(p.animation.started.Count(n => n == "Flap") > 1));
	}

	[Fact]
	public void GroupsComeEveryFrequencyUnitsWhenOneIsFree()
	{
		Still();
		SpawnPigeons spawner = Object.FindObjectOfType<SpawnPigeons>();
		// The first frame counted from z -3 with the camera at -8, so 65 more are needed.
		Play.Fly(65);
		Assert.False(Group.gameObject.activeSelf);
		Play.Fly(0.1f);
		Assert.True(Group.gameObject.activeSelf);
		// Each spawn takes 10 off the upper bound and draws the next distance.
		Assert.Equal(110, spawner.maxFrequency);
		float next = spawner.frequency;
		Assert.InRange(next, 60, 110);
		// A busy group stays where it is, and the distance is drawn again all the same.
		Play.Fly(next + 1);
		Assert.Equal(135.1f, Group.position.z, 3);
		Assert.Equal(100, spawner.maxFrequency);
		next = spawner.frequency;
		Group.gameObject.SetActive(false);
		Play.Fly(next - 1);
		Assert.False(Group.gameObject.activeSelf);
		Play.Fly(2);
		Assert.Equal(GameScene.Gull.transform.position.z + 70, Group.position.z);
	}

	[Fact]
	public void ShotPigeonsScoreLeaveTheirGroupAndComeBackWithIt()
	{
		Still();
		GameScene.Controller.SendMessage("StartGame");
		Play.Fly(70);
		Engine.Step(1f / 60);
		Pigeon[] pigeons = Group.GetComponentsInChildren<Pigeon>();
		Play.Shoot(pigeons[0].transform.position);
		Engine.Step(1f / 60);
		Assert.Equal(100, GameScene.ScoreKeeper.CurrentScore);
		Assert.Equal(1f / 3, GameScene.Pause.pauseProgressThree.fillAmount, 3);
		Assert.Null(pigeons[0].transform.parent);
		Assert.False(pigeons[0].enemyBirdCollider.enabled);
		Engine.Run(0.3f);
		Assert.Equal(3, pigeons[0].GetComponentsInChildren<Coin>().Length);

		// The last one shot frees the group (and completes "shoot 3 pigeons").
		Play.Shoot(pigeons[1].transform.position);
		Engine.Step(1f / 60);
		Assert.True(Group.gameObject.activeSelf);
		Play.Shoot(pigeons[2].transform.position);
		Engine.Step(1f / 60);
		Assert.False(Group.gameObject.activeSelf);
		Assert.Equal(300, GameScene.ScoreKeeper.CurrentScore);
		Assert.Equal("Complete", PlayerPrefs.GetString("CurrentMissionThree"));
		Engine.Run(1.1f);
		Assert.Equal(0, Play.Active(pigeons.Select(p => p.gameObject)));

		// Spawned again, it brings them all back in their places.
		Play.Fly(200);
		Assert.All(pigeons, p =>
		{
			Assert.True(p.gameObject.activeSelf && !p.dead && p.enemyBirdCollider.enabled && p.renderer.enabled);
			Assert.Equal(Group, p.transform.parent);
		});
		Assert.Equal(new[] { 0f, 4f, 8f }, pigeons.Select(p => p.transform.localPosition.z));
	}

	[Fact]
	public void BombsNeedTheGullOnTheLineAwayAndTakeTurns()
	{
		Still();
		Play.Fly(70);
		Transform gull = GameScene.Gull.transform;
		System.Func<float, int> bombsAfter = seconds =>
		{
			for (int i = 0; i < seconds * 4; i++) Engine.Step(0.25f);
			return Object.FindObjectsOfType<EnemyBullet>().Length;
		};
		// None within 10 (the gull keeping pace behind the first), and one flown into dies unscored
		// (the street's coins and the power-up ahead switched off).
		foreach (string name in new[] { "Level", "PowerupSpawner" }) GameObject.Find(name).SetActive(false);
		Pigeon first = Group.GetComponentsInChildren<Pigeon>()[0];
		gull.position = first.transform.position - new Vector3(0, 0, 1.6f);
		GameScene.Gull.gullSpeed = first.speed;
		Assert.Equal(0, bombsAfter(1.5f));
		int score = GameScene.ScoreKeeper.CurrentScore;
		Play.Fly(1.6f);
		Assert.False(first.renderer.enabled);
		Assert.True(first.dead);
		Assert.Equal(score, GameScene.ScoreKeeper.CurrentScore);
		Engine.Run(0.3f);
		Assert.Empty(first.GetComponentsInChildren<Coin>());
		// The other two, left 10 ahead: none off the line, one each after a second on it; the
		// next needs three seconds on the line.
		GameScene.Gull.gullSpeed = 0;
		gull.position += Vector3.right;
		Assert.Equal(0, bombsAfter(1.5f));
		gull.position -= Vector3.right;
		Assert.Equal(2, bombsAfter(1));
		Assert.Equal(2, bombsAfter(2.5f));
		Assert.Equal(4, bombsAfter(0.5f));
	}

	[Fact]
	public void HomingPigeonHoldsBackWhenTheWayToTheGullIsBlocked()
	{
		Still();
		Play.Fly(70);
		Pigeon pigeon = Group.GetComponentsInChildren<Pigeon>()[0];
		pigeon.homing = true;
		Vector3 at = pigeon.transform.position;
		Play.Box("Awning", (at + GameScene.Gull.transform.position) / 2, Vector3.one * 2).layer = 12;
		Engine.Step(1f / 60);
		Assert.Equal(at, pigeon.transform.position);
	}

	[Fact]
	public void TriggersStopAndResumeSpawning()
	{
		Still();
		GameScene.Controller.isInside = true;
		Play.Box("Stop", new Vector3(0, 1.5f, 20), new Vector3(4, 4, 1), true).AddComponent<SpawningAllowedTrigger>();
		Play.Box("Go", new Vector3(0, 1.5f, 200), new Vector3(4, 4, 1), true).AddComponent<SpawningAllowedTrigger>().spawningValue = true;
		Play.Fly(20);
		Assert.False(MissileSpawner.spawningAllowed);
		Assert.True(GameScene.Controller.isInside);
		Play.Fly(100);
		Assert.False(Group.gameObject.activeSelf);
		// Only the gull sets them off.
		Play.Shoot(new Vector3(0, 1.5f, 200));
		Engine.Step(1f / 60);
		Assert.False(MissileSpawner.spawningAllowed);
		// Out again, the group that was due comes at once.
		Play.Fly(80);
		Assert.True(MissileSpawner.spawningAllowed);
		Assert.False(GameScene.Controller.isInside);
		Assert.True(Group.gameObject.activeSelf);
	}
	#endregion

	#region Missiles
	[Fact]
	public void MissilesComeAheadInSalvosAndSwitchOffInside()
	{
		Still();
		GameScene.Controller.playTime = 30;
		Play.Fly(10);
		Assert.Equal(1, Play.Active(Missiles));
		Assert.Equal(new Vector3(0, 1.5f, 135), Missiles[0].transform.position);
		// After the next stretch a salvo follows, a second apart; the first, left behind, is off.
		Play.Fly(200);
		Assert.Equal(1, Play.Active(Missiles));
		Engine.Run(1.05f);
		Assert.Equal(2, Play.Active(Missiles));
		// Going inside switches them off and stops spawning.
		GameObject door = Play.Box("MallDoor", GameScene.Gull.transform.position + new Vector3(0, 0, 10), new Vector3(6, 6, 1), true);
		door.AddComponent<SwitchOffMissile>();
		door.AddComponent<SpawningAllowedTrigger>();
		Play.Fly(10);
		Assert.Equal(0, Play.Active(Missiles));
		Assert.True(GameScene.Controller.isInside);
		Play.Fly(300);
		Engine.Run(1.05f);
		Assert.Equal(0, Play.Active(Missiles));
	}

	[Fact]
	public void NoMissileBeforeStartTimeInBoostOrAfterGameOver()
	{
		Still();
		GameScene.Controller.playTime = 29;
		Play.Fly(10);
		Assert.Equal(0, Play.Active(Missiles));
		GameScene.Controller.playTime = 30;
		foreach (bool boost in new[] { true, false })
		{
			GameScene.Controller.isInBoost = boost;
			GameScene.Controller.isGameOver = !boost;
			Play.Fly(10);
			Assert.Equal(0, Play.Active(Missiles));
		}
		GameScene.Controller.isGameOver = false;
		Engine.Step(1f / 60);
		Assert.Equal(1, Play.Active(Missiles));
	}

	[Fact]
	public void SalvoIsTwoToEightMissilesAGapApart()
	{
		Still();
		GameScene.Controller.playTime = 30;
		Object.FindObjectOfType<MissileSpawner>().multiSpawnGap = 0.25f;
		Play.Fly(10);
		Missiles[0].SetActive(false);
		var launched = new List<float>();
		Play.Fly(200);
		for (int i = 0; i < 150; i++)
		{
			// Taken off as they come, so the six missiles never run out.
			foreach (GameObject missile in Missiles.Where(m => m.activeSelf))
			{
				Assert.Equal(GameScene.Gull.transform.position.z + 125, missile.transform.position.z);
				launched.Add(Time.time);
				missile.SetActive(false);
			}
			Engine.Step(1f / 60);
		}
		Assert.InRange(launched.Count, 2, 8);
		Assert.All(launched.Skip(1).Zip(launched, (b, a) => b - a), gap => Assert.InRange(gap, 0.24f, 0.27f));
	}

	[Fact]
	public void PassedMissileCountsOneDodge()
	{
		// Mission set 1: dodge 2 missiles.
		PlayerPrefs.SetInt("missionOneProgress", 1);
		Still();
		GameScene.Controller.playTime = 30;
		MissileSpawner spawner = Object.FindObjectOfType<MissileSpawner>();
		spawner.minFrequency = spawner.maxFrequency = 1000;
		Play.Fly(10);
		Transform missile = Missiles[0].transform;
		Engine.Step(1f / 60);
		// It flies at the gull at 30 a second.
		Assert.Equal(new Vector3(0, 1.5f, 134.5f), missile.position);
		Assert.Equal(0, GameScene.Pause.pauseProgressOne.fillAmount);
		Play.Fly(150);
		Assert.Equal(0.5f, GameScene.Pause.pauseProgressOne.fillAmount);
		Play.Fly(1);
		Assert.Equal(0.5f, GameScene.Pause.pauseProgressOne.fillAmount);
	}
	#endregion

	#region Pedestrians
	[Fact]
	public void PedestriansWaitWalkAndDropFoodWhenShot()
	{
		// Mission set 5: shoot Francis (the teen) twice.
		PlayerPrefs.SetInt("missionOneProgress", 5);
		Still();
		NPCBehaviour teen = GameObject.FindGameObjectsWithTag("NPC").Select(g => g.GetComponent<NPCBehaviour>()).First(n => n.type == "Teen");
		Transform body = teen.transform;
		Animation mesh = body.Find("Mesh").animation;
		// It stands for whole seconds (0 to 14), then walks on at its speed.
		Vector3 start = body.position;
		for (int i = 0; i < 30 && !mesh.started.Contains("Walk"); i++)
		{
			Assert.Equal(start, body.position);
			Engine.Step(0.5f);
		}
		Assert.Equal(start, body.position);
		Engine.Step(0.5f);
		Assert.Equal(start + body.forward * 0.5f, body.position);

		Play.Shoot(body.position + Vector3.up);
		Engine.Step(1f / 60);
		Assert.True(teen.hit);
		Assert.Equal(100, GameScene.ScoreKeeper.CurrentScore);
		Transform burger = PoolManager.Pools["Pickups"].transform.Find("Burger(Clone)");
		Assert.True(burger.gameObject.activeSelf);
		Play.Rising(body.position, burger.position);
		Assert.Equal(0.5f, GameScene.Pause.pauseProgressThree.fillAmount);
	}

	[Theory]
	[InlineData("Hobo", "Tuna", 7)]
	[InlineData("Kid", "Lolly", 6)]
	public void ShotPedestrianDropsItsFoodOnce(string type, string food, int missionSet)
	{
		// Sets 6 and 7 ask to shoot two kids or two hobos.
		PlayerPrefs.SetInt("missionOneProgress", missionSet);
		Still();
		NPCBehaviour npc = Play.Pedestrian(type, new Vector3(0, 0, 20));
		Engine.Step(1f / 60);
		for (int i = 0; i < 2; i++)
		{
			Play.Shoot(new Vector3(0, 1, 20));
			Engine.Step(1f / 60);
		}
		Assert.Equal(100, GameScene.ScoreKeeper.CurrentScore);
		Assert.Equal(0.5f, GameScene.Pause.pauseProgressThree.fillAmount);
		Transform pickup = PoolManager.Pools["Pickups"].transform.Find(food + "(Clone)");
		Play.Rising(npc.transform.position, pickup.position);
		Assert.Equal("Hit", npc.transform.Find("Mesh").animation.started.Last());
		Assert.Equal(type + "Voice", npc.audio.played.Last().name);
	}

	[Fact]
	public void PedestriansStandStillInTheTutorialAndAfterAttacking()
	{
		Still();
		NPCBehaviour kid = Play.Pedestrian("Kid", new Vector3(0, 0, 2.5f)), hobo = Play.Pedestrian("Hobo", new Vector3(5, 0, 30)),
			teen = Play.Pedestrian("Teen", new Vector3(-5, 0, 30));
		hobo.inTutorial = true;
		Play.Fly(3);
		// Run into by the gull, the kid turns to it and attacks.
		Play.Near(Vector3.forward, kid.transform.forward);
		Animation mesh = kid.transform.Find("Mesh").animation;
		Assert.Equal("Attack", mesh.started.Last());
		Assert.Equal(2, mesh["Attack"].speed);
		Assert.Equal("KidVoice", kid.audio.played.Last().name);
		// At double speed the attack is over in half a second, and the idle queued behind it plays.
		Engine.Run(0.45f);
		Assert.Equal("Attack", mesh.started.Last());
		Engine.Run(0.1f);
		Assert.Equal("Idle", mesh.started.Last());
		Vector3[] at = { kid.transform.position, hobo.transform.position, teen.transform.position };
		for (int i = 0; i < 16; i++) Engine.Step(1);
		Assert.Equal(at.Take(2), new[] { kid.transform.position, hobo.transform.position });
		Assert.NotEqual(at[2], teen.transform.position);
	}

	[Fact]
	public void IdleClipGoesByName()
	{
		GameScene.Build();
		// The last comes while sound is off.
		AudioSource[] sources = new[] { "Harrison", "Timmy", "Francis", "Crowd", "Timmy" }.Select((name, i) =>
		{
			if (i == 4) { Engine.Step(1f / 60); SoundController.SoundEnabled = false; }
			var g = new GameObject(name);
			AudioSource source = g.AddComponent<AudioSource>();
			NPCIdleAudio idle = g.AddComponent<NPCIdleAudio>();
			idle.harrisonIdle = new[] { new AudioClip("HarrisonIdle", 1) };
			idle.timmyIdle = new[] { new AudioClip("TimmyIdle", 1) };
			idle.francisIdle = new[] { new AudioClip("FrancisIdle", 1) };
			return source;
		}).ToArray();
		Engine.Step(1f / 60);
		SoundController.SoundEnabled = true;
		Assert.Equal(new[] { "HarrisonIdle", "TimmyIdle", "FrancisIdle", null, null }, sources.Select(s => s.isPlaying ? s.clip.name : null));
		Assert.All(sources, s => Assert.True(s.loop));
	}
	#endregion
}
