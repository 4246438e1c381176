/*
 * Each time an object tagged "seagull" exits this trigger collider, joining_pieces(true) is called
 * on the generator tagged "terrainSpawn".
 */
using UnityEngine;

public class piecesTrigger : MonoBehaviour {

	terrainDynamicGenerator spawn;
	
	// Use this for initialization
	void Start () {
		print ("piecesTrigger Class Working");
		spawn = GameObject.FindGameObjectWithTag ("terrainSpawn").GetComponent<terrainDynamicGenerator> ();
	}


	void OnTriggerExit(Collider other) {
		if (other.CompareTag ("seagull")) {
			spawn.joining_pieces(true);
		}
	}

}
