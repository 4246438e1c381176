using UnityEngine;

/// <summary>
/// Added by SpawnModule to each dynamic child of a module: remembers the child's start state and
/// puts it back when the module returns to its pool.
/// </summary>
public class ChildSpawn : MonoBehaviour {

	private bool startActive;
	private Transform startParent;
	private Vector3 startPosition;
	private Quaternion startRotation;

	void Awake () {
		startActive = gameObject.activeSelf;
		startParent = transform.parent;
		startPosition = transform.localPosition;
		startRotation = transform.localRotation;
	}

	/// <summary>
	/// Back under its group, at its start place, active as it began. A child that never woke (hidden
	/// in the module) is still as it began and stays where it is.
	/// </summary>
	public void Spawn () {
		if (startParent == null) return;
		transform.parent = startParent;
		transform.localPosition = startPosition;
		transform.localRotation = startRotation;
		gameObject.SetActive(startActive);
	}
}
