using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>The gull's shooting (Shooting, through GullBehaviour each frame) and its bullets (PlayerBullet).</summary>
public class ShootingTests : EngineTest
{
	static Shooting Gun { get { return GameScene.Gull.GetComponent<Shooting>(); } }
	static Transform Pool { get { return PoolManager.Pools["PlayerPoop"].transform; } }

	/// <summary>Holds the shoot key for the time given, then lets go for a frame.</summary>
	static void Charge(float seconds)
	{
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Run(seconds);
		Input.SetKey(KeyCode.LeftShift, false);
		Engine.Step(1f / 60);
	}

	/// <summary>The scene with the gull held still.</summary>
	static void Still()
	{
		GameScene.Build();
		GameScene.Gull.gullSpeed = 0;
	}

	[Fact]
	public void ChargeLocksOnAndReleaseFiresFromThePool()
	{
		Still();
		NPCBehaviour kid = Play.Pedestrian("Kid", new Vector3(0, 0, 20));
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Run(0.3f);
		Assert.Equal(new[] { kid.gameObject }, Gun.LockOn);
		Input.SetKey(KeyCode.LeftShift, false);
		Engine.Step(1f / 60);
		Assert.Empty(Gun.LockOn);
		Transform bullet = Pool.GetChild(0);
		Assert.True(bullet.gameObject.activeSelf);
		Assert.Equal(5 + 1f / 60, Gun.Ammo, 4);
		// It flies at the kid at 30 a second and the ammo comes back at 1 a second.
		Engine.Run(0.5f);
		Vector3 aim = (kid.transform.position - GameScene.Gull.transform.position).normalized;
		Play.Near(aim, bullet.forward);
		Play.Near(new Vector3(0, 1.5f, 1.5f) + aim * 15, bullet.position);
		Assert.Equal(5.5f + 1f / 60, Gun.Ammo, 3);
		Engine.Run(0.5f);
		Assert.True(kid.hit);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Equal(Pool, bullet.parent);
		Assert.Equal(6, Gun.Ammo);
	}

	[Fact]
	public void LocksTakeTheClosestAheadUpToTheLimitAndTheAmmo()
	{
		Still();
		GameObject[] ahead = new[] { 30, 12, 45, 20 }.Select(z => Play.Pedestrian("Kid", new Vector3(0, 0, z)).gameObject).ToArray();
		// Too close, too far, off the crosshair, gone.
		GameObject[] missed = new[] { new Vector3(0, 0, 4), new Vector3(0, 0, 55), new Vector3(10, 0, 20), new Vector3(0, 0, 25) }
			.Select(at => Play.Pedestrian("Hobo", at).gameObject).ToArray();
		missed[3].SetActive(false);
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Run(0.15f);
		Assert.Empty(Gun.LockOn);
		// Past the charge delay, one more a frame, nearest first, three at most.
		Engine.Run(0.2f);
		Assert.Equal(new[] { ahead[1], ahead[3], ahead[0] }, Gun.LockOn);
		Input.SetKey(KeyCode.LeftShift, false);
		Engine.Step(1f / 60);
		Assert.Equal(3, Play.Active(Pool.Cast<Transform>().Select(t => t.gameObject)));
		Assert.Equal(3 + 1f / 60, Gun.Ammo, 4);
		// With two shots of ammo left a volley of three stops at two.
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Run(0.35f);
		int flying = Play.Active(Pool.Cast<Transform>().Select(t => t.gameObject));
		Gun.Ammo = 2;
		Input.SetKey(KeyCode.LeftShift, false);
		Engine.Step(1f / 60);
		Assert.Equal(flying + 2, Play.Active(Pool.Cast<Transform>().Select(t => t.gameObject)));
		Assert.Equal(1f / 60, Gun.Ammo, 4);
	}

	[Fact]
	public void EachReleaseSpendsAShotOnlyWithAmmoAndPastTheDelay()
	{
		Still();
		// With nothing locked a release fires one shot straight ahead.
		Charge(1f / 60);
		Assert.Equal(1, Pool.childCount);
		Assert.Equal(5 + 1f / 60, Gun.Ammo, 4);
		// Again within shotDelay (0.15 s): nothing.
		Charge(1f / 60);
		Assert.Equal(1, Pool.childCount);
		// Under one shot of ammo: nothing.
		Gun.Ammo = 0.5f;
		Engine.Run(0.2f);
		Charge(1f / 60);
		Assert.Equal(1, Pool.childCount);
		Assert.Equal(0.7f + 2f / 60, Gun.Ammo, 3);
		Engine.Run(0.3f);
		Charge(1f / 60);
		Assert.Equal(2, Pool.childCount);
	}

	[Fact]
	public void BulletsFlyOrHomeThenGoBackToThePool()
	{
		Still();
		PlayerBullet straight = Play.Shoot(new Vector3(0, 20, 0)), homing = Play.Shoot(new Vector3(10, 20, 0));
		homing.target = Play.Box("Target", new Vector3(13, 24, 0), Vector3.one);
		var screech = (GameObject)Object.Instantiate(Resources.Load("Screech"));
		screech.GetComponent<PlayerBullet>().Init(0);
		screech.transform.position = new Vector3(-10, 20, 0);
		Engine.Step(1f / 60);
		Assert.Equal(new Vector3(0, 0, 30), straight.rigidbody.velocity);
		// Homing goes at half again the speed, at half speed once within 1.
		Play.Near(new Vector3(27, 36, 0), homing.rigidbody.velocity);
		homing.transform.position = new Vector3(13, 23.5f, 0);
		Engine.Step(1f / 60);
		Play.Near(new Vector3(0, 15, 0), homing.rigidbody.velocity);
		// Through-the-ground shots move themselves.
		Assert.Equal(Vector3.zero, screech.rigidbody.velocity);
		Assert.Equal(1, screech.transform.position.z, 3);
		// After 3 s bullets go back to the pool, to be spawned again; the screech is only switched off.
		for (int i = 0; i < 6; i++) Engine.Step(0.5f);
		Assert.Equal(0, Play.Active(new[] { straight.gameObject, homing.gameObject, screech }));
		Assert.True(new[] { straight, homing }.All(b => b.transform.parent == Pool));
		Assert.Null(screech.transform.parent);
		Assert.Equal(straight, Play.Shoot(Vector3.zero));
	}

	[Theory]
	[InlineData("Car", "Vehicle", 1.5f)]
	[InlineData("Wall", "Untagged", 0.5f)]
	[InlineData("PooBomb", "EnemyBullet", 0)]
	public void HitsSplatAndExplode(string name, string tag, float splatBack)
	{
		Still();
		PlayerBullet prefab = Gun.bullet.GetComponent<PlayerBullet>();
		prefab.splat = Engine.Prefab(new GameObject("PooSplat"));
		prefab.explode = true;
		var boom = new GameObject("Boom");
		prefab.explosionEffect = boom.AddComponent<ParticleSystem>();
		Engine.Prefab(boom);
		GameObject hit = Play.Box(name, new Vector3(0, 1.5f, 10), Vector3.one * 2, false, tag);
		// Shots pass through the gull and each other.
		PlayerBullet bullet = Play.Shoot(new Vector3(0, 1.5f, -3)), other = Play.Shoot(new Vector3(0, 1.5f, -3));
		try
		{
			Engine.Run(0.4f);
			Assert.False(bullet.gameObject.activeSelf);
			Assert.Equal(Pool, bullet.transform.parent);
			Transform splat = bullet.splat.transform;
			Assert.Equal(splatBack > 0, splat.gameObject.activeSelf);
			if (splatBack > 0)
			{
				Assert.Equal(hit.transform, splat.parent);
				// Pulled back from where the shot meets the box's near face (its half size, 1).
				Assert.Equal(hit.transform.position.z - 1 - splatBack, splat.position.z, 3);
			}
			Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "Boom(Clone)"));
			Assert.Equal("BoomSound", AudioController.instance.audio.played.Last().name);
		}
		finally
		{
			// A bullet destroyed with the scene would explode into the torn-down scene.
			bullet.explode = other.explode = false;
		}
	}
}
