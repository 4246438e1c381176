/*
 * Builds a chain of road pieces at scene start. LevelGenerator makes one RoadSection per road
 * type, links each one to the last piece in its list, and then asks it to place itself. Each
 * RoadSection loads and instantiates its prefab from Resources when it is constructed.
 * PlaceRoadAtEndOfPiece then turns and moves that object relative to the previous piece's object,
 * so PreviousRoad must be set before placing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelGenerator : MonoBehaviour {

	private List<RoadSection> _roads = new List<RoadSection>();

	void Start () 
	{
		print ("LevelGenerator Class Working");

		GenerateCitySectionMacro();
	}
	

	void Update () {
	}

	void GenerateCitySectionMacro()
	{
		// Enum.GetValues yields the members in value order, so one pass chains five pieces:
		// straight, left corner, right corner, T junction, then X junction.
		foreach (RoadSection.RoadType roadType in Enum.GetValues(typeof(RoadSection.RoadType)))
			GenerateRoadPiece (roadType);
	}

	void GenerateRoadPiece(RoadSection.RoadType roadType)
	{
		RoadSection road = new RoadSection (roadType);

		// The first piece has no predecessor, so its placement call only logs and leaves the
		// object where Instantiate put it.
		if (_roads.Count > 0)
			road.PreviousRoad = _roads [_roads.Count - 1];

		road.PlaceRoadAtEndOfPiece ();

		_roads.Add (road);
	}
}

public class RoadSection
{
	public enum RoadType { STRAIGHT, CORNERLEFT, CORNERRIGHT, JUNCTION_T, JUNCTION_X }
	public enum RoadDirection { NORTH, EAST, SOUTH, WEST }

	private GameObject _roadPiece;
	private RoadDirection _roadDirection;
	private RoadType _roadType;
	private Vector3 _position;
	private RoadSection _previousRoad;

	private readonly string PATH_ROADSTRAIGHT = "Generator/Roads/Road_Straight";
	private readonly string PATH_ROADCORNERLEFT = "Generator/Roads/Road_Corner_Left";
	private readonly string PATH_ROADCORNERRIGHT = "Generator/Roads/Road_Corner_Right";
	private readonly string PATH_ROADJUNCTIONX = "Generator/Roads/Road_Junction_X";
	private readonly string PATH_ROADJUNCTIONT = "Generator/Roads/Road_Junction_T";

	public RoadSection()
	{
		_position = Vector3.zero;
		_roadDirection = RoadDirection.NORTH;

		BuildRoadObject ();
	}

	public RoadSection(RoadType type)
	{
		_position = Vector3.zero;
		_roadType = type;

		BuildRoadObject ();
	}

	public RoadSection(Vector3 position, RoadType type)
	{
		_position = position;
		_roadType = type;

		BuildRoadObject ();
	}

	#region Properties

	public Vector3 Position
	{
		get { return _position; }

		set { _position = value;
			if (_roadPiece != null)
				_roadPiece.transform.position = _position;}
	}

	public RoadSection PreviousRoad
	{
		get { return _previousRoad; }
		set { _previousRoad = value; }
	}

	public RoadDirection Direction
	{
		get{ return _roadDirection; }
	}

	#endregion

	#region Private Methods

	private void BuildRoadObject()
	{
		switch (_roadType) 
		{
		// Any type without its own case falls to this default and loads the straight prefab;
		// STRAIGHT relies on this.
		default :
			_roadPiece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(PATH_ROADSTRAIGHT));
			break;
		case RoadType.CORNERLEFT:
			_roadPiece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(PATH_ROADCORNERLEFT));
			break;
		case RoadType.CORNERRIGHT:
			_roadPiece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(PATH_ROADCORNERRIGHT));
			break;
		case RoadType.JUNCTION_T:
			_roadPiece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(PATH_ROADJUNCTIONT));
			break;
		case RoadType.JUNCTION_X:
			_roadPiece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(PATH_ROADJUNCTIONX));
			break;
		}
	}

	#endregion

	public void PlaceRoadAtEndOfPiece()
	{
		if (_previousRoad == null)
		{
			Debug.Log ("RoadSection: Previous Road piece is null");
			return;
		}

		// Start from the previous piece's world rotation. A corner adds a quarter turn about its
		// own up axis, while straights and junctions keep the heading.
		Quaternion roadDirection = _previousRoad._roadPiece.transform.rotation;

		if (_previousRoad._roadType == RoadType.CORNERLEFT)
			roadDirection *= Quaternion.AngleAxis (-90, Vector3.up); 
		else if (_previousRoad._roadType == RoadType.CORNERRIGHT)
			roadDirection *= Quaternion.AngleAxis (90, Vector3.up);

		// The rotation must be set before the next line, because the offset uses this piece's new
		// forward. Example: a CORNERRIGHT predecessor at the origin facing +Z gives a yaw of 90
		// and forward +X, so this piece lands at (10, 0, 0).
		_roadPiece.transform.rotation = roadDirection;
		_roadPiece.transform.position = _previousRoad._roadPiece.transform.position + _roadPiece.transform.forward * 10;
	}
}
