/*
 * Keeps a pooled pickup under this spawner, spawning a random one only when none exists or the
 * last one was deactivated.
 */
using UnityEngine;
using PathologicalGames;

public class PowerupSpawner : MonoBehaviour {

	public GameObject[] powerups;
	private GameObject powerup;
	
	private void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		if(powerup == null || !powerup.activeSelf)
		{
			CreateNewPowerup();
		}
	}
	
	private void CreateNewPowerup()
	{

		// The integer Range excludes its upper bound, so every index is valid.
		int powerUpRoll = Random.Range (0, powerups.Length); //Random power up
		powerup = PoolManager.Pools["Pickups"].Spawn (powerups[powerUpRoll].transform, transform.position, powerups[powerUpRoll].transform.rotation).gameObject;
		powerup.transform.parent = transform;
		powerup.GetComponent<Pickup>().Init(transform.position, 0.5f);
		powerup.SetActive(true);
	}
}
