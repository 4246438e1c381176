/*
 * When a collider whose name contains "gull" enters, sets the shared spawning flag of both the
 * missile and pigeon spawners to spawningValue; enabling also clears the controller's isInside
 * flag.
 */
using UnityEngine;

public class SpawningAllowedTrigger : MonoBehaviour {

    public bool spawningValue;

    GameController gameController;

	// Use this for initialization
	void Start () {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains("gull"))
        {
            if (spawningValue)
            {
                gameController.isInside = false;
            }

            MissileSpawner.ToggleSpawning(spawningValue);
            SpawnPigeons.ToggleSpawning(spawningValue);
        }
    }
}
