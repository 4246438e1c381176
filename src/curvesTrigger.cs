/*
 * When an object tagged "seagull" leaves this trigger, the terrain generator found by the
 * "terrainSpawn" tag is told to change its turn orientation, depending on the parent's tag.
 */
using UnityEngine;

public class curvesTrigger : MonoBehaviour {

	terrainDynamicGenerator spawn;

	// Use this for initialization
	void Start () {
		print ("curvesTrigger Class Working");
		spawn = GameObject.FindGameObjectWithTag ("terrainSpawn").GetComponent<terrainDynamicGenerator> ();
	}


	void OnTriggerExit(Collider other) {
		if (other.CompareTag ("seagull")) {
			// Only a parent tagged leftTurn or rightTurn causes a call; any other parent tag does
			// nothing.
			if (gameObject.transform.parent.tag == "leftTurn") {
				spawn.increaseOrientationTurn ();
			} else if (gameObject.transform.parent.tag == "rightTurn") {
				spawn.dicreaseOrientationTurn ();
			}
		}
	}
}
