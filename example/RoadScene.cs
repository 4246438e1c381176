// The road-generator scene, as the engine would load it: terrainDynamicGenerator with blank placeholder
// prefabs (named as it looks them up, with their "Trigger" child and tags), its priority tables and the
// spawn_mesh objects with MeshMergerSpawn; a legacy gull (tag seagull, seagull_legacy) that the host
// flies down the road with W, A, D and the arrow keys, so that piecesTrigger and curvesTrigger fire; and
// LevelGenerator with its road prefabs under Generator/Roads/. Run prints what the scripts do, read from
// the state they keep.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class RoadScene
{
	public const int seed = 5;
	/// <summary>The gull's speed, set in the scene as on the inspector (the script's default is 10).</summary>
	public const float gullSpeed = 60;

	public static terrainDynamicGenerator generator;
	public static RoadScriptWatch watch;
	public static GameObject gull;
	public static seagull_legacy gullControl;
	public static MeshMergerSpawn roadsMerge, provisionalMerge, buildingsMerge, provisionalLeftMerge, provisionalRightMerge, streetMerge;
	public static LevelGenerator levelGenerator;
	/// <summary>The road the host takes at a junction: "left", "right" or "front" (straight on).</summary>
	public static string junctionChoice = "left";

	#region Scene
	/// <summary>Builds the scene between Engine.BeginLoad and Engine.EndLoad.</summary>
	public static void Build()
	{
		UnityEngine.Random.InitState(seed);
		Engine.BeginLoad();

		gull = new GameObject("seagull") { tag = "seagull" };
		gull.transform.position = new Vector3(0, 5, -20);
		gullControl = gull.AddComponent<seagull_legacy>();
		gullControl.speed = gullSpeed;
		gull.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
		gull.AddComponent<Rigidbody>().isKinematic = true;

		roadsMerge = Spawn("spawn_mesh");
		provisionalMerge = Spawn("spawn_mesh_provisional");
		buildingsMerge = Spawn("spawn_mesh_buildings");
		provisionalLeftMerge = Spawn("spawn_mesh_provisional_left_buildings");
		provisionalRightMerge = Spawn("spawn_mesh_provisional_right_buildings");
		streetMerge = Spawn("spawn_mesh_streetStuff");

		var generatorObject = new GameObject("terrainGenerator") { tag = "terrainSpawn" };
		generator = generatorObject.AddComponent<terrainDynamicGenerator>();
		generator.movingReference = gull;
		generator.terrainPrefabs = new[] { Piece("Road_Straight1", "Untagged", typeof(piecesTrigger)) };
		generator.terrainLeftCornersPrefabs = new[] { Piece("Road_LeftCorner1", "leftTurn", typeof(curvesTrigger), typeof(piecesTrigger)) };
		generator.terrainRightCornersPrefabs = new[] { Piece("Road_RightCorner1", "rightTurn", typeof(curvesTrigger), typeof(piecesTrigger)) };
		generator.terrainJunctionPrefabs = new[] { Piece("Road_Junction1", "Untagged", typeof(piecesTrigger)) };
		generator.terrainOffsetStartPrefabs = new[] { Piece("Road_OffsetStart1", "offsetStart", typeof(piecesTrigger)) };
		generator.terrainOffsetEndsPrefabs = new[] { Piece("Road_OffsetEnd1", "offsetEnd", typeof(piecesTrigger)) };
		generator.buildingsPrefabsSize1 = new[] { Blank("BuildingSize1-1", "building") };
		generator.buildingsPrefabsSize2 = new[] { Blank("BuildingSize2-1", "building") };
		generator.buildingsPrefabsSize3 = new[] { Blank("BuildingSize3-1", "building") };
		generator.bridgesPrefabs = new[] { Blank("BridgePrefab1", "building") };
		generator.enviromentObjects = Enum.GetNames(typeof(terrainDynamicGenerator.enviromentStuff)).Skip(1).Select(n => Blank(n, "Untagged")).ToArray();
		// Sizes of a straight's side: size-3 building 30%, size 2 and 1 40%, three of size 1 the rest.
		generator.priorityPerCentSystemBuildings = new float[] { 30, 40 };
		// Street-object templates: kerb furniture 60%, a row of trees 20%, motorbike and sign the rest.
		generator.priorityPerCentSystemEnviroment = new float[] { 60, 20 };
		watch = generatorObject.AddComponent<RoadScriptWatch>();

		Resources.Register("Generator/Roads/Road_Straight", Blank("Road_Straight", "Untagged"));
		Resources.Register("Generator/Roads/Road_Corner_Left", Blank("Road_Corner_Left", "Untagged"));
		Resources.Register("Generator/Roads/Road_Corner_Right", Blank("Road_Corner_Right", "Untagged"));
		Resources.Register("Generator/Roads/Road_Junction_X", Blank("Road_Junction_X", "Untagged"));
		Resources.Register("Generator/Roads/Road_Junction_T", Blank("Road_Junction_T", "Untagged"));
		levelGenerator = new GameObject("LevelGenerator").AddComponent<LevelGenerator>();

		Engine.EndLoad();
	}

	static MeshMergerSpawn Spawn(string name) { return new GameObject(name).AddComponent<MeshMergerSpawn>(); }

	static GameObject Blank(string name, string tag) { return Engine.Prefab(new GameObject(name) { tag = tag }); }

	/// <summary>A 60-long road piece with its "Trigger" child: a trigger box along the lane, up to the
	/// gull's height, carrying the piece's trigger scripts.</summary>
	static GameObject Piece(string name, string tag, params Type[] scripts)
	{
		var piece = new GameObject(name) { tag = tag };
		var trigger = new GameObject("Trigger");
		trigger.transform.parent = piece.transform;
		var box = trigger.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0, 5, 0);
		box.size = new Vector3(30, 20, 50);
		foreach (Type t in scripts) trigger.AddComponent(t);
		return Engine.Prefab(piece);
	}
	#endregion

	#region Host
	/// <summary>The player's hands: holds W, steers with A and D onto the lane of the road ahead and
	/// turns with the arrow keys where the road turns; at a junction it takes junctionChoice.</summary>
	public static void Steer()
	{
		List<GameObject> route = Route();
		Vector3 p = gull.transform.position, heading = gullControl.vectorDirection;
		KeyCode turn = KeyCode.None;
		Vector3 lane = p;
		if (route.Count > 0)
		{
			int i = Enumerable.Range(0, route.Count).OrderBy(k => Flat(route[k].transform.position - p).sqrMagnitude).First();
			lane = route[i].transform.position;
			if (i + 1 < route.Count)
			{
				Transform next = route[i + 1].transform;
				Vector3 nextHeading = Flat(next.forward).normalized;
				if (Vector3.Dot(nextHeading, heading) > 0.5f) lane = next.position;
				else if (Vector3.Dot(p - next.position, heading) >= 0) turn = Arrow(nextHeading);
			}
		}
		float off = Vector3.Dot(lane - p, gullControl.vectorLateralMovement), step = gullControl.speed / 2 / 60;
		Input.SetKey(KeyCode.W, true);
		Input.SetKey(KeyCode.D, off > step);
		Input.SetKey(KeyCode.A, off < -step);
		foreach (KeyCode k in new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow })
			Input.SetKey(k, k == turn);
	}

	/// <summary>The main road, or up to the open junction and then down the chosen side road.</summary>
	static List<GameObject> Route()
	{
		var route = new List<GameObject>(generator.queue);
		List<GameObject> side = junctionChoice == "left" ? generator.junctionLeft_provisionalQueue
			: junctionChoice == "right" ? generator.junctionRight_provisionalQueue : null;
		if (side == null || side.Count == 0) return route;
		// Past the junction the road behind may be recycled already: then the side road is the route.
		int j = route.FindIndex(g => g.name.StartsWith("Road_Junction"));
		route.RemoveRange(j + 1, route.Count - j - 1);
		route.AddRange(side);
		return route;
	}

	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
	static KeyCode Arrow(Vector3 h)
	{
		if (Math.Abs(h.x) > Math.Abs(h.z)) return h.x > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow;
		return h.z > 0 ? KeyCode.UpArrow : KeyCode.DownArrow;
	}
	#endregion

	#region Run
	struct Placed { public GameObject piece; public Vector3 position; }

	static readonly Dictionary<GameObject, string> numbers = new Dictionary<GameObject, string>();
	static readonly string[] codes = { "straight", "straight", "leftCorner", "rightCorner", "junction", "offsetStart", "offsetEnd" };

	/// <summary>Builds the scene, flies the gull down the road for the given seconds and prints each
	/// piece placed and recycled, the junction's side roads and the one kept, the gull's turns, the
	/// generator's turn counter, the merged lists' sizes and LevelGenerator's section.</summary>
	public static void Run(float seconds = 40)
	{
		Debug.echo = false;
		numbers.Clear();
		Engine.Unload();
		Build();
		Console.WriteLine("Road-generator scene (seed " + seed + "): the legacy gull flies at " + gullSpeed + " with W held, A/D onto the lane, arrows at the turns; junction: " + junctionChoice);

		var last = new List<Placed>();
		var left = new List<GameObject>();
		var right = new List<GameObject>();
		Vector3 gullHeading = gullControl.vectorDirection;
		int turns = 0, logged = 0;
		string merges = "";
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			Steer();
			Engine.Step(1f / 60);
			string t = string.Format("t={0,5:0.00}s ", Time.time);
			if (frame == 0)
			{
				Console.WriteLine(t + "scripted list: " + string.Join(" ", watch.script.Select(e => e[0] + ":" + codes[e[1]])));
				PrintSection();
			}

			// What the scripts logged this frame, repeats counted.
			foreach (var g in Debug.lines.Skip(logged).Where(l => !l.EndsWith("Class Working")).GroupBy(l => l))
				Console.WriteLine(t + "log: " + g.Key + (g.Count() > 1 ? " (x" + g.Count() + ")" : ""));
			logged = Debug.lines.Count;

			// The gull's turns.
			if (gullControl.vectorDirection != gullHeading)
			{
				gullHeading = gullControl.vectorDirection;
				Console.WriteLine(t + "gull turns to " + Heading(gullHeading) + " (" + Arrow(gullHeading) + ") at " + P(gull.transform.position));
			}

			// The junction's side roads, and the one kept.
			bool resolved = false;
			if (left.Count == 0 && generator.junctionLeft_provisionalQueue.Count > 0)
			{
				left = generator.junctionLeft_provisionalQueue.ToList();
				right = generator.junctionRight_provisionalQueue.ToList();
				for (int i = 0; i < left.Count; i++) numbers[left[i]] = "L" + (i + 1);
				for (int i = 0; i < right.Count; i++) numbers[right[i]] = "R" + (i + 1);
				Console.WriteLine(t + "junction side roads: left " + Road(left) + "; right " + Road(right));
			}
			else if (left.Count > 0 && generator.junctionLeft_provisionalQueue.Count == 0)
			{
				resolved = true;
				string kept = generator.queue.Contains(left[0]) ? "the left road is kept as the main road, the right road"
					: generator.queue.Contains(right[0]) ? "the right road is kept as the main road, the left road"
					: "the main road goes straight on, both side roads";
				int main = last.Count(e => !generator.queue.Contains(e.piece) || e.piece.transform.position != e.position);
				Console.WriteLine(t + "junction resolved at the gull " + P(gull.transform.position) + ": " + kept
					+ " and " + main + " main-road pieces recycled to the pool");
				left.Clear();
				right.Clear();
			}

			// Pieces placed and recycled.
			var now = generator.queue.Select(g => new Placed { piece = g, position = g.transform.position }).ToList();
			if (!resolved)
			{
				foreach (Placed e in last.Where(e => !now.Any(n => n.piece == e.piece && n.position == e.position)))
					Console.WriteLine(t + "recycled piece " + Number(e.piece) + " " + e.piece.name + " from " + P(e.position) + " to the pool (" + generator.go_Pool.Count + " pooled)");
				var placed = now.Where(n => !last.Any(l => l.piece == n.piece && l.position == n.position)).ToList();
				int number = (int)Private<uint>(generator, "numberOfPiece") - placed.Count;
				foreach (Placed e in placed)
				{
					numbers[e.piece] = "#" + number++;
					Console.WriteLine(t + "placed piece " + Number(e.piece) + " " + e.piece.name + " at " + P(e.position) + " heading " + Heading(e.piece.transform.forward) + Contents(e.piece));
				}
			}
			last = now;

			// The generator's turn counter: corners move it, curvesTrigger moves it back.
			int counter = Private<sbyte>(generator, "orientationTurns");
			if (counter != turns)
			{
				Console.WriteLine(t + "turn counter " + turns + " -> " + counter + (Math.Abs(counter) == 2 ? " (the road waits for the gull)" : ""));
				turns = counter;
			}

			string m = roadsMerge.roadPieces.Count + " roads, " + buildingsMerge.buildings.Count + " buildings, " + streetMerge.enviromentObjects.Count + " street objects"
				+ (provisionalMerge.roadPieces.Count == 0 ? "" : "; side roads: " + provisionalMerge.roadPieces.Count + " roads, buildings " + provisionalLeftMerge.buildings.Count + " left and " + provisionalRightMerge.buildings.Count + " right");
			if (m != merges) Console.WriteLine(t + "merged: " + (merges = m));
		}
		Console.WriteLine(string.Format("t={0,5:0.00}s the gull is at {1} heading {2}; {3} pieces on the road, {4} objects pooled", Time.time, P(gull.transform.position), Heading(gullControl.vectorDirection), generator.queue.Count, generator.go_Pool.Count));
	}

	/// <summary>LevelGenerator's section, read from the road sections it keeps.</summary>
	static void PrintSection()
	{
		var roads = (System.Collections.IList)Private<object>(levelGenerator, "_roads");
		Console.WriteLine("LevelGenerator section (" + roads.Count + " pieces):");
		foreach (object road in roads)
		{
			var piece = (GameObject)Private<object>(road, "_roadPiece");
			Console.WriteLine("  " + Private<object>(road, "_roadType") + " " + piece.name + " at " + P(piece.transform.position) + " heading " + Heading(piece.transform.forward));
		}
	}

	static string Road(List<GameObject> road)
	{
		return road.Count + " pieces from " + P(road[0].transform.position) + " to " + P(road[road.Count - 1].transform.position)
			+ " heading " + Heading(road[0].transform.forward) + " (" + string.Join(" ", road.Select(g => g.name.StartsWith("Road_Straight") ? "S" : g.name.StartsWith("Road_OffsetStart") ? "OS" : "OE")) + ")";
	}

	/// <summary>What the generator set on a piece: its buildings or bridge, and its street objects.</summary>
	static string Contents(GameObject piece)
	{
		var children = piece.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name.Replace("(Clone)", "")).ToList();
		int buildings = children.Count(n => n.StartsWith("BuildingSize"));
		var objects = children.Where(n => Enum.IsDefined(typeof(terrainDynamicGenerator.enviromentStuff), n)).GroupBy(n => n).Select(g => g.Count() + " " + g.Key);
		return "; " + (children.Contains("BridgePrefab1") ? "bridge" : buildings + " buildings") + (objects.Any() ? ", " + string.Join(", ", objects) : "");
	}

	static string Number(GameObject piece) { return numbers.TryGetValue(piece, out string n) ? n : "#?"; }

	static T Private<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	static string N(float f) { return ((int)Math.Round(f)).ToString(); }
	static string P(Vector3 v) { return "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")"; }
	static string Heading(Vector3 h)
	{
		if (Math.Abs(h.x) > Math.Abs(h.z)) return h.x > 0 ? "+x" : "-x";
		return h.z > 0 ? "+z" : "-z";
	}
	#endregion
}

/// <summary>The host's watch on the generator: a copy of the scripted list the generator builds in its
/// Start (this component's Start runs after it, before the first piece uses up entry 1).</summary>
public class RoadScriptWatch : MonoBehaviour
{
	public List<ushort[]> script;
	void Start() { script = GetComponent<terrainDynamicGenerator>().preScriptedPieces.ToList(); }
}
