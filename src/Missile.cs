using UnityEngine;

/// <summary>
/// A missile (tag "Missile") that MissileSpawner places ahead of the gull and resets: it flies
/// straight at where the gull was, and one that gets past the gull counts as dodged.
/// </summary>
public class Missile : MonoBehaviour {

	public float speed = 30f;

	private Transform gull;
	private bool passedGull;

	/// <summary>
	/// Sent by MissileSpawner after placing and activating the missile.
	/// </summary>
	void Reset () {
		gull = GameObject.FindGameObjectWithTag("seagull").transform;
		transform.LookAt(gull);
		passedGull = false;
	}

	void Update () {
		if(gull == null) return;

		transform.position += transform.forward * (speed * Time.deltaTime);

		// Counted once, when its z falls behind the gull's.
		if(!passedGull && transform.position.z < gull.position.z) {
			passedGull = true;
			GameObject.Find("Missions").GetComponent<Missions>().DodgeMissiles(gameObject.name);
		}
	}

	/// <summary>
	/// Sent by SwitchOffMissile when the gull goes inside.
	/// </summary>
	void switchOffMissile () {
		gameObject.SetActive(false);
	}
}
