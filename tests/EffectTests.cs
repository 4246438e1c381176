/*
 * Attaches the gull trail, vehicle, blink, crane, intro, blur and render-queue scripts to the
 * built scene and checks their visible and audible effects after engine frames. Sounds are read
 * from the AudioController's played list, and the trail from the gull's Seagull_Trail emitter. Add
 * creates objects between Engine.BeginLoad and EndLoad, writing private fields by reflection, so
 * the values are in place when the script wakes. TutorialTests places trigger boxes across the
 * street and either lets the gull fly through them or sends OnTriggerEnter directly, checking
 * GullControl's prompts and the controller's isInTutorial flag.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The gull's trail and sounds, vehicle blink and hit sounds, the crane loop, the intro, the
/// blur switched off and the render queues.
/// </summary>
public class EffectTests : EngineTest
{
	const float frame = 1f / 60;

	static GullBehaviour Gull { get { return GameScene.Gull; } }

	/// <summary>
	/// Clip names in play order; the array is empty when nothing has played.
	/// </summary>
	static string[] Played() { return AudioController.instance.audio.played.Select(c => c.name).ToArray(); }

	static void Scene()
	{
		GameScene.Build();
		Engine.Step(frame);
	}

	/// <summary>SeagullAudio on the gull's "Seagull" model, with its "Seagull_Trail" emitter.</summary>
	static SeagullAudio Trail()
	{
		// The emitter child exists before SeagullAudio is added and starts with emit off, so any
		// true read by Emitting comes from the script.
		GameObject model = Gull.transform.Find("Seagull").gameObject;
		var trail = new GameObject("Seagull_Trail");
		trail.transform.SetParent(model.transform, false);
		trail.AddComponent<ParticleEmitter>().emit = false;
		return model.AddComponent<SeagullAudio>();
	}

	static bool Emitting() { return Gull.transform.Find("Seagull/Seagull_Trail").particleEmitter.emit; }

	/// <summary>An object with the script, its fields set before it wakes, as the inspector does.</summary>
	static T Add<T>(string name, params (string field, object value)[] fields) where T : Component
	{
		// Fields written between BeginLoad and EndLoad are already set when the script wakes at
		// EndLoad.
		Engine.BeginLoad();
		var g = new GameObject(name);
		// The AudioSource is added before the script because the assertions read the script's
		// audio property.
		g.AddComponent<AudioSource>();
		T c = g.AddComponent<T>();
		foreach (var f in fields)
			typeof(T).GetField(f.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, f.value);
		Engine.EndLoad();
		return c;
	}

	[Fact]
	public void FlightShowsEffectsAndSounds()
	{
		Scene();
		SeagullAudio audio = Trail();
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		MotionBlur blur = camera.AddComponent<MotionBlur>();
		camera.AddComponent<PlayMotionBlur>();
		MeshRenderer model = Gull.transform.Find("Seagull").GetComponent<MeshRenderer>();
		model.materials = new[] { new Material(), new Material() };
		// Three materials would be needed to show a fixed queue per index; with two, the asserts
		// expect 3000 then 2000, and QueuesSetByIndex shows that materials beyond the listed
		// queues get 2000.
		model.gameObject.AddComponent<SetRenderQueue>();
		WreckingBall crane = Add<WreckingBall>("WreckingBall", ("crane", new AudioClip("Crane", 2)));
		TrollIntroAudio intro = Add<TrollIntroAudio>("TrollIntro");
		var van = new GameObject("Van") { tag = "Vehicle" };
		// The van sits 6 units ahead, and its 4-deep box spans 4 to 8 units ahead of the gull,
		// within reach of the boosted flight in 0.5 s.
		van.transform.position = Gull.transform.position + new Vector3(0, 0, 6);
		van.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
		van.AddComponent<ObstacleAudio>();
		var blink = new GameObject("Blink");
		blink.AddComponent<SpriteRenderer>();
		blink.AddComponent<Animator>();
		blink.AddComponent<VehicleBlink>();
		Engine.Step(frame);

		// The blur is off, the queues set, the crane looping, the intro playing, the blink hidden.
		Assert.False(blur.enabled);
		Assert.Equal(new[] { 3000, 2000 }, model.materials.Select(m => m.renderQueue));
		Assert.True(crane.audio.isPlaying && crane.audio.loop);
		Assert.Equal("Crane", crane.audio.clip.name);
		Assert.True(intro.audio.isPlaying);
		Assert.False(blink.GetComponent<SpriteRenderer>().enabled);

		// Boosted into the van: the trail is on and the van's hit sound plays.
		Gull.KickupSpeed(0.5f, 2);
		// TrailParticle is sent as a message, so the check runs whenever it is called, independent
		// of the gull's own timing.
		audio.SendMessage("TrailParticle");
		Assert.True(Emitting());
		Engine.Run(0.5f);
		Assert.Contains("LargeVehicleSound", Played());
	}

	[Fact]
	public void TrailOnFrom14_5()
	{
		Scene();
		SeagullAudio audio = Trail();
		Engine.Step(frame);
		// 14.5 turns the trail on and 14.4 turns it off, so the threshold includes 14.5; StopTrail
		// then forces it off even at speed 20.
		Gull.gullSpeed = 14.5f;
		audio.SendMessage("TrailParticle");
		Assert.True(Emitting());
		Gull.gullSpeed = 14.4f;
		audio.SendMessage("TrailParticle");
		Assert.False(Emitting());
		Gull.gullSpeed = 20;
		audio.SendMessage("TrailParticle");
		audio.StopTrail();
		Assert.False(Emitting());
	}

	[Theory]
	[InlineData("Car(Clone)", "SmallVehicleSound")]
	[InlineData("Van(Clone)", "LargeVehicleSound")]
	[InlineData("Truck(Clone)", "LargeVehicleSound")]
	[InlineData("Bench", null)]
	public void VehicleHitSoundByName(string name, string sound)
	{
		Scene();
		var vehicle = new GameObject(name);
		vehicle.AddComponent<ObstacleAudio>();
		Engine.Step(frame);
		// Only the gull's collider counts; the second collision, with another collider, adds
		// nothing, so Played holds at most one name. The sound depends on the object's name: Car
		// gives the small sound, Van or Truck the large one, and any other name stays silent.
		vehicle.SendMessage("OnCollisionEnter", new Collision { collider = Gull.collider });
		// Only the gull makes it sound.
		vehicle.SendMessage("OnCollisionEnter", new Collision { collider = new GameObject("Pigeon").AddComponent<BoxCollider>() });
		Assert.Equal(sound == null ? new string[0] : new[] { sound }, Played());
	}

	[Fact]
	public void BlinkShowsAndResets()
	{
		Scene();
		var g = new GameObject("Blink");
		SpriteRenderer sprite = g.AddComponent<SpriteRenderer>();
		Animator animator = g.AddComponent<Animator>();
		VehicleBlink blink = g.AddComponent<VehicleBlink>();
		// StartBlink shows the sprite and sets the Flash trigger; Reset hides the sprite and
		// clears all triggers.
		blink.StartBlink();
		Assert.True(sprite.enabled);
		Assert.Contains("Flash", animator.triggers);
		blink.Reset();
		Assert.False(sprite.enabled);
		Assert.Empty(animator.triggers);
	}

	[Fact]
	public void CraneLoopFollowsSoundOn()
	{
		Scene();
		// The clone suffix still counts as a wrecking ball. With sound off the loop keeps running
		// at volume 0, and it returns to 1 when sound comes back.
		WreckingBall crane = Add<WreckingBall>("WreckingBall(Clone)", ("crane", new AudioClip("Crane", 2)));
		Engine.Step(frame);
		SoundController.SoundEnabled = false;
		Engine.Step(frame);
		Assert.Equal(0, crane.audio.volume);
		SoundController.SoundEnabled = true;
		Engine.Step(frame);
		Assert.Equal(1, crane.audio.volume);

		// Other objects with the script, and any started with sound off, play nothing.
		WreckingBall other = Add<WreckingBall>("Crane", ("crane", new AudioClip("Crane", 2)));
		SoundController.SoundEnabled = false;
		Engine.Step(frame);
		WreckingBall silent = Add<WreckingBall>("WreckingBall", ("crane", new AudioClip("Crane", 2)));
		Engine.Step(frame);
		SoundController.SoundEnabled = true;
		Engine.Step(frame);
		Assert.False(other.audio.isPlaying);
		Assert.False(silent.audio.isPlaying);
		Assert.Equal(1, silent.audio.volume);
	}

	[Theory]
	[InlineData(null, true)]
	[InlineData(0, false)]
	public void IntroPlaysUnlessSfxOff(int? sfx, bool plays)
	{
		// With null the SFX_On key stays unset and the intro plays by default; 0 silences it.
		if (sfx.HasValue) PlayerPrefs.SetInt("SFX_On", sfx.Value);
		Assert.Equal(plays, Add<TrollIntroAudio>("TrollIntro").audio.isPlaying);
	}

	[Fact]
	public void QueuesSetByIndex()
	{
		Engine.BeginLoad();
		var g = new GameObject("Glass");
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		r.materials = new[] { new Material(), new Material(), new Material() };
		// Three materials but two queues: the result is 3100, 3200, and 2000 for the material with
		// no listed queue.
		typeof(SetRenderQueue).GetField("m_queues", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g.AddComponent<SetRenderQueue>(), new[] { 3100, 3200 });
		Engine.EndLoad();
		Assert.Equal(new[] { 3100, 3200, 2000 }, r.materials.Select(m => m.renderQueue));
	}
}

/// <summary>The tutorial prompts and the tutorial flag set by the triggers the gull flies through.</summary>
public class TutorialTests : EngineTest
{
	static GullControl Prompts { get { return GameScene.Gull.GetComponent<GullControl>(); } }

	/// <summary>The scene with the prompts hidden.</summary>
	static void Scene()
	{
		GameScene.Build();
		Engine.Step(1f / 60);
		// The prompts are hidden so the asserts only see what the triggers turn on.
		Prompts.swiper.SetActive(false);
		Prompts.tapper.SetActive(false);
		Prompts.powerupLabel.SetActive(false);
	}

	/// <summary>A trigger box across the street at z with the script.</summary>
	static T Trigger<T>(float z) where T : Component
	{
		// The box is 20 wide, 10 tall and 1 deep, centred 1.5 up at z, so the gull's path along z
		// passes through it.
		var g = new GameObject(typeof(T).Name);
		g.transform.position = new Vector3(0, 1.5f, z);
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(20, 10, 1);
		return g.AddComponent<T>();
	}

	[Fact]
	public void FlightThroughTutorialTriggers()
	{
		Scene();
		TutorialSpeedTriggerScipt entry = Trigger<TutorialSpeedTriggerScipt>(4);
		// entryBool makes this trigger start the tutorial; the trigger at 14 without it ends the
		// tutorial.
		entry.entryBool = true;
		TutorialTriggerScript prompt = Trigger<TutorialTriggerScript>(8);
		prompt.isSwiper = true;
		Trigger<TutorialSpeedTriggerScipt>(14);
		Engine.Step(1f / 60);

		// Other objects do nothing.
		Collider other = new GameObject("Pigeon").AddComponent<BoxCollider>();
		entry.SendMessage("OnTriggerEnter", other);
		prompt.SendMessage("OnTriggerEnter", other);
		Assert.False(GameScene.Controller.isInTutorial);
		Assert.False(Prompts.swiper.activeSelf);

		// The gull flies in at the entry trigger, past the prompt and out at the exit trigger.
		Engine.Run(1);
		Assert.True(GameScene.Controller.isInTutorial);
		Assert.True(Prompts.swiper.activeSelf);
		Assert.False(Prompts.tapper.activeSelf);
		Engine.Run(0.6f);
		Assert.False(GameScene.Controller.isInTutorial);
	}

	[Theory]
	[InlineData(true, true, "swiper")]
	[InlineData(false, true, "powerupLabel")]
	[InlineData(false, false, "tapper")]
	public void PromptByFlags(bool swiper, bool powerup, string shown)
	{
		Scene();
		TutorialTriggerScript trigger = Trigger<TutorialTriggerScript>(50);
		trigger.isSwiper = swiper;
		trigger.isPowerup = powerup;
		// isSwiper takes priority over isPowerup, powerup alone shows the label, neither shows the
		// tapper, and exactly one prompt is shown each time.
		trigger.SendMessage("OnTriggerEnter", GameScene.Gull.collider);
		var prompts = new[] { Prompts.swiper, Prompts.tapper, Prompts.powerupLabel };
		Assert.Equal(new[] { shown }, prompts.Where(p => p.activeSelf).Select(p => p.name));
	}
}
