// The game scene as the engine would load it, built from the game's own classes: the managers, the
// player gull and its camera, the menus and HUD the scripts look up by path, the spawners with blank
// placeholder prefabs (components the scripts need, a collider, no art) and the pools "Modules",
// "Pickups" and "PlayerPoop". Run plays the title, starts a flight and prints what the game shows.
using System;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;

public static class GameScene
{
	#region Handles
	/// <summary>The scene's key objects, for the run and the tests.</summary>
	public static GameController Controller;
	public static MusicControl Music;
	public static Scores ScoreKeeper;
	public static Missions GameMissions;
	public static DailyChallenge Daily;
	public static GullBehaviour Gull;
	public static GameHUD Hud;
	public static TitleScreen Title;
	public static PauseController Pause;
	public static MissionLabels MissionMenu;
	#endregion

	#region Build
	/// <summary>
	/// Builds the whole scene between Engine.BeginLoad and Engine.EndLoad, so it wakes together.
	/// </summary>
	public static void Build()
	{
		UnityEngine.Random.InitState(1);
		Engine.BeginLoad();

		// Game managers: state, music (three sources: game, game over, title), experience, scores.
		GameObject managers = Obj("GameManagers");
		GameObject controller = Obj("gameController", managers.transform, tag: "GameController");
		Controller = controller.AddComponent<GameController>();
		Music = controller.AddComponent<MusicControl>();
		Music.mainTrack = new AudioClip("GameTrack", 0);
		Music.gameoverTrack = new AudioClip("GameOverTrack", 0);
		Music.titleTrack = new AudioClip("TitleTrack", 0);
		Music.musicVolume = 1;
		for (int i = 0; i < 3; i++) controller.AddComponent<AudioSource>();
		controller.AddComponent<ExperienceController>();
		ScoreKeeper = Obj("ScoreKeeper", managers.transform, tag: "scoreKeeper").AddComponent<Scores>();

		// One clip per SoundEffects value, in enum order.
		GameObject audioController = Obj("AudioController");
		audioController.AddComponent<AudioSource>();
		audioController.AddComponent<AudioController>().soundEffects =
			Enum.GetNames(typeof(SoundEffects)).Select(n => new AudioClip(n, 1)).ToArray();

		Daily = Obj("DailyChallengeScreen").AddComponent<DailyChallenge>();
		GameMissions = Obj("Missions", tag: "Mission").AddComponent<Missions>();
		GameMissions.collectItems = new[] { "coin", "Burger", "Lolly", "Tuna", "Balloon", "Car(Clone)", "Van(Clone)", "Truck(Clone)" };
		GameMissions.enemyBirds = new[] { "Pigeon", "Crow" };
		// Sets of the kinds the scripts count (a score, dodged missiles, coins, pigeons and people shot).
		GameMissions.missionOneDefinitions = Definitions("Score 5000, DodgeMissile 2, Score 10000, DodgeMissile 3, Score 20000, DodgeMissile 4, Score 30000, DodgeMissile 5, Score 50000, DodgeMissile 6, Score 75000, DodgeMissile 8, Score 100000, DodgeMissile 10, Score 150000, Score 200000");
		GameMissions.missionTwoDefinitions = Definitions("Coin 20, Coin 30, Coin 40, Coin 50, Coin 60, Coin 80, Coin 100, Coin 120, Coin 150, Coin 180, Coin 200, Coin 250, Coin 300, Coin 400, Coin 500, Coin 600");
		GameMissions.missionThreeDefinitions = Definitions("ShootPigeon 3, ShootFrancis 1, ShootTimmy 1, ShootHarrison 1, ShootPigeon 6, ShootFrancis 2, ShootTimmy 2, ShootHarrison 2, ShootPigeon 9, ShootFrancis 3, ShootTimmy 3, ShootHarrison 3, ShootPigeon 12, ShootPigeon 15, ShootPigeon 20, ShootPigeon 30");

		// Pools, before the spawners that use them wake.
		GameObject pools = Obj("Pools");
		SpawnPool modules = Pool("Modules", pools), pickups = Pool("Pickups", pools), poop = Pool("PlayerPoop", pools);

		// Bullets, the power-up projectile and its particles.
		GameObject bullet = Engine.Prefab(Bullet("Bullet", 0.5f, false));
		poop.prefabs.Add(bullet.transform);
		Resources.Register("Screech", Engine.Prefab(Bullet("Screech", 2, true)));
		GameObject shout = Obj("shout");
		shout.AddComponent<ParticleSystem>();
		Resources.Register("Particles/shout", Engine.Prefab(shout));

		// Pickups: food dropped by pedestrians and the power-ups.
		foreach (Pickup.Pickups food in new[] { Pickup.Pickups.Tuna, Pickup.Pickups.Burger, Pickup.Pickups.Lolly })
			pickups.prefabs.Add(Engine.Prefab(Item(food.ToString(), null, food)).transform);
		GameObject[] powerups = new[] { Powerup.PowerupType.RapidFire, Powerup.PowerupType.Scream }.Select(type =>
		{
			GameObject p = Item(type + "Powerup", null, Pickup.Pickups.Health);
			p.AddComponent<Powerup>().powerupType = type;
			return Engine.Prefab(p);
		}).ToArray();
		GameObject coin = Engine.Prefab(Item("coin", null, Pickup.Pickups.Trash, true));

		// The player gull (the camera follows it as its child) and its crosshairs.
		GameObject gull = Obj("gull_Player", y: 1.5f, tag: "seagull");
		Box(gull, new Vector3(2, 3, 2), false);
		gull.AddComponent<Rigidbody>().isKinematic = true;
		Gull = gull.AddComponent<GullBehaviour>();
		Gull.crosshair = Obj("Crosshair", gull.transform, z: 15);
		Gull.inputRegion = new Rect(0, 0, Screen.width, Screen.height);
		Widgets(gull.AddComponent<GullControl>());
		gull.AddComponent<Shooting>().bullet = bullet;
		RapidFire rapidFire = gull.AddComponent<RapidFire>();
		rapidFire.bullet = bullet;
		rapidFire.crosshairs = Enumerable.Range(1, 3).Select(i => Obj("CH", tag: "Lockon")).ToArray();
		gull.AddComponent<Shout>();
		Obj("Seagull", gull.transform).AddComponent<MeshRenderer>();
		GameObject camera = Obj("player_Camera", gull.transform, y: 2, z: -8, tag: "MainCamera");
		camera.AddComponent<Camera>();

		// Menus: HUD, title, mission menu and pause screen, with the labels the scripts find by path.
		Transform anchor = Path(null, "Menus/Camera/Anchor");
		GameObject hud = Obj("HUD", anchor);
		Hud = hud.AddComponent<GameHUD>();
		foreach (string path in new[] { "Score", "Distance", "Mission/Mission_Label", "ScoreSprite/Label_1", "ScoreFrame/Sprite/Label_1/HighScoreBroke" })
			Widget(hud.transform, path, typeof(UILabel));
		Widget(hud.transform, "Mission/Frame", typeof(UISprite));
		Hud.scoreText = (UILabel)Widget(hud.transform, "ScoreFrame/Sprite/Label_1", typeof(UILabel));
		Hud.frame = (UISprite)Widget(hud.transform, "ScoreFrame/Sprite", typeof(UISprite));
		Path(hud.transform, "ScoreFrame/Sprite/Label_1/HighScoreBroke").gameObject.AddComponent<ScoreFlash>();
		Hud.streakNotes = Enumerable.Range(1, 3).Select(i => (UILabel)Widget(hud.transform, "Streak_" + i, typeof(UILabel))).ToArray();

		GameObject title = Obj("TitleScreen", anchor);
		title.AddComponent<Animation>();
		Title = title.AddComponent<TitleScreen>();
		Widgets(Title);
		title.AddComponent<TitleMusicControl>();
		MissionMenu = Obj("MissionScreen", anchor).AddComponent<MissionLabels>();
		Widgets(MissionMenu);
		Pause = Obj("PauseScreen", anchor).AddComponent<PauseController>();
		Widgets(Pause);
		Controller.player = gull;
		Controller.hud = hud;
		Controller.missionScreen = MissionMenu.gameObject;
		Controller.pauseScreen = Pause.gameObject;

		// The street: modules streamed from the pool ahead of the camera.
		GameObject street = Module("StreetEnd", 4), townA = Module("Town_A", 8, "Teen"), townB = Module("Town_B", 6, "Kid", "Hobo"),
			townC = Module("Town_C", 10, "Hobo", "Teen", "Kid");
		modules.prefabs.AddRange(new[] { street, townA, townB, townC }.Select(m => m.transform));
		ModuleSpawner spawner = Obj("ModuleSpawner", z: -110).AddComponent<ModuleSpawner>();
		spawner.steetEnd = new[] { street };
		spawner.easyModules = new[] { townA, townB };
		spawner.mediumModules = new[] { townB, townC };
		spawner.hardModules = spawner.veryHardModules = new[] { townC };
		spawner.shoppingCenterStart = spawner.shoppingCenterModules = spawner.shoppingCenterEnd = new[] { townA };
		spawner.sewerStart = spawner.shortSewerModules = spawner.mediumSewerModules = spawner.longSewerModules = spawner.sewerEnd = new[] { townB };
		spawner.modulesParent = Obj("Level").transform;

		// Enemy birds: one group of three pigeons in a column, dropping bombs, leaving coins.
		GameObject bomb = Obj("PooBomb");
		bomb.AddComponent<EnemyBullet>();
		bomb.AddComponent<CameraDestroy>().deactivate = false;
		Engine.Prefab(bomb);
		GameObject group = Obj("PigeonGroup");
		BirdGroup birdGroup = group.AddComponent<BirdGroup>();
		group.AddComponent<CameraDestroy>();
		for (int i = 0; i < 3; i++) Pigeon(group.transform, i * 4, coin, bomb);
		Engine.Prefab(group);
		SpawnPigeons pigeons = Obj("SpawnPigeons").AddComponent<SpawnPigeons>();
		pigeons.groupTypes = new[] { birdGroup };
		pigeons.birdsParent = Obj("Birds").transform;
		pigeons.frequency = 60;
		pigeons.minFrequency = 60;
		pigeons.maxFrequency = 120;

		// Missiles: six, waiting inactive under their spawner.
		GameObject missileSpawner = Obj("MissileSpawner");
		MissileSpawner missiles = missileSpawner.AddComponent<MissileSpawner>();
		missiles.seagull = gull;
		missiles.startTime = 30;
		missiles.minFrequency = 100;
		missiles.maxFrequency = 200;
		for (int i = 0; i < missiles.missileObjects.Length; i++)
		{
			GameObject missile = Obj("Missile", missileSpawner.transform, tag: "Missile");
			Box(missile, new Vector3(0.5f, 0.5f, 2), false);
			missile.AddComponent<Missile>();
			missile.AddComponent<CameraDestroy>();
			missile.SetActive(false);
			missiles.missileObjects[i] = missile;
		}

		// Scenery: buildings on both sides, pooled by SpawnScenery and recycled behind the camera.
		GameObject floor = Obj("Floor_2", z: 100);
		floor.transform.localScale = new Vector3(30, 0.1f, 200);
		floor.AddComponent<MeshRenderer>();
		floor.AddComponent<TilingFloor>();
		Obj("Scenery");
		GameObject building = Obj("Building");
		building.transform.localScale = new Vector3(8, 20, 20);
		building.AddComponent<MeshRenderer>();
		building.AddComponent<CameraDestroy>();
		SpawnScenery scenery = Obj("SpawnScenery").AddComponent<SpawnScenery>();
		scenery.scenery = new[] { new SpawnScenery.SceneryType { name = "Building", obstacle = Engine.Prefab(building), density = 1, position = new Vector2(12, 0), needsFlip = true, length = 20, count = 24 } };
		scenery.layers = new[] { -1, 1 }.Select(side => new SpawnScenery.SceneryLayer { name = side < 0 ? "Left" : "Right", sceneries = new[] { 0 }, side = side }).ToArray();
		scenery.spawnDistance = 200;

		Obj("PowerupSpawner", y: 1.5f, z: 150).AddComponent<PowerupSpawner>().powerups = powerups;

		Engine.EndLoad();
	}

	/// <summary>"Score 5000, Coin 20, ..." as mission definitions.</summary>
	static Missions.MissionDefinition[] Definitions(string list)
	{
		return list.Split(',').Select(d => d.Trim().Split(' ')).Select(d => new Missions.MissionDefinition
		{
			missionType = (Missions.MissionType)Enum.Parse(typeof(Missions.MissionType), d[0]),
			missionAmount = int.Parse(d[1])
		}).ToArray();
	}
	#endregion

	#region Placeholders
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>The object at the path below root, making the missing ones.</summary>
	static Transform Path(Transform root, string path)
	{
		foreach (string part in path.Split('/'))
			root = (root == null ? null : root.Find(part)) ?? Obj(part, root).transform;
		return root;
	}

	static BoxCollider Box(GameObject g, Vector3 size, bool trigger)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static SpawnPool Pool(string name, GameObject parent)
	{
		SpawnPool pool = Obj(name, parent.transform).AddComponent<SpawnPool>();
		pool.poolName = name;
		return pool;
	}

	/// <summary>A blank widget (or button) at the path; the scripts play animations on the HUD's.</summary>
	static Component Widget(Transform root, string path, Type type)
	{
		GameObject g = Path(root, path).gameObject;
		g.AddComponent<Animation>();
		return g.AddComponent(type);
	}

	/// <summary>Gives each unset widget or object field of a menu script a blank child of that name.</summary>
	static void Widgets(MonoBehaviour menu)
	{
		foreach (FieldInfo f in menu.GetType().GetFields())
		{
			if (f.GetValue(menu) != null) continue;
			if (typeof(UIWidget).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(UIButton)) f.SetValue(menu, Widget(menu.transform, f.Name, f.FieldType));
			else if (f.FieldType == typeof(GameObject)) f.SetValue(menu, Widget(menu.transform, f.Name, typeof(UIWidget)).gameObject);
		}
	}

	static GameObject Bullet(string name, float size, bool throughGround)
	{
		GameObject b = Obj(name, tag: "Bullet");
		Box(b, Vector3.one * size, false);
		b.AddComponent<Rigidbody>();
		b.AddComponent<AudioSource>();
		PlayerBullet pb = b.AddComponent<PlayerBullet>();
		pb.bulletSpeed = 30;
		pb.moveThroughGround = throughGround;
		return b;
	}

	/// <summary>A pickup (a Coin for coins) with a trigger box.</summary>
	static GameObject Item(string name, Transform parent, Pickup.Pickups type, bool isCoin = false, float z = 0)
	{
		GameObject g = Obj(name, parent, y: parent == null ? 0 : 1.5f, z: z);
		Box(g, Vector3.one, true);
		Pickup p = isCoin ? g.AddComponent<Coin>() : g.AddComponent<Pickup>();
		p.type = type;
		return g;
	}

	/// <summary>A street module: groups Coins (a row on the gull's line), People, Vehicles, Other.</summary>
	static GameObject Module(string name, int coins, params string[] people)
	{
		GameObject module = Obj(name);
		module.AddComponent<SpawnModule>();
		Transform coinGroup = Obj("Coins", module.transform).transform;
		for (int i = 0; i < coins; i++) Item("coin", coinGroup, Pickup.Pickups.Trash, true, -30 + 4 * i);
		Transform peopleGroup = Obj("People", module.transform).transform;
		for (int i = 0; i < people.Length; i++)
		{
			GameObject npc = Obj(people[i], peopleGroup, z: 12 + 8 * i, tag: "NPC");
			CapsuleCollider capsule = npc.AddComponent<CapsuleCollider>();
			capsule.center = new Vector3(0, 1, 0);
			npc.AddComponent<AudioSource>();
			Obj("Mesh", npc.transform).AddComponent<Animation>();
			NPCBehaviour behaviour = npc.AddComponent<NPCBehaviour>();
			behaviour.type = people[i];
			behaviour.speed = 1;
			AudioClip[] clip = { new AudioClip(people[i] + "Voice", 1) };
			behaviour.harrisonShot = behaviour.francisShot = behaviour.timmyShot = clip;
			behaviour.harrisonHit = behaviour.francisHit = behaviour.timmyHit = clip;
		}
		GameObject car = Obj("Car", Obj("Vehicles", module.transform).transform, x: 5, z: 10, tag: "Vehicle");
		Box(car, new Vector3(2, 1.5f, 4), false);
		GameObject bench = Obj("Bench", Obj("Other", module.transform).transform, x: -5, tag: "Obstacle");
		Box(bench, new Vector3(2, 1, 1), false);
		return Engine.Prefab(module);
	}

	static void Pigeon(Transform group, float z, GameObject coin, GameObject bomb)
	{
		GameObject bird = Obj("Pigeon", group, z: z, tag: "EnemyBird");
		Pigeon pigeon = bird.AddComponent<Pigeon>();
		pigeon.enemyBirdCollider = Box(bird, Vector3.one, true);
		bird.AddComponent<AudioSource>();
		bird.AddComponent<Animation>();
		bird.AddComponent<MeshRenderer>();
		pigeon.deathEffect = Obj("DeathEffect", bird.transform).AddComponent<ParticleSystem>();
		pigeon.coinReward = coin;
		pigeon.pooObject = bomb;
		pigeon.type = "Pigeon";
		pigeon.idleSound = pigeon.isShot = pigeon.hasHit = pigeon.pooImpact = new[] { new AudioClip("Coo", 1) };
	}
	#endregion

	#region Run
	/// <summary>
	/// The title for two seconds, the play button's call, a minute of flight with the shift key
	/// pressed and released twice a second (control too, which a running power-up fires with), a
	/// report every five seconds, then the game-over bookkeeping and the saved table.
	/// </summary>
	public static void Run()
	{
		Debug.echo = false;
		Build();
		Engine.Run(2);
		Console.WriteLine("Title: coins " + Title.coins.text + ", playing " + Playing());

		// The title's play button sends StartGame to the game controller.
		Controller.SendMessage("StartGame");
		Console.WriteLine("Play: playing " + Playing());
		for (int frame = 1; frame <= 60 * 60; frame++)
		{
			if (frame % 30 == 1) { Input.SetKey(KeyCode.LeftShift, true); Input.SetKey(KeyCode.LeftControl, true); }
			if (frame % 30 == 19) { Input.SetKey(KeyCode.LeftShift, false); Input.SetKey(KeyCode.LeftControl, false); }
			Engine.Step(1f / 60);
			if (frame % 300 == 0) Report(frame / 60);
		}
		GameOver();
	}

	static string Playing()
	{
		return string.Join(", ", Controller.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
	}

	static void Report(int second)
	{
		Console.WriteLine("{0,3}s score {1}  coins {2}  multiplier x{3}  combo \"{4}\"  streak \"{5}\"", second, Hud.scoreText.text,
			Controller.CurrentCoins, ScoreKeeper.Multiplier, ScoreKeeper.ScoreAdd_1 == null ? "" : ScoreKeeper.ScoreAdd_1.text, Hud.streakNotes[0].text);
		Console.WriteLine("      missions: {0}  daily: {1} ({2})", string.Join(" | ", new[] {
			Bar(Pause.pauseOne, Pause.pauseProgressOne), Bar(Pause.pauseTwo, Pause.pauseProgressTwo), Bar(Pause.pauseThree, Pause.pauseProgressThree) }),
			Daily.GetCurrentChallenge(), Pause.dailyAmount.text);
	}

	static string Bar(UILabel label, UISprite bar)
	{
		return label.text + " [" + new string('#', (int)(bar.fillAmount * 10)).PadRight(10, '.') + "]";
	}

	/// <summary>
	/// What the game-over screen does at the end of a flight (the scripts hold none): the
	/// flight ends, its score goes into the table, its coins into the saved total, and the
	/// preferences are saved.
	/// </summary>
	static void GameOver()
	{
		Controller.isGameOver = true;
		int rank = ScoreKeeper.AddNewScore(ScoreKeeper.CurrentScore, "Player");
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + Controller.CurrentCoins);
		PlayerPrefs.Save();
		Console.WriteLine("Game over: score {0}, rank {1}, coins {2}, saved coins {3}", ScoreKeeper.CurrentScore, rank + 1,
			Controller.CurrentCoins, PlayerPrefs.GetInt("TotalCoins"));
		Console.WriteLine("High scores: " + string.Join("  ", ScoreKeeper.HighScores.Take(5).Select((s, i) =>
			(i + 1) + ". " + (s.playerName == "" ? "---" : s.playerName) + " " + s.points)));
		Console.WriteLine("Saved " + PlayerPrefs.path + "; run again to see the coins carried over to the title.");
	}
	#endregion
}
