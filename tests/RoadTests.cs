using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The road generator's pieces, turns, junctions and recycling, the merged lists, the legacy
/// gull's keys and LevelGenerator's section.
/// </summary>
public class RoadTests : EngineTest
{
	const float frame = 1f / 60;

	static terrainDynamicGenerator Generator { get { return RoadScene.generator; } }
	static List<GameObject> Queue { get { return Generator.queue; } }
	static Collider GullBox { get { return RoadScene.gull.GetComponent<Collider>(); } }

	/// <summary>The host's hands on the keys, frame by frame.</summary>
	static void Fly(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
		{
			RoadScene.Steer();
			Engine.Step(frame);
		}
	}

	/// <summary>The scene after eight frames: the road laid up to its first wait.</summary>
	static void Scene(bool buildings = true)
	{
		RoadScene.junctionChoice = "left";
		RoadScene.Build();
		Generator.useBuildings = buildings;
		for (int i = 0; i < 8; i++) Engine.Step(frame);
	}

	static string Kind(GameObject piece) { return piece.name.Replace("Road_", "").Replace("1(Clone)", ""); }

	static IEnumerable<GameObject> Children(GameObject piece, System.Func<GameObject, bool> which)
	{
		return piece.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf && which(g));
	}

	static bool Pooled(GameObject piece)
	{
		return !piece.activeSelf && piece.transform.position == new Vector3(-1000, -1000, -1000) && Generator.go_Pool.Contains(piece);
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, "expected " + expected + ", got " + actual); }

	/// <summary>A piece's trigger left by the gull.</summary>
	static void Leave(GameObject piece) { piece.transform.Find("Trigger").SendMessage("OnTriggerExit", GullBox); }

	[Fact]
	public void GullFliesTheGeneratedRoad()
	{
		RoadScene.junctionChoice = "left";
		RoadScene.Build();
		Fly(0.2f);

		// The scripted pieces, each 60 on from the last, 10 aside at turns and offsets.
		Assert.Equal(new[] { "Straight", "RightCorner", "Straight", "OffsetStart", "Junction", "OffsetEnd", "RightCorner" }, Queue.Select(Kind));
		Vector3[] at = { new Vector3(0, 0, 0), new Vector3(0, 0, 60), new Vector3(50, 0, 70), new Vector3(110, 0, 70), new Vector3(170, 0, 80), new Vector3(230, 0, 80), new Vector3(290, 0, 70) };
		for (int i = 0; i < at.Length; i++)
		{
			Near(at[i], Queue[i].transform.position);
			Near(i < 2 ? Vector3.forward : Vector3.right, Queue[i].transform.forward);
		}

		// Buildings on every piece (four on the junction's corners), street objects along them.
		Assert.All(Queue, p => Assert.NotEmpty(Children(p, g => g.CompareTag("building"))));
		Assert.All(Queue, p => Assert.NotEmpty(Children(p, g => g.name != "Trigger" && !g.CompareTag("building"))));
		Assert.Equal(new[] { new Vector3(-23, 0, 23), new Vector3(-23, 0, -23), new Vector3(23, 0, 23), new Vector3(23, 0, -23) },
			Children(Queue[4], g => g.CompareTag("building")).Select(g => g.transform.localPosition));

		// The junction's side roads, 15 pieces each way.
		List<GameObject> left = Generator.junctionLeft_provisionalQueue, right = Generator.junctionRight_provisionalQueue;
		Assert.Equal(15, left.Count);
		Assert.Equal(15, right.Count);
		Near(new Vector3(170, 0, 140), left[0].transform.position);
		Near(Vector3.forward, left[0].transform.forward);
		Near(new Vector3(170, 0, 20), right[0].transform.position);
		Near(Vector3.back, right[0].transform.forward);

		// Merged: the road, its buildings and street objects; the side roads apart.
		Assert.Equal(Queue, RoadScene.roadsMerge.roadPieces);
		Assert.Equal(Queue.SelectMany(p => Children(p, g => g.CompareTag("building"))), RoadScene.buildingsMerge.buildings);
		Assert.Equal(Queue.SelectMany(p => Children(p, g => g.name != "Trigger" && !g.CompareTag("building"))), RoadScene.streetMerge.enviromentObjects);
		Assert.Equal(left.Concat(right), RoadScene.provisionalMerge.roadPieces);

		// Two right turns in a row: the road waits until the gull has turned right and left the
		// first corner, then goes on heading back.
		Fly(1.4f);
		Assert.Equal(7, Queue.Count);
		Fly(0.4f);
		Near(Vector3.right, RoadScene.gullControl.vectorDirection);
		Assert.Equal(new[] { "OffsetEnd", "RightCorner" }, Queue.Skip(7).Select(Kind));
		Near(new Vector3(300, 0, 20), Queue[7].transform.position);
		Near(Vector3.back, Queue[7].transform.forward);
		Assert.Equal(Queue, RoadScene.roadsMerge.roadPieces);
	}

	[Fact]
	public void ScriptedJunctionAndOffsetsKeepTheirKindBesideMoreStraights()
	{
		// Six straights, one junction and one offset of each end.
		Engine.BeginLoad();
		RoadScene.Build();
		GameObject straight = Generator.terrainPrefabs[0];
		Generator.terrainPrefabs = Enumerable.Range(1, 6).Select(n => n == 1 ? straight : Engine.Prefab(Object.Instantiate(straight))).ToArray();
		for (int n = 2; n <= 6; n++) Generator.terrainPrefabs[n - 1].name = "Road_Straight" + n;
		Engine.EndLoad();
		for (int i = 0; i < 8; i++) Engine.Step(frame);

		// Each is drawn from its own prefabs, so none falls back to a straight.
		Assert.Equal(new[] { "OffsetStart", "Junction", "OffsetEnd" }, Queue.Skip(3).Take(3).Select(Kind));
	}

	[Fact]
	public void ScriptUsedUpGivesRandomPieces()
	{
		RoadScene.Build();
		Engine.Step(frame);
		Generator.preScriptedPieces.Clear();
		for (int i = 0; i < 15; i++) Engine.Step(frame);

		// The road goes on with pieces of every kind drawn at random, never a corner or junction
		// straight after a corner or junction.
		string[] kinds = Queue.Select(Kind).ToArray();
		Assert.True(kinds.Length > 7, string.Join(" ", kinds));
		Assert.True(kinds.Skip(2).Distinct().Count() >= 3, string.Join(" ", kinds));
		string[] turns = { "LeftCorner", "RightCorner", "Junction" };
		for (int i = 1; i < kinds.Length; i++)
			Assert.False(turns.Contains(kinds[i]) && turns.Contains(kinds[i - 1]), string.Join(" ", kinds));
	}

	[Fact]
	public void TurnsPauseTheRoadAndOldPiecesAreRecycled()
	{
		Scene();
		// Two right corners: the road waits.
		Assert.Equal(7, Queue.Count);
		Generator.joining_pieces(false);
		Engine.Step(frame);
		Assert.Equal(7, Queue.Count);

		// While it waits a piece left behind sends the oldest piece back to the pool.
		GameObject oldest = Queue[0];
		Leave(Queue[2]);
		Assert.Equal(6, Queue.Count);
		Assert.True(Pooled(oldest));

		// Leaving a right corner takes one turn back: the road goes on to its next two right turns.
		Leave(Queue.Last());
		Engine.Step(frame);
		Assert.Equal(new[] { "OffsetEnd", "RightCorner" }, Queue.Skip(6).Select(Kind));
		Engine.Step(frame);
		Assert.Equal(8, Queue.Count);

		// The count stops at two: a left turn at two changes nothing, one right turn back lets it go on.
		Generator.increaseOrientationTurn();
		Generator.dicreaseOrientationTurn();
		Engine.Step(frame);
		Assert.Equal(9, Queue.Count);
	}

	[Theory]
	[InlineData("left", 1, true)]
	[InlineData("right", -1, true)]
	[InlineData("front", 0, true)]
	[InlineData("left", 1, false)]
	public void JunctionResolvesToTheRoadTaken(string way, int heading, bool buildings)
	{
		Scene(buildings);
		List<GameObject> main = Queue.ToList(), left = Generator.junctionLeft_provisionalQueue.ToList(), right = Generator.junctionRight_provisionalQueue.ToList();
		List<GameObject> taken = way == "left" ? left : way == "right" ? right : main;
		Vector3 junction = main[4].transform.position;
		RoadScene.gull.transform.position = way == "front" ? junction + new Vector3(55, 5, 0) : taken[2].transform.position;
		Engine.Step(frame);

		// The road taken is the road; the others go back to the pool; the side merges are cleared.
		Assert.Equal(taken, Queue);
		Assert.All(main.Concat(left).Concat(right).Except(taken), p => Assert.True(Pooled(p), p.name));
		Assert.Empty(Generator.junctionLeft_provisionalQueue);
		Assert.Empty(Generator.junctionRight_provisionalQueue);
		Assert.Empty(RoadScene.provisionalMerge.roadPieces);
		Assert.Empty(RoadScene.provisionalLeftMerge.buildings);
		Assert.Equal(Queue, RoadScene.roadsMerge.roadPieces);

		// A side road goes on along its heading (+z left, -z right), 60 past its last piece.
		if (way == "front") return;
		Vector3 last = Queue.Last().transform.position;
		Leave(Queue[0]);
		Near(new Vector3(0, 0, heading), Queue.Last().transform.forward);
		Assert.Equal(60 * heading, Queue.Last().transform.position.z - last.z, 3);
	}

	[Fact]
	public void PoolOutOfBuildingsOfEverySizeMakesMore()
	{
		RoadScene.Build();
		Generator.instantiateMoreWhenBuildingNotFinded = false;
		Engine.Step(frame);
		// No free building of any size is left.
		Generator.go_Pool.RemoveAll(g => g.CompareTag("building"));
		for (int i = 0; i < 7; i++) Engine.Step(frame);
		Assert.Equal(15, Generator.junctionRight_provisionalQueue.Count);
		Assert.All(Queue, p => Assert.NotEmpty(Children(p, g => g.CompareTag("building"))));
	}

	[Fact]
	public void LegacyGullMovesAndTurnsOnKeys()
	{
		Scene();
		seagull_legacy control = RoadScene.gullControl;
		Transform gull = RoadScene.gull.transform;
		Vector3 start = gull.position;

		// W flies ahead at the speed, A and D aside at half, A first; a turn waits a second.
		Input.SetKey(KeyCode.W, true);
		Input.SetKey(KeyCode.A, true);
		Input.SetKey(KeyCode.D, true);
		Input.SetKey(KeyCode.LeftArrow, true);
		Engine.Step(0.5f);
		Near(start + new Vector3(-15, 0, 30), gull.position);
		Near(Vector3.forward, control.vectorDirection);
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.A, false);
		Input.SetKey(KeyCode.D, false);

		// After a second the left arrow, ahead of the right one, turns it left.
		Input.SetKey(KeyCode.RightArrow, true);
		Engine.Step(0.6f);
		Near(Vector3.left, control.vectorDirection);
		Near(Vector3.forward, control.vectorLateralMovement);
		Near(Vector3.left, gull.forward);

		// Left held while facing left keeps the right arrow from acting; down alone turns it back.
		Engine.Step(1.1f);
		Near(Vector3.left, control.vectorDirection);
		Input.SetKey(KeyCode.LeftArrow, false);
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.DownArrow, true);
		Engine.Step(frame);
		Near(Vector3.back, control.vectorDirection);
		Near(Vector3.left, control.vectorLateralMovement);
	}

	[Fact]
	public void LevelGeneratorPiecesEach10AheadOnTheNewHeading()
	{
		int logged = Debug.lines.Count;
		RoadScene.Build();
		Engine.Step(frame);
		(string name, Vector3 at, Vector3 heading)[] section = {
			("Road_Straight", Vector3.zero, Vector3.forward),
			("Road_Corner_Left", new Vector3(0, 0, 10), Vector3.forward),
			("Road_Corner_Right", new Vector3(-10, 0, 10), Vector3.left),
			("Road_Junction_T", new Vector3(-10, 0, 20), Vector3.forward),
			("Road_Junction_X", new Vector3(-10, 0, 30), Vector3.forward) };
		foreach (var piece in section)
		{
			Transform t = GameObject.Find(piece.name + "(Clone)").transform;
			Near(piece.at, t.position);
			Near(piece.heading, t.forward);
		}
		Assert.Single(Debug.lines.Skip(logged), "RoadSection: Previous Road piece is null");
	}
}
