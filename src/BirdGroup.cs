using UnityEngine;

/// <summary>
/// A group of enemy birds that SpawnPigeons reuses: Initialise places it and brings its pigeons
/// back; when the last living one is shot the group goes inactive, free for the next spawn.
/// </summary>
public class BirdGroup : MonoBehaviour {

	private Pigeon[] pigeons;
	private Vector3[] startPositions;
	private Quaternion[] startRotations;

	private int livingBirds;

	void Awake () {
		// Taken once, while the pigeons are still children: a dying pigeon unparents itself.
		pigeons = GetComponentsInChildren<Pigeon>(true);
		startPositions = new Vector3[pigeons.Length];
		startRotations = new Quaternion[pigeons.Length];

		for(int i = 0; i < pigeons.Length; i++) {
			startPositions[i] = pigeons[i].transform.localPosition;
			startRotations[i] = pigeons[i].transform.localRotation;
		}
	}

	/// <summary>
	/// Places the group and puts every pigeon back in it, active, shown and hittable, at its
	/// start place.
	/// </summary>
	public void Initialise (Vector3 position, Quaternion rotation) {
		transform.position = position;
		transform.rotation = rotation;

		for(int i = 0; i < pigeons.Length; i++) {
			Transform pigeon = pigeons[i].transform;
			pigeon.parent = transform;
			pigeon.localPosition = startPositions[i];
			pigeon.localRotation = startRotations[i];
			pigeon.gameObject.SetActive(true);

			// Undoes what Pigeon.Die switched off; Reset clears its dead flag.
			foreach(Renderer r in pigeon.GetComponentsInChildren<MeshRenderer>(true)) r.enabled = true;
			foreach(Collider c in pigeon.GetComponentsInChildren<Collider>(true)) c.enabled = true;
			pigeon.SendMessage("Reset");
		}

		livingBirds = pigeons.Length;
	}

	/// <summary>
	/// Sent by a pigeon as it is shot, with its position.
	/// </summary>
	void decreaseLivingBirds (Vector3 position) {
		livingBirds--;

		if(livingBirds <= 0) {
			gameObject.SetActive(false);
		}
	}
}
