using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>
/// Pickups by type, rising and bobbing, homing and shrinking away, the ring's points, boost
/// and chime, and the popped balloon's coins.
/// </summary>
public class PickupTests : EngineTest
{
	const float frame = 1f / 60;

	static GullBehaviour Gull { get { return GameScene.Gull; } }
	static GameController Controller { get { return GameScene.Controller; } }
	static Scores Keeper { get { return GameScene.ScoreKeeper; } }

	/// <summary>The game scene after its first frame (of the flight when started), the gull moved
	/// off the street unless asked, with the burger daily challenge.</summary>
	static void Scene(bool offStreet = true, bool start = false)
	{
		Engine.BeginLoad();
		GameScene.Build();
		GameScene.Daily.challenges = new[] { "Collect 15 burgers (in total)" };
		Engine.EndLoad();
		if (start) Controller.SendMessage("StartGame");
		Engine.Step(frame);
		if (offStreet) Gull.transform.position = new Vector3(300, 1.5f, 0);
	}

	static string[] Played() { return AudioController.instance.audio.played.Select(c => c.name).ToArray(); }

	/// <summary>A pickup (a Coin for coins) with a trigger box, as the scene makes them.</summary>
	static GameObject Item(string name, Pickup.Pickups type, Vector3 at, bool coin = false)
	{
		var g = new GameObject(name);
		g.transform.position = at;
		g.AddComponent<BoxCollider>().isTrigger = true;
		Pickup p = coin ? g.AddComponent<Coin>() : g.AddComponent<Pickup>();
		p.type = type;
		return g;
	}

	static GameObject Ring(Vector3 at)
	{
		var g = new GameObject("Ring");
		g.transform.position = at;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 0.5f);
		g.AddComponent<Animation>();
		g.AddComponent<Ring>();
		Engine.Step(frame);
		return g;
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, "expected " + expected + ", got " + actual); }

	[Fact]
	public void FlightTakesCoinsAndRing()
	{
		Scene(offStreet: false, start: true);
		GameObject ring = Ring(new Vector3(0, 1.5f, 24));
		int before = Keeper.CurrentScore;
		for (int i = 0; i < 300 && ring.transform.parent != Gull.transform; i++)
		{
			before = Keeper.CurrentScore;
			Engine.Step(frame);
		}

		// The street's coins at z 10 to 22 on the way, then the ring: 200, a boost and a chime.
		Assert.Equal(4, Controller.CurrentCoins);
		Assert.Equal(4, Played().Count(n => n == "CoinPickup"));
		Assert.Equal(0.2f, GameScene.Pause.pauseProgressTwo.fillAmount, 3);
		Assert.Equal(before + 200, Keeper.CurrentScore);
		Assert.Equal(15, Gull.gullSpeed);
		Assert.Contains("RingChimeSound", Played());
	}

	[Theory]
	[InlineData(Pickup.Pickups.Burger, "BurgerPickup", 2, 10f, 0)]
	[InlineData(Pickup.Pickups.Lolly, "LollyPickup", 2, 10f, 0)]
	[InlineData(Pickup.Pickups.Tuna, "TunaPickup", 2, 10f, 0)]
	[InlineData(Pickup.Pickups.Balloon, "BalloonPickup", 1, 7.5f, 0)]
	[InlineData(Pickup.Pickups.Health, "HealthPickup", 1, 10f, 0)]
	[InlineData(Pickup.Pickups.Trash, "CoinPickup", 1, 10f, 1)]
	public void PickupActsByType(Pickup.Pickups type, string sound, int multiplier, float speed, int coins)
	{
		Scene();
		GameObject item = Item(type.ToString(), type, new Vector3(0, 0, 50));
		item.SendMessage("OnTriggerEnter", Gull.collider);
		Assert.Equal(multiplier, Keeper.Multiplier);
		Assert.Equal(speed, Gull.gullSpeed);
		Assert.Equal(coins, Controller.CurrentCoins);
		Assert.Equal(new[] { sound }, Played());
		// Only the burger counts for the burger challenge.
		Assert.Equal(type == Pickup.Pickups.Burger ? 1 : 0, PlayerPrefs.GetInt("DailyChallengeValue"));
		// Its points come after the multiplier has risen; it cannot be taken twice.
		Assert.Equal(5 * multiplier, Keeper.CurrentScore);
		Assert.False(item.collider.enabled);
	}

	[Fact]
	public void PickupsBobOrHomeInAndShrinkAway()
	{
		Scene();
		// Started at y 2 with length 3 it rises to 5, then bobs 0.3 either way over its 2.4 s swing.
		Transform burger = Item("burger", Pickup.Pickups.Burger, Vector3.zero).transform;
		burger.GetComponent<Pickup>().Init(new Vector3(-300, 2, 40), 3);
		Near(new Vector3(-300, 2, 40), burger.position);
		Engine.Run(1);
		var ys = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 150; i++, Engine.Step(frame)) ys.Add(burger.position.y);
		Assert.InRange(ys.Min(), 4.69f, 4.72f);
		Assert.InRange(ys.Max(), 5.28f, 5.31f);
		Assert.Equal(new Vector2(-300, 40), new Vector2(burger.position.x, burger.position.z));

		Vector3 start = Gull.transform.position + new Vector3(6, 0, 6);
		GameObject coin = Item("coin", Pickup.Pickups.Trash, start, true);
		coin.GetComponent<Coin>().homing = true;

		// Half a second's wait, then it flies into the gull, is taken and shrinks away.
		Engine.Run(0.45f);
		Near(start, coin.transform.position);
		Engine.Run(0.3f);
		Assert.Equal(1, Controller.CurrentCoins);
		Assert.True(coin.activeSelf);
		Engine.Run(0.6f);
		Assert.False(coin.activeSelf);

		// In a boost a pickup taken goes at once within 10 units, back to its pool.
		GameObject tuna = PoolManager.Pools["Pickups"].Spawn("Tuna").gameObject;
		tuna.transform.position = Gull.transform.position + new Vector3(0, 0, 8);
		tuna.SendMessage("OnTriggerEnter", Gull.collider);
		Engine.Step(frame);
		Assert.True(tuna.activeSelf);
		Gull.KickupSpeed(0.5f, 2);
		Engine.Step(frame);
		Assert.False(tuna.activeSelf);
	}

	[Fact]
	public void RingScores200BoostsAndChimes()
	{
		Scene(start: true);
		Keeper.Multiplier = 2;
		GameObject ring = Ring(Gull.transform.position + new Vector3(0, 0, 20));
		ring.GetComponent<Ring>().pointsWorth = 50;

		// Only the gull goes through.
		int score = Keeper.CurrentScore;
		ring.SendMessage("OnTriggerEnter", new GameObject("Bench").AddComponent<BoxCollider>());
		Assert.Equal(score, Keeper.CurrentScore);

		// A fixed 200 times the multiplier, a boost of half the speed for 2 s, the chime.
		ring.SendMessage("OnTriggerEnter", Gull.collider);
		Assert.Equal(score + 400, Keeper.CurrentScore);
		Assert.Equal(15, Gull.gullSpeed);
		Assert.True(Controller.isInBoost);
		Assert.Equal(Gull.transform, ring.transform.parent);
		Assert.Equal(new[] { "RingShrink" }, ring.animation.started);
		Assert.Contains("RingChimeSound", Played());
		Engine.Run(0.8f);
		Assert.Equal("Hasty Bird!", Keeper.ScoreAdd_1.text);

		// A second ring in the boost does not stack; it restarts the 2 s.
		Ring(Gull.transform.position + new Vector3(10, 0, 0)).SendMessage("OnTriggerEnter", Gull.collider);
		Assert.Equal(15, Gull.gullSpeed);
		Engine.Run(1.9f);
		Assert.Equal(15, Gull.gullSpeed);
		Engine.Run(0.2f);
		Assert.Equal(10, Gull.gullSpeed);
		Assert.False(Controller.isInBoost);

		// Shrunk to 0.6 it is hidden.
		ring.transform.localScale = Vector3.one * 0.6f;
		Engine.Step(frame);
		Assert.False(ring.activeSelf);
	}

	[Fact]
	public void PoppedBalloonHidesCountsAndDropsFiveCoins()
	{
		Scene(start: true);
		GameScene.GameMissions.missionThreeDefinition = new Missions.MissionDefinition { missionType = Missions.MissionType.ShootBalloon, missionAmount = 1 };
		var coin = new GameObject("coin");
		coin.AddComponent<BoxCollider>().isTrigger = true;
		coin.AddComponent<Coin>().type = Pickup.Pickups.Trash;
		Engine.Prefab(coin);

		var balloon = new GameObject("Balloon") { tag = "Samps" };
		balloon.transform.position = Gull.transform.position + new Vector3(3, 0, 8);
		balloon.AddComponent<BoxCollider>().isTrigger = true;
		var mesh = new GameObject("Mesh").AddComponent<MeshRenderer>();
		mesh.transform.SetParent(balloon.transform, false);
		var explosion = new GameObject("Explosion").AddComponent<ParticleSystem>();
		explosion.transform.SetParent(balloon.transform, false);
		explosion.gameObject.SetActive(false);
		SampsBaloon samps = balloon.AddComponent<SampsBaloon>();
		samps.coinReward = coin;
		Engine.Step(frame);

		// A shot through it.
		GameObject bullet = PoolManager.Pools["PlayerPoop"].Spawn(Gull.GetComponent<Shooting>().bullet.transform, balloon.transform.position, Quaternion.identity).gameObject;
		Engine.Step(frame);
		Assert.False(mesh.enabled);
		Assert.False(balloon.collider.enabled);
		Assert.True(explosion.gameObject.activeSelf && explosion.isPlaying);
		Assert.Equal(0, samps.currentSpeed);
		Assert.Contains("BalloonPopSounds", Played());
		Assert.Equal("Complete", PlayerPrefs.GetString("CurrentMissionThree"));
		Assert.False(bullet.activeSelf);

		// Five homing coins, a tenth of a second apart, that the gull takes in a row.
		Engine.Run(0.5f);
		Assert.Equal(5, balloon.GetComponentsInChildren<Coin>().Count(c => c.name == "coin(Clone)" && c.homing));
		Engine.Run(1);
		Assert.Equal(5, Controller.CurrentCoins);
		Assert.Equal("5 coin streak!", GameScene.Hud.streakNotes[0].text);
	}

	[Fact]
	public void BalloonSwingsBackAtTheEdgeWithoutSnapping()
	{
		Scene();
		var balloon = new GameObject("Balloon") { tag = "Samps" };
		balloon.transform.position = new Vector3(5, 1.5f, 30);
		balloon.transform.eulerAngles = new Vector3(0, 30, 0);
		balloon.AddComponent<SampsBaloon>();
		// Past the edge its heading is mirrored, then turned toward a step at a time.
		Engine.Step(frame);
		Engine.Step(frame);
		Assert.InRange(balloon.transform.eulerAngles.y, 1, 29);
	}
}
