// Stand-in for the game engine's built-in components (UnityEngine): plain bounds physics (colliders,
// rigidbodies, Raycast, Linecast, trigger and collision messages), and audio, animation, particles,
// renderers and cameras that keep their state. No sound or picture is made: that is the renderer's
// and the sound card's part, which no script reads back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	#region Physics
	public partial class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The box the collider fills, from its transform.</summary>
		public virtual Bounds bounds { get { return WorldBox(Vector3.zero, Vector3.one); } }
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		protected Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Vector3 ext = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Quaternion rot = transform.rotation;
			Vector3 middle = transform.TransformPoint(center);
			var b = new Bounds(middle, Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(middle + rot * new Vector3((i & 1) == 0 ? -ext.x : ext.x, (i & 2) == 0 ? -ext.y : ext.y, (i & 4) == 0 ? -ext.z : ext.z));
			return b;
		}
	}
	public partial class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return WorldBox(center, size); } }
	}
	public partial class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// A rotated sphere's box is the box around its rotated cube here, so a 45° turn about y
		/// widens it by about √2, and each axis takes its own scale; in Unity the sphere's bounds
		/// do not grow with rotation and use the largest scale.
		/// </summary>
		public override Bounds bounds { get { return WorldBox(center, Vector3.one * radius * 2); } }
	}
	public partial class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		public override Bounds bounds
		{
			get { Vector3 s = Vector3.one * radius * 2; s[direction] = Math.Max(height, radius * 2); return WorldBox(center, s); }
		}
	}
	public partial class MeshCollider : Collider { }

	public partial class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// useGravity starts false in this stub, unlike Unity, where a new Rigidbody falls under
		/// gravity unless told not to.
		/// </summary>
		public bool isKinematic, useGravity;
	}

	public partial class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	/// <summary>Bounds physics: each step moves the rigidbodies and sends OnTriggerEnter/Exit or
	/// OnCollisionEnter/Exit to both objects of each pair that starts or stops overlapping, where one
	/// of them has a Rigidbody and their layers collide.</summary>
	public static partial class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int a, int b, bool ignore)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		static List<Collider> Live()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>())
				.Where(c => c.enabled).ToList();
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody r in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
			{
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity += gravity * dt;
				r.transform.position += r.velocity * dt;
			}
			List<Collider> all = Live();
			var boxes = all.ToDictionary(c => c, c => c.bounds);
			var bodies = all.ToDictionary(c => c, c => c.attachedRigidbody);
			var now = new HashSet<(Collider, Collider)>();
			// Kinematic bodies pair with static colliders here and get OnCollisionEnter/Exit,
			// unlike Unity, which sends collision messages between a kinematic body and a static
			// collider to neither.
			foreach (Collider a in all.Where(c => bodies[c] != null).ToList())
				foreach (Collider b in all)
				{
					if (a == b || bodies[a] == bodies[b]) continue;
					if (ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
					if (!boxes[a].Intersects(boxes[b])) continue;
					var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					now.Add(pair);
				}
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Contact(pair, "Enter");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Contact(pair, "Exit");
			touching = now;
		}

		static void Contact((Collider a, Collider b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			// A solid contact only moves the body back once, on Enter, and keeps its velocity, so
			// it goes on moving into the collider; Unity's solver also stops it against the
			// surface.
			if (!trigger && phase == "Enter") { Separate(pair.a, pair.b); Separate(pair.b, pair.a); }
			Deliver(pair.a, pair.b, trigger, phase);
			Deliver(pair.b, pair.a, trigger, phase);
		}
		/// <summary>A moving body that went into a static collider during the step is moved back along
		/// its path to where the two touch, as the engine's contact resolution leaves it.</summary>
		static void Separate(Collider self, Collider other)
		{
			Rigidbody body = self.attachedRigidbody;
			if (body == null || body.isKinematic || body.velocity.sqrMagnitude < 1e-9f || other.attachedRigidbody != null) return;
			Bounds a = self.bounds, b = other.bounds;
			Vector3 dir = body.velocity.normalized;
			float back = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-6f) continue;
				float depth = dir[i] > 0 ? a.max[i] - b.min[i] : b.max[i] - a.min[i];
				back = Math.Min(back, depth / Math.Abs(dir[i]));
			}
			if (back > 0 && back <= body.velocity.magnitude * Time.deltaTime) body.transform.position -= dir * back;
		}
		static void Deliver(Collider self, Collider other, bool trigger, string phase)
		{
			if (!self || !other || !self.gameObject.activeInHierarchy) return;
			object arg = trigger ? other : (object)new Collision { collider = other };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			var receivers = new List<GameObject> { self.gameObject };
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
			foreach (GameObject g in receivers) g.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// A mask of -1 here takes every layer, Ignore Raycast too, unlike Unity, whose default
		/// mask leaves that layer out.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, out RaycastHit hit, float.PositiveInfinity, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return Raycast(origin, direction, out RaycastHit hit, distance, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Raycast(origin, direction, out RaycastHit hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, -1); }
		/// <summary>The nearest collider box the ray enters within the distance, on a layer in the mask;
		/// as in the engine, a collider the ray starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default(RaycastHit);
			var ray = new Ray(origin, direction);
			float best = distance;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
				best = d;
				Vector3 p = ray.GetPoint(d), local = p - b.center;
				Vector3 n = Vector3.zero;
				int axis = 0;
				float most = -1;
				for (int i = 0; i < 3; i++)
				{
					float f = b.extents[i] > 0 ? Math.Abs(local[i]) / b.extents[i] : 0;
					if (f > most) { most = f; axis = i; }
				}
				// Every shape is hit on its box here, so the normal always lies along one axis,
				// unlike Unity, which gives the surface normal of a sphere, capsule or mesh.
				n[axis] = Math.Sign(local[axis]);
				hit = new RaycastHit { collider = c, point = p, normal = n, distance = d };
			}
			return hit.collider != null;
		}
		public static bool Linecast(Vector3 start, Vector3 end) { return Linecast(start, end, out RaycastHit hit, -1); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return Linecast(start, end, out RaycastHit hit, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Linecast(start, end, out hit, -1); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
		{
			return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
		}
	}
	#endregion

	#region Audio
	public partial class AudioClip : Object
	{
		/// <summary>Seconds; a clip of length 0 plays until stopped.</summary>
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop, mute, playOnAwake;
		internal bool playing, paused;
		/// <summary>Every clip played, in order, for the host to read.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		public bool isPlaying { get { return playing && !paused; } }
		public void Play() { playing = true; paused = false; time = 0; if (clip != null) played.Add(clip); }
		public void Stop() { playing = false; paused = false; time = 0; }
		public void Pause() { if (playing) paused = true; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) played.Add(c); }
	}

	internal static class Audio
	{
		/// <summary>Playing sources move on through their clips; one that is not looping stops at its end.</summary>
		internal static void Advance(float dt)
		{
			foreach (AudioSource s in Engine.SceneObjects().SelectMany(g => g.GetComponents<AudioSource>()))
			{
				if (!s.isPlaying) continue;
				// Time moves on by dt whatever the pitch, unlike Unity, where a source at pitch 2
				// goes through its clip twice as fast.
				s.time += dt;
				if (s.clip != null && s.clip.length > 0 && s.time >= s.clip.length)
				{
					if (s.loop) s.time -= s.clip.length; else s.Stop();
				}
			}
		}
	}
	#endregion

	#region Animation
	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	[Serializable]
	public partial class AnimationState
	{
		public string name;
		public float speed = 1, time, length = 1, weight = 1;
		public bool enabled;
		public WrapMode wrapMode;
	}

	/// <summary>Legacy animation: keeps which states play and moves their time on each frame.</summary>
	public partial class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Queue<string> queued = new Queue<string>();
		public string clip;
		public WrapMode wrapMode;
		/// <summary>Every animation started, in order, for the host to read.</summary>
		public readonly List<string> started = new List<string>();

		public AnimationState this[string name]
		{
			get
			{
				// Any name makes a new state here, unlike Unity, where a name with no clip on the
				// component gives null.
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
				return s;
			}
		}
		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		public bool Play() { return clip != null && Play(clip); }
		public bool Play(string name)
		{
			foreach (AnimationState other in states.Values) other.enabled = false;
			AnimationState s = this[name];
			s.enabled = true;
			s.time = 0;
			started.Add(name);
			// Always true here, also for a name with no clip, unlike Unity, which returns false
			// for it.
			return true;
		}
		/// <summary>
		/// The new animation starts at once and the others stop, with no blend over fadeLength,
		/// unlike Unity's cross-fade.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void PlayQueued(string name) { if (isPlaying) queued.Enqueue(name); else Play(name); }
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } queued.Clear(); }
		public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) { s.enabled = false; s.time = 0; } }

		/// <summary>The frame loop's step after Update: enabled animations of active objects move on.</summary>
		internal static void Advance(float dt)
		{
			foreach (Animation a in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animation>()).ToList())
				if (a.enabled) a.Step(dt);
		}

		void Step(float dt)
		{
			foreach (AnimationState s in states.Values.ToList())
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time < s.length || s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever) continue;
				s.enabled = false;
				if (queued.Count > 0) Play(queued.Dequeue());
			}
		}
	}

	/// <summary>The animator keeps its triggers; the state machine is the asset's.</summary>
	public partial class Animator : Behaviour
	{
		public readonly HashSet<string> triggers = new HashSet<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
	}
	#endregion

	#region Particles, rendering
	public partial class ParticleSystem : Component
	{
		public bool isPlaying;
		public float startSpeed = 5, startLifetime = 5;
		public uint randomSeed;
		public float time;
		public void Play() { Play(true); }
		/// <summary>
		/// Child systems are left as they are here, whatever withChildren says, unlike Unity, which
		/// also plays them when it is true.
		/// </summary>
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { time = 0; }
	}

	public partial class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public partial class Texture : Object { }

	public partial class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		/// <summary>A unit box around the object, scaled by its transform.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SpriteRenderer : Renderer { }

	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60, farClipPlane = 1000;
		/// <summary>The enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main
		{
			get
			{
				return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		/// <summary>Perspective projection to pixels; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
			return new Vector3(Screen.width * 0.5f + v.x * f / z, Screen.height * 0.5f + v.y * f / z, v.z);
		}
	}
	#endregion
}
