using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Merge spawner of the road generator (objects "spawn_mesh", "spawn_mesh_buildings",
/// "spawn_mesh_streetStuff", ...): keeps the road pieces, buildings and street objects it merges.
/// Drawing them as one mesh is the renderer's.
/// </summary>
public class MeshMergerSpawn : MonoBehaviour {

	#region Merged_Lists
	public List<GameObject> roadPieces = new List<GameObject>();
	public List<GameObject> buildings = new List<GameObject>();
	public List<GameObject> enviromentObjects = new List<GameObject>();
	#endregion Merged_Lists

	#region Merge
	/// <summary>
	/// Merges the road pieces themselves, each with its own children.
	/// </summary>
	public void mergeListWithChilds(List<GameObject> pieces) {
		roadPieces.AddRange(pieces);
	}

	/// <summary>
	/// Merges the active buildings (children tagged "building") standing on the road pieces.
	/// </summary>
	public void mergeListWithBuildings(List<GameObject> pieces) {
		foreach(GameObject piece in pieces) {
			foreach(Transform child in piece.transform) {
				if(child.gameObject.activeSelf && child.gameObject.CompareTag("building")) {
					buildings.Add(child.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Merges the active street objects (bin, hydrant, motorbike, tree, signPost, trafficSignal)
	/// placed on the road pieces.
	/// </summary>
	public void mergeListWithEnviromentObjects(List<GameObject> pieces) {
		foreach(GameObject piece in pieces) {
			foreach(Transform child in piece.transform) {
				string objectName = child.name.Replace("(Clone)", "");
				if(child.gameObject.activeSelf && System.Enum.IsDefined(typeof(terrainDynamicGenerator.enviromentStuff), objectName)) {
					enviromentObjects.Add(child.gameObject);
				}
			}
		}
	}
	#endregion Merge

	#region Clear
	/// <summary>
	/// Forgets the merged pieces before a new merge.
	/// </summary>
	public void clearList() {
		roadPieces.Clear();
		buildings.Clear();
		enviromentObjects.Clear();
	}

	/// <summary>
	/// Removes the merged result (the provisional junction roads once resolved): nothing of it is
	/// left to draw.
	/// </summary>
	public void clean() {
		clearList();
	}
	#endregion Clear
}
