using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>Moves and small objects the level, enemy and shooting tests share.</summary>
static class Play
{
	/// <summary>The gull (and its camera) jumps ahead, then one frame runs.</summary>
	public static void Fly(float dz)
	{
		GameScene.Gull.transform.position += new Vector3(0, 0, dz);
		Engine.Step(1f / 60);
	}

	/// <summary>An object with a box collider, a trigger when asked.</summary>
	public static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.position = at;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return g;
	}

	/// <summary>A player bullet from the "PlayerPoop" pool, set off at a point.</summary>
	public static PlayerBullet Shoot(Vector3 at)
	{
		Transform bullet = PoolManager.Pools["PlayerPoop"].Spawn(GameScene.Gull.GetComponent<Shooting>().bullet.transform);
		bullet.GetComponent<PlayerBullet>().Init(0);
		bullet.position = at;
		return bullet.GetComponent<PlayerBullet>();
	}

	/// <summary>A pedestrian as the street modules hold them, woken as the scene wakes.</summary>
	public static NPCBehaviour Pedestrian(string type, Vector3 at)
	{
		Engine.BeginLoad();
		var npc = new GameObject(type) { tag = "NPC" };
		npc.transform.position = at;
		npc.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
		npc.AddComponent<AudioSource>();
		var mesh = new GameObject("Mesh");
		mesh.transform.SetParent(npc.transform, false);
		mesh.AddComponent<Animation>();
		NPCBehaviour behaviour = npc.AddComponent<NPCBehaviour>();
		behaviour.type = type;
		behaviour.speed = 1;
		AudioClip[] clip = { new AudioClip(type + "Voice", 1) };
		behaviour.harrisonShot = behaviour.francisShot = behaviour.timmyShot = clip;
		behaviour.harrisonHit = behaviour.francisHit = behaviour.timmyHit = clip;
		Engine.EndLoad();
		return behaviour;
	}

	/// <summary>Vectors equal to a thousandth.</summary>
	public static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
	}

	/// <summary>A pickup dropped at a point: right over it, on its way up to 3 above it.</summary>
	public static void Rising(Vector3 from, Vector3 at)
	{
		Assert.Equal(new Vector2(from.x, from.z), new Vector2(at.x, at.z));
		Assert.InRange(at.y, from.y + 0.01f, from.y + 3);
	}

	/// <summary>How many of the objects are active.</summary>
	public static int Active(IEnumerable<GameObject> objects) { return objects.Count(g => g.activeSelf); }
}

/// <summary>Level streaming (ModuleSpawner, SpawnModule, ChildSpawn) and the scenery around it.</summary>
public class LevelTests : EngineTest
{
	/// <summary>A blank module prefab, to tell the spawner's lists apart.</summary>
	static GameObject Module(string name)
	{
		var g = new GameObject(name);
		g.AddComponent<SpawnModule>();
		return Engine.Prefab(g);
	}

	static Transform Level { get { return GameObject.Find("Level").transform; } }

	[Fact]
	public void ModulesStreamAheadAndComeBackWhole()
	{
		GameScene.Build();
		GameScene.Gull.gullSpeed = 0;
		// A coin hidden in the modules as they are made.
		foreach (GameObject m in Object.FindObjectOfType<ModuleSpawner>().easyModules) m.transform.Find("Coins").GetChild(1).gameObject.SetActive(false);
		Engine.Step(1f / 60);
		Assert.Equal(new[] { 40f, 110f }, Level.Cast<Transform>().Select(t => t.position.z));
		// The camera starts at z -8 and a module spawns once it has moved the last length (70).
		Play.Fly(77);
		Assert.Equal(2, Level.childCount);
		Play.Fly(1);
		Transform third = Level.GetChild(2);
		Assert.Equal(180, third.position.z);
		Assert.Contains(third.name, new[] { "Town_A(Clone)", "Town_B(Clone)" });

		// Picked-up coins and moved cars come back when the module returns to its pool.
		Transform coin = third.Find("Coins").GetChild(0), hidden = third.Find("Coins").GetChild(1), car = third.Find("Vehicles/Car");
		Vector3 hiddenAt = hidden.localPosition;
		coin.gameObject.SetActive(false);
		car.parent = null;
		car.position = Vector3.zero;
		Object.FindObjectOfType<ModuleSpawner>().Reset();
		Assert.False(third.gameObject.activeSelf);
		Assert.Equal(PoolManager.Pools["Modules"].transform, third.parent);
		Assert.True(coin.gameObject.activeSelf);
		Assert.Equal(third.Find("Coins"), hidden.parent);
		Assert.Equal(hiddenAt, hidden.localPosition);
		Assert.False(hidden.gameObject.activeSelf);
		Assert.Equal(third.Find("Vehicles"), car.parent);
		Assert.Equal(new Vector3(5, 0, 10), car.localPosition);
	}

	[Fact]
	public void ModuleChoiceFollowsPlayTimeAndPressure()
	{
		GameScene.Build();
		ModuleSpawner spawner = Object.FindObjectOfType<ModuleSpawner>();
		spawner.easyModules = new[] { Module("Easy") };
		spawner.mediumModules = new[] { Module("Medium") };
		spawner.hardModules = new[] { Module("Hard") };
		spawner.mediumLength = 50;
		var length = new Dictionary<string, float> { { "Easy(Clone)", 70 }, { "Medium(Clone)", 50 }, { "Hard(Clone)", 120 } };
		var change = new Dictionary<string, float> { { "Easy(Clone)", -0.5f }, { "Medium(Clone)", 0.1f }, { "Hard(Clone)", 0.25f } };
		GameScene.Gull.gullSpeed = 0;
		// No shopping or sewer run starts while the gull boosts.
		GameScene.Gull.KickupSpeed(0, 1000);
		Engine.Step(1f / 60);
		float pressure = 0;
		int forced = 0;
		foreach (float time in new[] { 10f, 30f, 50f })
		{
			GameScene.Controller.playTime = time;
			string[] expected = time < 20 ? new[] { "Easy(Clone)" } : time < 40 ? new[] { "Easy(Clone)", "Medium(Clone)" } : new[] { "Easy(Clone)", "Hard(Clone)", "Medium(Clone)" };
			var names = new List<string>();
			// Twelve at least, until each expected kind has come (and, late, full pressure twice).
			for (int i = 0; i < 1000 && (i < 12 || names.Distinct().Count() < expected.Length || time > 40 && forced < 2); i++)
			{
				Play.Fly(200);
				Transform last = Level.GetChild(Level.childCount - 1), before = Level.GetChild(Level.childCount - 2);
				Assert.Equal(length[before.name] / 2 + length[last.name] / 2, last.position.z - before.position.z, 3);
				// Full pressure forces an easy module, which takes half of it off.
				if (pressure >= 1) { Assert.Equal("Easy(Clone)", last.name); forced++; }
				pressure = Mathf.Clamp(pressure + change[last.name], 0, 1);
				names.Add(last.name);
			}
			Assert.Equal(expected, names.Distinct().OrderBy(n => n));
		}
		Assert.True(forced > 1);
	}

	[Fact]
	public void ShoppingAndSewerRunsKeepTheirOrder()
	{
		GameScene.Build();
		ModuleSpawner spawner = Object.FindObjectOfType<ModuleSpawner>();
		spawner.shoppingCenterStart = new[] { Module("MallStart") };
		spawner.shoppingCenterModules = new[] { Module("Mall") };
		spawner.shoppingCenterEnd = new[] { Module("MallEnd") };
		spawner.sewerStart = new[] { Module("SewerStart") };
		spawner.shortSewerModules = new[] { Module("Short") };
		spawner.mediumSewerModules = new[] { Module("Long") };
		spawner.sewerEnd = new[] { Module("SewerEnd") };
		spawner.easyModules = spawner.mediumModules = spawner.hardModules = new[] { Module("Town") };
		GameScene.Gull.gullSpeed = 0;
		GameScene.Controller.playTime = 41;
		Engine.Step(1f / 60);
		// On until both runs have come and five town modules follow the last.
		System.Func<string, bool> came = name => Level.Cast<Transform>().Any(t => t.name == name + "(Clone)");
		for (int i = 0; i < 1000 && (!came("MallEnd") || !came("SewerEnd") || Enumerable.Range(1, 5).Any(j => !Level.GetChild(Level.childCount - j).name.StartsWith("Town"))); i++)
			Play.Fly(200);
		var modules = Level.Cast<Transform>().ToList();
		var names = modules.Select(t => t.name.Substring(0, t.name.Length - 7)).ToList();
		// One token a module: T town, S street end (s when turned round), then the runs' modules.
		string runs = string.Concat(modules.Select((t, i) => names[i].StartsWith("Town") ? "T" : names[i] == "StreetEnd" ? (t.eulerAngles.y > 90 ? "s" : "S") : names[i] + " "));
		Assert.Matches(@"^T{5,}((SMallStart Mall Mall MallEnd |SSewerStart Short ((Short|Long) ){6}SewerEnd )sT{5,})*$", runs);
		Assert.Contains("Mall ", runs);
		Assert.Contains("Sewer", runs);
		// Each sits half its length and half the last one's past the last one.
		var length = new Dictionary<string, float> { { "StreetEnd", 70 }, { "MallStart", 25.5f }, { "Mall", 93.25f }, { "MallEnd", 25.5f },
			{ "SewerStart", 36 }, { "Short", 36 }, { "Long", 53 }, { "SewerEnd", 36 } };
		for (int i = 1; i < modules.Count; i++)
			if (length.ContainsKey(names[i - 1]) && length.ContainsKey(names[i]))
				Assert.Equal(length[names[i - 1]] / 2 + length[names[i]] / 2, modules[i].position.z - modules[i - 1].position.z, 3);
	}

	[Fact]
	public void TutorialLeadsAndResetReusesThePool()
	{
		GameScene.Build();
		ModuleSpawner spawner = Object.FindObjectOfType<ModuleSpawner>();
		spawner.doTutorial = true;
		spawner.tutorialModule = new[] { Module("Tutorial") };
		spawner.tutorialModuleLength = 50;
		spawner.easyModules = new[] { spawner.easyModules[0] };
		Engine.Step(1f / 60);
		var first = Level.Cast<Transform>().ToList();
		Assert.Equal(new[] { "Tutorial(Clone) 30", "Town_A(Clone) 90", "Town_A(Clone) 160" }, first.Select(t => t.name + " " + t.position.z));
		spawner.Reset();
		Assert.Equal(first, Level.Cast<Transform>());
		Assert.Equal(new[] { 30f, 90f, 160f }, first.Select(t => t.position.z));
	}

	[Fact]
	public void SceneryFillsEachSideFromItsPool()
	{
		GameScene.Build();
		GameScene.Gull.gullSpeed = 0;
		SpawnScenery scenery = Object.FindObjectOfType<SpawnScenery>();
		var pool = GameObject.Find("Scenery").transform.Cast<Transform>().ToList();
		// The type twice on each side: a roll places one building, for the first entry it falls in.
		foreach (SpawnScenery.SceneryLayer layer in scenery.layers) layer.sceneries = new[] { 0, 0 };
		Engine.Step(1f / 60);
		Assert.Equal(2, Play.Active(pool.Select(t => t.gameObject)));
		Engine.Run(0.5f);
		// One 20-long building a frame on each side until the side's end passes the camera (-8) + 200.
		var placed = pool.Where(t => t.gameObject.activeSelf).ToList();
		Assert.Equal(20, placed.Count);
		Assert.Equal(Enumerable.Range(0, 10).Select(i => 10f + 20 * i), placed.Where(t => t.position.x == -12).Select(t => t.position.z));
		Assert.Equal(placed.Where(t => t.position.x == -12).Select(t => t.position.z), placed.Where(t => t.position.x == 12).Select(t => t.position.z));
		// The right side is turned to face the road.
		Assert.All(placed, t => Assert.Equal(t.position.x > 0 ? 180 : 0, t.eulerAngles.y, 2));

		// With every building out the sides stop; those left behind the camera are used again ahead.
		scenery.spawnDistance = 400;
		Engine.Run(0.2f);
		Assert.Equal(24, Play.Active(pool.Select(t => t.gameObject)));
		Assert.Equal(240, scenery.layers[0].LastPlaced);
		Play.Fly(70);
		Engine.Run(0.05f);
		Assert.Equal(24, Play.Active(pool.Select(t => t.gameObject)));
		Assert.Equal(new[] { 280f, 280f }, scenery.layers.Select(l => l.LastPlaced));

		// A roll above the summed densities places nothing.
		scenery.scenery[0].density = 0;
		Play.Fly(40);
		Engine.Run(0.1f);
		Assert.Equal(20, Play.Active(pool.Select(t => t.gameObject)));
		Assert.Equal(new[] { 280f, 280f }, scenery.layers.Select(l => l.LastPlaced));
		// Nor does a type placed less than its frequency limit before the far edge.
		scenery.scenery[0].density = 1;
		scenery.scenery[0].frequencyLimit = 1000;
		Engine.Step(1f / 60);
		Assert.Equal(new[] { 280f, 280f }, scenery.layers.Select(l => l.LastPlaced));
		scenery.scenery[0].frequencyLimit = 0;
		Engine.Step(1f / 60);
		Assert.Equal(new[] { 300f, 300f }, scenery.layers.Select(l => l.LastPlaced));
	}

	[Fact]
	public void SceneryKeepsUpWithTheFlight()
	{
		GameScene.Build();
		GameScene.Gull.gullSpeed = 0;
		for (int i = 0; i < 10; i++) Play.Fly(25);
		Engine.Run(0.3f);
		float camera = Camera.main.transform.position.z;
		// The floor (200 long at z 100) jumped twice its length once the camera passed its middle.
		Assert.Equal(500, GameObject.Find("Floor_2").transform.position.z);
		Assert.DoesNotContain(GameObject.Find("Scenery").transform.Cast<Transform>(), t => t.gameObject.activeSelf && t.position.z < camera - 30);
		Assert.All(Object.FindObjectOfType<SpawnScenery>().layers, l => Assert.True(l.LastPlaced >= camera + 200));
	}

	[Fact]
	public void PartsGoOnlyOncePastTheirDistance()
	{
		GameScene.Build();
		GameScene.Gull.gullSpeed = 0;
		Transform floor = GameObject.Find("Floor_2").transform;
		var building = (GameObject)Object.Instantiate(Object.FindObjectOfType<SpawnScenery>().scenery[0].obstacle);
		var bomb = (GameObject)Object.Instantiate(Object.FindObjectOfType<SpawnPigeons>().groupTypes[0].GetComponentsInChildren<Pigeon>(true)[0].pooObject);
		// Up to 30 behind the camera (at z -8 + 37.9) they stay.
		Play.Fly(37.9f);
		Assert.True(building.activeSelf);
		Assert.True(bomb);
		Play.Fly(0.2f);
		Assert.False(building.activeSelf);
		Assert.False(bomb);
		// The floor moves once the camera is half its length past its middle.
		Play.Fly(169.8f);
		Assert.Equal(100, floor.position.z);
		Play.Fly(0.1f);
		Assert.Equal(500, floor.position.z);
	}

	[Fact]
	public void SideTriggersTakeOutBirdsAndVehicles()
	{
		GameScene.Build();
		GameScene.Gull.gullSpeed = 0;
		GameObject side = Play.Box("Both_Side_Triggers", new Vector3(6, 1.5f, 0), new Vector3(2, 4, 40), true);
		side.transform.SetParent(GameScene.Gull.transform, true);
		side.AddComponent<RemoveActors>();
		GameObject[] removed = { Play.Box("Car", new Vector3(6, 1, 0), Vector3.one), Play.Box("Van(Clone)", new Vector3(6, 1, 3), Vector3.one),
			Play.Box("Truck", new Vector3(6, 1, 6), Vector3.one), Play.Box("Crow", new Vector3(6, 1, 9), Vector3.one, true, "EnemyBird") };
		GameObject[] kept = { Play.Box("Bench", new Vector3(6, 1, 12), Vector3.one, false, "Obstacle"), Play.Box("Hobo", new Vector3(6, 1, 15), Vector3.one, false, "NPC") };
		Engine.Step(1f / 60);
		Assert.Equal(0, Play.Active(removed));
		Assert.Equal(2, Play.Active(kept));
	}
}
