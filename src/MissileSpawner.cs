/*
 * Spawns missiles from a fixed pool in front of the seagull, paced by how far the main camera
 * travels along z. Once playTime reaches startTime, Update adds up camera z movement. When that
 * total passes frequency, and spawning is allowed outside boost and game over, it starts a spawn
 * burst and picks a new random threshold. The static spawningAllowed flag is shared by every
 * instance and is checked again for each missile.
 */
using UnityEngine;
using System.Collections;

public class MissileSpawner : MonoBehaviour {
	private Transform gullTransform;
	private Transform myTransform;
	public float frequency = 0;
	public float minFrequency; 
	public float maxFrequency;
	public float increaseRate = 10f;
	public Camera mainCamera;
	public GameObject[] missileObjects = new GameObject[6];
	public float multiSpawnGap = 1f;
	public GameObject seagull;
	public float startTime = 90f;

	private float camDelta = 0;
	private float oldCamZ = 0;
	private GameController gameController;

	private bool hasSpawnedOnce = false;

	public static bool spawningAllowed = true;

	void Awake()
	{
		if(seagull != null)
		{
			gullTransform = seagull.transform;
		}
	}

	void Start ()
	{
		myTransform = transform;
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

		oldCamZ = 0;
		camDelta = 0;
		mainCamera = Camera.main;
	}

	public static void ToggleSpawning(bool spawningValue)
	{
		spawningAllowed = spawningValue;
	}

	void switchOffMissile(GameObject missileObject)
	{
		missileObject.SendMessage("switchOffMissile");
	}

	public static void ResetSpawning()
	{
		spawningAllowed = true;
	}

	void Update () 
	{
		if(gameController.playTime < startTime)
		{
			return;
		}

		// oldCamZ starts at 0, so the first counted frame adds the camera's full z position.
		camDelta += mainCamera.transform.position.z - oldCamZ;

		if (camDelta > frequency && spawningAllowed && !gameController.isInBoost && !gameController.isGameOver) 
		{
			StartCoroutine(decideSpawnAmount());
			camDelta = 0;
			// The upper bound drops by 10 per spawn until it is no longer above the minimum, e.g.
			// min 100, max 125 → 115 → 105 → 95.
			if(maxFrequency > minFrequency)
			{
				maxFrequency -= 10f;
			}
			frequency = Random.Range(minFrequency, maxFrequency);
		}
		oldCamZ = mainCamera.transform.position.z;
	}

	IEnumerator decideSpawnAmount()
	{
		if(hasSpawnedOnce)
		{
			// The integer Range excludes 8, giving 1–7; the loop runs while numtoSpawn >= 0, so it
			// spawns 2–8 missiles.
			int numtoSpawn = Random.Range(1,8);
			while(numtoSpawn >= 0)
			{
				SpawnMissile();
				numtoSpawn--;
				yield return new WaitForSeconds(multiSpawnGap);
			}
		}
		else
		{
			SpawnMissile();
			hasSpawnedOnce = true;
		}
		yield return null;
	}

	void SpawnMissile()
	{
		// If every missile is already active, nothing spawns.
		for (int i = 0; i < missileObjects.Length; i++) 
		{
			//Finds a free missile in this list and activates it.
			if (!missileObjects [i].activeSelf && spawningAllowed) 
			{
				// Detaching first makes the world position below independent of any former parent.
				missileObjects [i].transform.parent = null;
				missileObjects [i].transform.position = new Vector3(gullTransform.position.x,gullTransform.position.y,gullTransform.position.z + 125f);
				missileObjects [i].SetActive (true);
				missileObjects [i].SendMessage ("Reset");

				//Make sure another of the missiles don't spawn
				break;
			}
		}
	}
}
