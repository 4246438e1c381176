using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>
/// The power-up spawned and picked up, its time by level, rapid fire's locks and homing shots,
/// the screech and the supply drop.
/// </summary>
public class PowerupTests : EngineTest
{
	const float frame = 1f / 60;

	static GullBehaviour Gull { get { return GameScene.Gull; } }
	static GameController Controller { get { return GameScene.Controller; } }

	/// <summary>The game scene after its first frame, with the power-up levels saved and the
	/// power-up daily challenge.</summary>
	static void Scene(int rapidLevel = 0, int screechLevel = 0)
	{
		PlayerPrefs.SetInt("PowerupLevel_1", rapidLevel);
		PlayerPrefs.SetInt("PowerupLevel_2", screechLevel);
		Engine.BeginLoad();
		GameScene.Build();
		GameScene.Daily.challenges = new[] { "Use 5 powerups (in total)" };
		Engine.EndLoad();
		Engine.Step(frame);
	}

	static string[] Played() { return AudioController.instance.audio.played.Select(c => c.name).ToArray(); }

	/// <summary>A power-up of the type from the "Pickups" pool, off the gull's line, started.</summary>
	static GameObject Powerup(Powerup.PowerupType type)
	{
		GameObject prefab = Object.FindObjectOfType<PowerupSpawner>().powerups.First(p => p.GetComponent<Powerup>().powerupType == type);
		GameObject p = PoolManager.Pools["Pickups"].Spawn(prefab.transform, new Vector3(50, 0, 0), Quaternion.identity).gameObject;
		Engine.Step(frame);
		return p;
	}

	/// <summary>A target off the street, at x 300 where the gull is put.</summary>
	static GameObject Target(string name, string tag, float z, bool facingBack = false)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(300, 0, z);
		if (tag == "NPC")
		{
			g.AddComponent<CapsuleCollider>();
			g.AddComponent<NPCBehaviour>().inTutorial = true;
		}
		g.transform.rotation = Quaternion.Euler(0, facingBack ? 180 : 0, 0);
		return g;
	}

	static Collider Other() { return new GameObject("Bench").AddComponent<BoxCollider>(); }

	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, "expected " + expected + ", got " + actual); }

	[Fact]
	public void PickedUpPowerupFiresHomingShots()
	{
		Scene(rapidLevel: 2);
		PowerupSpawner spawner = Object.FindObjectOfType<PowerupSpawner>();
		GameObject powerup = spawner.transform.GetChild(0).gameObject;
		Assert.Equal(global::Powerup.PowerupType.RapidFire, powerup.GetComponent<Powerup>().powerupType);
		// Spawned at the spawner, it rises half a unit above it.
		Assert.Equal(new Vector2(0, 150), new Vector2(powerup.transform.position.x, powerup.transform.position.z));
		Assert.InRange(powerup.transform.position.y, 1.51f, 2);

		// The gull flies into it.
		Gull.transform.position = new Vector3(0, 1.5f, 148);
		Engine.Run(0.1f);
		Assert.False(powerup.activeSelf);
		Assert.Equal(1, Gull.ActivePowerup);
		Assert.True(Gull.GetComponent<RapidFire>().Enabled);
		Assert.Equal(139.9f, Controller.PowerupTime, 3);
		Assert.Contains("ScreamPickup", Played());
		Assert.Equal(1, PlayerPrefs.GetInt("DailyChallengeValue"));

		// The people and the car ahead within 50 are locked; one shot each, homing, for 20.
		GameObject[] locked = Gull.GetComponent<RapidFire>().crosshairs.Where(c => c.transform.parent).Select(c => c.transform.parent.gameObject).Distinct().ToArray();
		Assert.Equal(new[] { "Car", "Kid" }, locked.Select(g => g.name).OrderBy(n => n));
		Input.SetKey(KeyCode.LeftControl, true);
		Engine.Step(frame);
		PlayerBullet[] shots = Object.FindObjectsOfType<PlayerBullet>().Where(b => b.gameObject.activeInHierarchy).ToArray();
		Assert.Equal(locked.OrderBy(g => g.name), shots.Select(b => b.target).OrderBy(g => g.name));
		Assert.Equal(119.9f, Controller.PowerupTime, 3);

		// The collected one lets the spawner make a new one.
		spawner.Init();
		Assert.Contains(spawner.transform.Cast<Transform>(), t => t.gameObject.activeSelf && t.GetComponent<Powerup>());
	}

	[Fact]
	public void PickupOnlyWhenTimeNearlyOutOrFresh()
	{
		Scene(rapidLevel: 2);
		Gull.ActivePowerup = (int)global::Powerup.PowerupType.RapidFire;

		// Half spent: refused, the power-up stays.
		Controller.PowerupTime = 50;
		GameObject p = Powerup(global::Powerup.PowerupType.Scream);
		p.SendMessage("OnTriggerEnter", Gull.collider);
		Assert.True(p.activeSelf);
		Assert.Equal(1, Gull.ActivePowerup);
		Assert.Equal(50, Controller.PowerupTime);
		Assert.Equal(0, PlayerPrefs.GetInt("DailyChallengeValue"));

		// Another object does not take it, even in the window.
		Controller.PowerupTime = 1;
		p.SendMessage("OnTriggerEnter", Other());
		Assert.True(p.activeSelf);

		// Nearly out (1 or less): taken.
		p.SendMessage("OnTriggerEnter", Gull.collider);
		Assert.False(p.activeSelf);
		Assert.Equal(2, Gull.ActivePowerup);

		// At level 2 a fresh 139.9 is at or above 99 + 40: taken again.
		Gull.ActivePowerup = (int)global::Powerup.PowerupType.RapidFire;
		Controller.PowerupTime = 139.9f;
		p = Powerup(global::Powerup.PowerupType.Scream);
		p.SendMessage("OnTriggerEnter", Gull.collider);
		Assert.False(p.activeSelf);
	}

	[Fact]
	public void PowerAndTimeFollowTheLevel()
	{
		Scene(rapidLevel: 0, screechLevel: 3);
		Powerup(global::Powerup.PowerupType.Scream).SendMessage("OnTriggerEnter", Gull.collider);
		Assert.Equal(159.9f, Controller.PowerupTime, 3);
		Assert.True(Gull.GetComponent<Shout>().Enabled);
		Assert.False(Gull.GetComponent<RapidFire>().Enabled);

		// 159.9 is at or above 99 + 60, so rapid fire can be taken at once: level 0 gives 99.9.
		Powerup(global::Powerup.PowerupType.RapidFire).SendMessage("OnTriggerEnter", Gull.collider);
		Assert.Equal(99.9f, Controller.PowerupTime, 3);
		Assert.True(Gull.GetComponent<RapidFire>().Enabled);
		Assert.False(Gull.GetComponent<Shout>().Enabled);
	}

	[Fact]
	public void RapidFireLocksCrosshairsOnTargetsAhead()
	{
		Scene();
		Gull.transform.position = new Vector3(300, 1.5f, 0);
		Controller.PowerupTime = 50;
		RapidFire rapid = Gull.GetComponent<RapidFire>();
		GameObject npc = Target("Teen", "NPC", 20), back = Target("Kid", "NPC", 25, true), bird = Target("Pigeon", "EnemyBird", 30);
		Target("Hobo", "NPC", 30).GetComponent<NPCBehaviour>().hit = true;
		Target("Teen", "NPC", -5);
		Target("Teen", "NPC", 55);
		Target("Pigeon", "EnemyBird", 0.5f);
		Target("Pigeon", "EnemyBird", 45);

		// People within 50 ahead and not hit, then birds within 40 and more than 1 ahead.
		Assert.Equal(new[] { npc, back, bird }, rapid.GetNearestEnemies());
		Assert.Equal(new[] { npc, back, bird }, rapid.crosshairs.Select(c => c.transform.parent.gameObject));
		Near(new Vector3(0, 0, -1), rapid.crosshairs[0].transform.localPosition);
		Near(new Vector3(0, 0, 1), rapid.crosshairs[1].transform.localPosition);
		Controller.isInside = true;
		Assert.Equal(new[] { npc, back }, rapid.GetNearestEnemies());

		// Crosshairs behind the gull come free where they are.
		Gull.transform.position = new Vector3(300, 1.5f, 70);
		rapid.GetNearestEnemies();
		Assert.All(rapid.crosshairs, c => Assert.True(c.transform.parent == null && c.transform.position.z > 15));

		// With the time spent every crosshair goes back to the origin and the power ends.
		Gull.ActivePowerup = 1;
		Controller.PowerupTime = 0;
		Engine.Step(frame);
		Assert.All(rapid.crosshairs, c => Assert.True(c.transform.parent == null && c.transform.position == Vector3.zero));
		Assert.False(rapid.Enabled);

		// Vehicles within 50, the crosshair 5 toward the gull on trucks, 2 on others (mirrored when
		// facing back); "Coll" objects are not targets.
		Controller.isInside = false;
		Gull.transform.position = new Vector3(300, 1.5f, 100);
		GameObject truck = Target("Truck", "Vehicle", 120), car = Target("Car", "Vehicle", 130, true);
		Target("CarColl", "Vehicle", 125);
		Assert.Equal(new[] { truck, car }, rapid.GetNearestEnemies());
		Near(new Vector3(0, 0, -5), rapid.crosshairs[0].transform.localPosition);
		Near(new Vector3(0, 0, 2), rapid.crosshairs[1].transform.localPosition);
	}

	[Fact]
	public void RapidFireShootsOnePerLockFor20()
	{
		Scene();
		Gull.transform.position = new Vector3(300, 1.5f, 0);
		GameObject a = Target("Pigeon", "EnemyBird", 30), b = Target("Crow", "EnemyBird", 35);
		Gull.ActivePowerup = 1;
		Controller.PowerupTime = 99.9f;
		Input.SetKey(KeyCode.LeftControl, true);
		Engine.Step(frame);
		PlayerBullet[] shots = Object.FindObjectsOfType<PlayerBullet>().Where(s => s.gameObject.activeInHierarchy).ToArray();
		Assert.Equal(new[] { a, b }, shots.Select(s => s.target));
		float z = Gull.transform.position.z;
		Assert.Equal(new[] { 1.5f, 3f }, shots.Select(s => Mathf.Round((s.transform.position.z - z) * 10) / 10));
		Assert.Equal(79.9f, Controller.PowerupTime, 3);

		// One shot in each 0.15 s while held.
		Engine.Run(0.2f);
		Assert.Equal(59.9f, Controller.PowerupTime, 3);

		// A touch outside the input region fires only with the key held, or beside a touch inside it.
		Touch outside = new Touch { position = new Vector2(-10, -10) }, inside = new Touch { position = new Vector2(10, 10) };
		Input.touches = new[] { outside };
		Engine.Run(0.2f);
		Assert.Equal(39.9f, Controller.PowerupTime, 3);
		Input.SetKey(KeyCode.LeftControl, false);
		Engine.Run(0.5f);
		Assert.Equal(39.9f, Controller.PowerupTime, 3);
		Input.touches = new[] { inside, outside };
		Engine.Step(frame);
		Assert.Equal(19.9f, Controller.PowerupTime, 3);
	}

	[Fact]
	public void ScreechCosts20Above100Else33()
	{
		Scene();
		Gull.ActivePowerup = 2;
		Controller.PowerupTime = 110;
		Input.SetKey(KeyCode.LeftControl, true);
		Engine.Step(frame);
		GameObject screech = GameObject.Find("Screech(Clone)"), fx = GameObject.Find("shout(Clone)");
		Near(Gull.transform.position + new Vector3(0, 0, 3), screech.transform.position);
		Assert.Equal(Gull.transform, fx.transform.parent);
		Assert.Equal(3.5f, fx.GetComponent<ParticleSystem>().startLifetime);
		Assert.Equal(5 + Gull.GullSpeed, fx.GetComponent<ParticleSystem>().startSpeed);
		Assert.Contains("ScreechSound", Played());
		Assert.Equal(90, Controller.PowerupTime, 3);

		// The next shot after 1.5 s, at 90 costs 33.
		Engine.Run(1.4f);
		Assert.Equal(90, Controller.PowerupTime, 3);
		Engine.Run(0.15f);
		Assert.Equal(57, Controller.PowerupTime, 3);

		// Under 1 the time is cleared, the screech ends and its last effect goes.
		System.Func<int> effects = () => Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "shout(Clone)");
		Assert.Equal(2, effects());
		Controller.PowerupTime = 0.5f;
		Engine.Step(frame);
		Assert.Equal(0, Controller.PowerupTime);
		Assert.False(Gull.GetComponent<Shout>().Enabled);
		Assert.Equal(1, effects());
	}

	[Fact]
	public void SupplyDropSetsCyclingAndShrinksAway()
	{
		Scene();
		var drop = new GameObject("SupplyDrop");
		drop.transform.position = Gull.transform.position + new Vector3(0, 0, 1.5f);
		drop.AddComponent<BoxCollider>().isTrigger = true;
		drop.AddComponent<SupplyDrop>();

		// Only the gull collects it.
		drop.SendMessage("OnTriggerEnter", Other());
		Assert.False(Controller.powerupsCycling);

		Engine.Step(frame);
		Assert.True(Controller.powerupsCycling);
		Assert.InRange(drop.transform.localScale.x, 0.01f, 0.9f);
		Engine.Run(0.3f);
		Assert.False(drop.activeSelf);
	}
}
