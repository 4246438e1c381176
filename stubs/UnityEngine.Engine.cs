// Stand-in for the game engine's player loop (UnityEngine). A host (the example, a test) builds a scene
// between BeginLoad and EndLoad, then drives the frame loop with Step; the engine calls the scripts'
// messages in the engine's order: Awake and OnEnable when a component first becomes active, Start
// before its first Update, FixedUpdate, the physics messages, Update, Invoke timers, coroutines, the
// legacy animations, LateUpdate, then the objects destroyed during the frame get OnDisable and
// OnDestroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal class Timer { public string method; public float due, repeat; }

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int loading;

		/// <summary>Objects built until EndLoad wake together, as when the engine loads a scene.</summary>
		public static void BeginLoad() { loading++; }
		public static void EndLoad()
		{
			if (--loading > 0) return;
			foreach (GameObject g in scene.ToList())
				if (g.activeInHierarchy) Wake(g);
		}

		/// <summary>Makes an object a prefab: an asset outside the scene that only Instantiate copies.</summary>
		public static GameObject Prefab(GameObject root)
		{
			foreach (GameObject g in root.transform.Hierarchy()) { g.asset = true; scene.Remove(g); }
			return root;
		}

		/// <summary>Destroys every object of the scene and resets time, input and the registered resources.</summary>
		public static void Unload()
		{
			// As in the engine, a script failing in its OnDestroy is logged and the unload goes on.
			foreach (GameObject g in scene.ToList())
				try { DestroyNow(g); }
				catch (Exception e) { Debug.LogError(e); }
			scene.Clear();
			destroyQueue.Clear();
			Resources.registered.Clear();
			Physics.Reset();
			Time.Reset();
			Input.Reset();
			Application.openedURLs.Clear();
		}

		/// <summary>One frame of the given length.</summary>
		public static void Step(float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			Time.frameCount++;
			StartPending();
			Time.inFixedTimeStep = true;
			ForEachRunning(m => Call(m, "FixedUpdate", null));
			Physics.Simulate(seconds);
			Time.inFixedTimeStep = false;
			StartPending();
			ForEachRunning(m => Call(m, "Update", null));
			RunTimers();
			foreach (MonoBehaviour m in Running().ToList())
				foreach (Coroutine c in m.coroutines.ToList())
					if (!m.destroyed && m.gameObject.activeInHierarchy && c.resumedFrame != Time.frameCount) c.Advance();
			Animation.Advance(seconds);
			ForEachRunning(m => Call(m, "LateUpdate", null));
			Audio.Advance(seconds);
			DestroyDue();
			Input.EndFrame();
		}

		/// <summary>Runs the given number of seconds in steps of 1/60.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < (int)Math.Round(seconds * 60); i++) Step(1f / 60);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed); }

		static IEnumerable<MonoBehaviour> Running()
		{
			return scene.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
				.Where(m => !m.destroyed && m.awoken && m.enabled);
		}
		static void ForEachRunning(Action<MonoBehaviour> a)
		{
			foreach (MonoBehaviour m in Running().ToList())
				if (!m.destroyed && m.enabled && m.gameObject.activeInHierarchy) a(m);
		}
		static void StartPending()
		{
			foreach (MonoBehaviour m in Running().Where(m => !m.started).ToList())
			{
				m.started = true;
				Call(m, "Start", null);
			}
		}
		static void RunTimers()
		{
			foreach (MonoBehaviour m in scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList())
				foreach (Timer t in m.invokes.ToList())
				{
					if (m.destroyed || t.due > Time.time || !m.invokes.Contains(t)) continue;
					if (t.repeat < 0) m.invokes.Remove(t); else t.due += Math.Max(t.repeat, 1e-4f);
					if (m.gameObject.activeInHierarchy || t.repeat < 0) Call(m, t.method, null);
				}
		}

		internal static void Register(GameObject g) { scene.Add(g); }

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour m && loading == 0 && c.gameObject.activeInHierarchy) WakeOne(m);
		}

		static void Wake(GameObject root)
		{
			foreach (GameObject g in root.transform.Hierarchy().ToList())
				if (g.activeInHierarchy)
					foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
						if (!m.awoken) WakeOne(m);
		}
		static void WakeOne(MonoBehaviour m)
		{
			m.awoken = true;
			Call(m, "Awake", null);
			if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable", null);
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			return root.transform.Hierarchy().Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
		}
		/// <summary>Sends Awake/OnEnable to what became active and OnDisable to what became inactive.</summary>
		internal static void ActiveChanged(List<KeyValuePair<GameObject, bool>> before)
		{
			if (loading > 0) return;
			foreach (var pair in before)
			{
				GameObject g = pair.Key;
				bool now = g.activeInHierarchy;
				if (now == pair.Value) continue;
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (now) { if (!m.awoken) WakeOne(m); else if (m.enabled) Call(m, "OnEnable", null); }
					else if (m.awoken)
					{
						m.StopAllCoroutines();
						if (m.enabled) Call(m, "OnDisable", null);
					}
				}
			}
		}

		internal static void QueueDestroy(Object o, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		static void DestroyDue()
		{
			var due = destroyQueue.Where(p => p.Value <= Time.time).ToList();
			foreach (var p in due) { destroyQueue.Remove(p); if (p.Key) DestroyNow(p.Key); }
		}
		internal static void DestroyNow(Object o)
		{
			if (o is GameObject g)
			{
				foreach (GameObject d in g.transform.Hierarchy().Reverse().ToList())
				{
					bool wasActive = d.activeInHierarchy;
					foreach (Component c in d.components.ToList()) DestroyComponent(c, wasActive);
					d.destroyed = true;
					scene.Remove(d);
				}
				g.transform.parent?.children.Remove(g.transform);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour m && m.awoken)
			{
				m.StopAllCoroutines();
				m.invokes.Clear();
				if (wasActive && m.enabled) Call(m, "OnDisable", null);
				if (wasActive || m.started) Call(m, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		internal static MethodInfo FindMethod(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo found)) return found;
			for (Type b = t; b != null && found == null; b = b.BaseType)
				found = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderByDescending(mi => mi.GetParameters().Length).FirstOrDefault();
			return methods[(t, name)] = found;
		}

		/// <summary>Calls a script's message, private or public, with its argument where it takes one;
		/// a message returning IEnumerator runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour m, string name, object arg)
		{
			MethodInfo mi = FindMethod(m.GetType(), name);
			if (mi == null) return false;
			object[] args = mi.GetParameters().Length == 1 ? new[] { arg } : null;
			try
			{
				object result = mi.Invoke(m, args);
				if (result is IEnumerator routine) m.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		/// <summary>Copies an object's whole hierarchy, names it "X(Clone)", points the references inside
		/// the copy at the copy and wakes it.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			loading++;
			GameObject copy;
			try
			{
				copy = CloneObject(source, null, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				foreach (var pair in map.ToList())
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			}
			finally { loading--; }
			if (loading == 0 && copy.activeInHierarchy) Wake(copy);
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			g.SetActive(source.activeSelf);
			map[source] = g;
			Transform t = g.transform;
			map[source.transform] = t;
			if (parent != null) { t.SetParent(parent, false); }
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = g;
				if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuietly(b.enabled);
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToList())
				CloneObject(child.gameObject, t, map);
			return g;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}
		/// <summary>The engine copies what it serializes: public fields and those marked SerializeField;
		/// its own components keep all their state.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IDictionary dict && v.GetType().IsGenericType)
			{
				var copy = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (v != null && v.GetType().IsClass && v.GetType().IsSerializable && !(v is string) && !(v is Delegate))
			{
				object copy = Activator.CreateInstance(v.GetType(), true);
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}

	public static partial class Time
	{
		public static float time, deltaTime, timeScale = 1;
		public static int frameCount;
		internal static bool inFixedTimeStep;
		internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
	}

	public enum KeyCode { None, A, D, S, W, Space, UpArrow, DownArrow, LeftArrow, RightArrow, LeftShift, RightShift, LeftControl, RightControl, Escape, Return }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The keyboard and touch screen, as a device the host sets.</summary>
	public static partial class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }

		/// <summary>The host presses or releases a key before the next Step.</summary>
		public static void SetKey(KeyCode k, bool pressed)
		{
			if (pressed && held.Add(k)) down.Add(k);
			if (!pressed && held.Remove(k)) up.Add(k);
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); touches = new Touch[0]; }
	}

	public static partial class Debug
	{
		/// <summary>Everything logged, for the host to read; echoed to the console while echo is set.</summary>
		public static readonly List<string> lines = new List<string>();
		public static bool echo = Environment.GetEnvironmentVariable("ENGINE_LOG") != "0";
		public static void Log(object message)
		{
			lines.Add(message?.ToString());
			if (echo) Console.WriteLine(message);
		}
		public static void LogError(object message) { Log(message); }
	}

	public static partial class Application
	{
		public static readonly List<string> openedURLs = new List<string>();
		/// <summary>Records the address and logs it; no browser is opened here.</summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	/// <summary>Prefabs the host registers by path, as the engine's Resources folder holds them.</summary>
	public static partial class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		public static void Register(string path, Object asset) { registered[path] = asset; }
		public static Object Load(string path) { registered.TryGetValue(path, out Object o); return o; }
		public static Object Load(string path, Type type) { return Load(path); }
	}

	public static partial class Screen
	{
		public static int width = 1280, height = 720;
	}

	/// <summary>Player preferences kept in a file: Save writes it and the next run reads it. The
	/// environment variable PLAYERPREFS_FILE names the file (default "playerprefs.json" in the
	/// working folder).</summary>
	public static partial class PlayerPrefs
	{
		static Dictionary<string, string[]> values;
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

		static Dictionary<string, string[]> Values
		{
			get
			{
				if (values == null)
					values = System.IO.File.Exists(path)
						? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(path))
						: new Dictionary<string, string[]>();
				return values;
			}
		}
		/// <summary>Forgets what is in memory so that the next read comes from the file again.</summary>
		public static void Reload() { values = null; }

		public static void SetInt(string key, int v) { Values[key] = new[] { "i", v.ToString(System.Globalization.CultureInfo.InvariantCulture) }; }
		public static void SetString(string key, string v) { Values[key] = new[] { "s", v }; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string[] v) && v[0] == "i" ? int.Parse(v[1], System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string[] v) && v[0] == "s" ? v[1] : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { System.IO.File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(Values)); }
	}

	/// <summary>A network ping. It never contacts the address the code names: the environment variable
	/// PING_HOST points it at this machine (127.0.0.1 by default), and it asks that host for real.</summary>
	public sealed partial class Ping
	{
		public static string host = Environment.GetEnvironmentVariable("PING_HOST") ?? "127.0.0.1";
		readonly System.Threading.Tasks.Task<System.Net.NetworkInformation.PingReply> reply;
		readonly int sentFrame = Time.frameCount;
		public readonly string ip;
		public Ping(string address)
		{
			ip = address;
			reply = new System.Net.NetworkInformation.Ping().SendPingAsync(host, 1000);
		}
		/// <summary>An answer arrives a frame later at the soonest, as over a network; a ping that
		/// failed or timed out has no answer and stays not done.</summary>
		public bool isDone { get { return Time.frameCount > sentFrame && time >= 0; } }
		/// <summary>The round trip in milliseconds, or -1 while unanswered or failed.</summary>
		public int time
		{
			get { return reply.IsCompletedSuccessfully && reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)reply.Result.RoundtripTime : -1; }
		}
	}
}
