/*
 * Builds an endless level from pooled module prefabs laid end to end along z, adding one each time
 * the main camera has moved the length of the newest module. A small state machine over mode and
 * modeSteps picks the prefab list, so town stretches can detour through a shopping center or a
 * sewer with fixed entry and exit pieces. Each Get...Module helper both picks a list and sets
 * lastLength, which Space uses to move lastSpawnPos by half a module before and after each pick.
 * Start derives the difficulty thresholds and calls Reset, which clears the pool and lays the
 * first modules.
 */
using UnityEngine;
using PathologicalGames;

public class ModuleSpawner : MonoBehaviour 
{
   private enum ModuleMode
    {
        Town,
        ShoppingCenter,
        Sewer
    }

	ModuleMode mode;

	/// <summary>
	/// Counts modules placed since the current mode began; SpawnModule and the Get...Module helpers
	/// key entry pieces, exit pieces and random picks off this value.
	/// </summary>
	int modeSteps;

	int highScore;

	public GameObject[] easyModules;
	public GameObject[] mediumModules;
	public GameObject[] hardModules;
	public GameObject[] veryHardModules;

	public GameObject[] steetEnd;
	
	public GameObject[] shoppingCenterModules;
	public GameObject[] shoppingCenterStart;
	public GameObject[] shoppingCenterEnd;

	public GameObject[] shortSewerModules;
	public GameObject[] mediumSewerModules;
	public GameObject[] longSewerModules;

	public GameObject[] sewerStart;
	public GameObject[] sewerEnd;

	public Transform modulesParent;

	public float spawnDistance;

	GameController gameController;

	float oldCameraZ;
	float currentCamDelta;
	Vector3 lastSpawnPos;
	float lastLength;

	public float difficultyPeakTime = 60F;
	float easyMargin;
	float normalMargin;
	float hardMargin;

	public float easyLength = 70F;
	public float mediumLength = 70F;
	public float hardLength = 120F;
	public float veryHardLength = 120F;

	public float sewerStartLength = 36F;
	public float shortSewerLength = 36F;
	public float mediumSewerLength = 53F;
	public float longSewerLength = 89F;

	public float shoppingCenterLength = 93.25F;
	public float shoppingCenterStartLength = 25.5F;



	public bool doTutorial;
	public GameObject[] tutorialModule;
	public float tutorialModuleLength;

	/// <summary>
	/// Kept in 0..1 by GetTownModule: easy picks lower it by 0.5 and medium or hard picks raise it.
	/// At 1 the next late-game town pick is forced easy.
	/// </summary>
	private float pressure;
	
	
	
	public GullBehaviour player;

	void Start()
	{
		// With the default peak of 60, easyMargin is 20 and normalMargin 40, both compared against
		// gameController.playTime.
		easyMargin = difficultyPeakTime / 3F;
		normalMargin = easyMargin * 2F;
		hardMargin = difficultyPeakTime;
		
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		
		Reset();
	}
	
	public void Reset()
	{
		PoolManager.Pools["Modules"].DespawnAll();
		
		mode = ModuleMode.Town;
		// Starting at 2 makes the first town pick random rather than a street end.
		modeSteps = 2;
		
		// Without the tutorial and with easyLength 70, the first module's centre lands at spawner
		// z + 45 + 35 here + 35 + 35 in SpawnModule = +150.
		lastSpawnPos = transform.position + new Vector3(0F, 0F, 45F);
		lastLength = easyLength;
		Space();
		
		if(doTutorial)
			SpawnTutorial();
		
	    for(int i=0; i < 2; i++)
	    {
	    	SpawnModule();
	    }
	}
	
	
	void Update () 
	{
		if(Camera.main == null) return;
		
		// oldCameraZ starts at 0, so the first frame counts the camera's whole z position as
		// movement.
		float delta = Camera.main.transform.position.z - oldCameraZ;
		
		currentCamDelta += delta;
		// Any overshoot past lastLength is dropped when the counter resets to 0.
		if(currentCamDelta >= lastLength)
		{
			SpawnModule();
			currentCamDelta = 0F;
		}
		
		oldCameraZ = Camera.main.transform.position.z;
		

	}
	
	void SpawnModule()
	{
		if(player == null)
		{
			GameObject playerObj = GameObject.FindGameObjectWithTag("seagull");
			if(playerObj != null) 
				player = playerObj.GetComponent<GullBehaviour>();
		}
		
		// First half of the gap is half the previous module's length, taken before a helper
		// overwrites lastLength.
		Space();
		

		
		GameObject[] typeList = null;
		
		int direction = 1;
		
		int moduleIndex = 0;
		
		switch(mode)
		{
		case ModuleMode.Town:
			typeList = GetTownModule();

			// Detours are only tried after normalMargin, while the player isn't boosting, and
			// after more than five town modules. Each roll is 1 in 15, since Random.Range(0, 15)
			// yields 0 to 14, and the shopping center is checked first.
			if(gameController.playTime > normalMargin && !player.IsBoosting)
			
			{

				if(Random.Range(0, 15) == 1 && modeSteps > 5)
				{
					mode = ModuleMode.ShoppingCenter;
					modeSteps = 0;
				}
				else if(Random.Range(0, 15) == 1 && modeSteps > 5)
				{
					mode = ModuleMode.Sewer;
					modeSteps = 0;
				}
			}
		
			// Right after a switch modeSteps is 0, so this call still places index 0 of the town
			// list already chosen. modeSteps 1 is the street end after a detour, turned 180
			// degrees.
			if(modeSteps > 1) 
			{
				moduleIndex = Random.Range(0, typeList.Length);
			}
			else if(modeSteps == 1)
			{
				direction = -1;
			}
			
			break;
		
		case ModuleMode.ShoppingCenter:
			typeList = GetShoppingCenterModule();
			// Shopping detour: step 1 street end, 2 start piece, 3 and 4 mall pieces, 5 end piece.
			// At step 5 the mode goes back to Town with modeSteps 0.
			if(modeSteps == 5)
			{
				mode = ModuleMode.Town;
				modeSteps = 0;
			}
			// Step 1 takes index 0 of the street-end list.
			if(modeSteps != 1)
			{
				moduleIndex = Random.Range(0, typeList.Length);
			}
			break;
			
		case ModuleMode.Sewer:
			typeList = GetSewerModule();
			
			// Sewer detour: 1 street end, 2 start, 3 a short piece, 4 to 9 random short or medium
			// pieces, 10 the end piece before returning to Town.
			if(modeSteps == 10)
			{
				mode = ModuleMode.Town;
				modeSteps = 0;
			}
			
			// Steps up to 3 use index 0 of their list.
			if(modeSteps > 3) 
			{
				moduleIndex = Random.Range(0, typeList.Length);
			}
			else
			{
				moduleIndex = 0;			
			}
			
			break;
		}
		
		// Second half of the gap is half the new length. Example: a 70 easy module after a 120
		// hard one sits 60 + 35 = 95 units further on.
		Space();	

		
		Transform newModule = null;
		// If the pool returns null the loop retries; only the first try uses the chosen index, and
		// later tries take a random index from the same list.
		do 
		{			
			newModule = PoolManager.Pools["Modules"].Spawn(typeList[moduleIndex].transform);
			moduleIndex = Random.Range (0, typeList.Length);
		}
		while(newModule == null);
		newModule.position = lastSpawnPos;
		newModule.parent = modulesParent;
		newModule.gameObject.SetActive(true);
		// Direction -1 turns the module 180 degrees about y and keeps the other axes.
		newModule.gameObject.transform.eulerAngles = new Vector3(newModule.transform.eulerAngles.x, direction == 1 ? 0 : 180,  newModule.transform.eulerAngles.z);
		// Incremented after placement, so the helpers on the next call see the new count.
		modeSteps++;
	}
	
	void SpawnTutorial()
	{
		// Gap after the previous piece, then half the tutorial length. lastLength stays the
		// tutorial's, so the next SpawnModule clears its other half.
		Space();
		lastLength = tutorialModuleLength;
		Space();
		
		Transform newModule = PoolManager.Pools["Modules"].Spawn(tutorialModule[0].transform);
		newModule.position = lastSpawnPos;
		newModule.parent = modulesParent;
		newModule.gameObject.transform.eulerAngles = new Vector3(newModule.transform.eulerAngles.x, 0,  newModule.transform.eulerAngles.z);
		newModule.gameObject.SetActive(true);
	}
	
	private GameObject[] GetTownModule()
	{
		// While modeSteps is 0 or 1 the result is steetEnd with easyLength.
		GameObject[] newModuleList = steetEnd;
		lastLength = easyLength;
		if(modeSteps > 1)
		{
		// listIndex runs 0 to 7. In the middle band 4 of 8 picks are easy; after normalMargin the
		// split is 3 easy, 2 medium and 3 hard, with all easy when pressure is full.
		int listIndex = Random.Range(0, 8);
		if(gameController.playTime < easyMargin)
		{
			newModuleList = easyModules;
		}
		else if(gameController.playTime < normalMargin)
		{
			if(listIndex < 4)
			{
				newModuleList = easyModules;
			}
			else
			{
				newModuleList = mediumModules;
			}
		}
		else 
		{

			if(listIndex < 3 || pressure >= 1F)
			{
				newModuleList = easyModules;
			}
			else if(listIndex < 5)
			{
				newModuleList = mediumModules;
			}
			else
			{
				newModuleList = hardModules;
			}
		}
		}
		// Example: four hard picks raise pressure 0.25 at a time to 1, forcing the next late pick
		// to be easy, which drops it to 0.5. A street end leaves pressure unchanged.
		if(newModuleList == easyModules)
		{
			lastLength = easyLength;
			pressure -= 0.5F;
		}
		else if(newModuleList == mediumModules)
		{
			lastLength = mediumLength;
			pressure += 0.1F;
		}
		else if(newModuleList == hardModules)
		{
			lastLength = hardLength;
			pressure += 0.25F;
		}

		pressure = Mathf.Clamp(pressure, 0, 1F);
		return newModuleList;
	}
	
	private GameObject[] GetSewerModule()
	{
		GameObject[] moduleList;
		
		// The street end uses easyLength; the start and end pieces both use sewerStartLength.
		if(modeSteps == 1)
		{
			lastLength = easyLength;
			moduleList = steetEnd;
		}
		else if(modeSteps == 2)
		{
			lastLength = sewerStartLength;	
			moduleList = sewerStart;
		}
		else if(modeSteps == 10)
		{
			lastLength = sewerStartLength;	
			moduleList = sewerEnd;
		}
		else if(modeSteps == 3)
		{
			lastLength = shortSewerLength;
			moduleList = shortSewerModules;
		}
		else
		{
			// Random.Range(0, 2) yields 0 or 1, so short and medium pieces are equally likely.
			int sewerModuleIndex = Random.Range(0, 2);
			
			if(sewerModuleIndex == 0)
			{
				moduleList = shortSewerModules;
				lastLength = shortSewerLength;
			}
			else 
			{
				moduleList = mediumSewerModules;
				lastLength = mediumSewerLength;
			}
			
		}	
		return moduleList;
	}
	

	private GameObject[] GetShoppingCenterModule()
	{
		GameObject[] moduleList;
		
		if(modeSteps == 1)
		{
			lastLength = easyLength;
			moduleList = steetEnd;

		}
		else if(modeSteps == 2)
		{
			// Start and end pieces share shoppingCenterStartLength.
			lastLength = shoppingCenterStartLength;	
			moduleList = shoppingCenterStart;
		}
		else if(modeSteps == 5)
		{
			lastLength = shoppingCenterStartLength;	
			moduleList = shoppingCenterEnd;
		}
		else
		{
			lastLength = shoppingCenterLength;
			moduleList = shoppingCenterModules;
		}
		
		return moduleList;
	}

	public void Space()
	{
		// Called twice per module, this puts each new centre half the previous length plus half
		// its own beyond the last one.
		lastSpawnPos.z += (lastLength / 2F);
	}

}
