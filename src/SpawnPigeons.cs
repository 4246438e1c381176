using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one pooled instance per group type and activates an idle one each time the camera has
/// moved forward more than frequency units.
/// </summary>
public class SpawnPigeons : MonoBehaviour
{
    public Camera mainCamera;
    public float frequency;
    public float increaseRate = 10f;
    public float minFrequency;
    public float maxFrequency;
    public BirdGroup[] groupTypes; //These are the different types of birds that can pass by

	public Transform player;
    public Transform birdsParent; //This is the folder that the birds will be placed within this game scene. Helps keep the scene heirachy tidy.
    List<BirdGroup> murders; //This is the instantiated group of birds created to be dropped when the level loads 

    float camDelta;
    float oldCamZ;
    
    //attempting to make birds spawning a static value.
    static bool spawningAllowed = true;

    // Use this for initialization
    void Start()
    {
        //Here we instantiate our set GameObjects for our murder of birds.
        murders = new List<BirdGroup>();

        for (int i = 0; i < groupTypes.Length; i++)
        {
			BirdGroup birdGroup = Instantiate (groupTypes [i]) as BirdGroup;
			//In order toclone an object it must already be in the scene. We hide it by toggling the active setting to false.
			birdGroup.gameObject.SetActive (false);
            
            birdGroup.gameObject.transform.parent = birdsParent; //By assigning our new transform to the birdsParent we place it within the hierarchy group of that same name.
            
            murders.Add(birdGroup); //If we didn't place it in this list obstacle wouldn't be freed to continuously spawn.
        }

		// Needs an object tagged GameController with a GameController component, and overwrites
		// any player set in the inspector.
		player = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController>().player.transform;
        
        // shuffle murders
        murders.Shuffle();

        mainCamera = Camera.main;
        // The first Update adds the camera's z minus this value to camDelta.
        oldCamZ = -3f;
        camDelta = 0;
    }

	void Update()
	{
		
		//This makes 1 murder spawn per frequency distance unit as timing for these events may be affected by frame rate in Update so Clamp inbetween.
		camDelta += mainCamera.transform.position.z-oldCamZ;
		
		// camDelta keeps growing while spawning is off, so a group spawns on the first frame
		// spawning is allowed again if the threshold was already passed.
		if(camDelta > frequency && spawningAllowed)
		{
			SpawnMurder(mainCamera.transform.position.z + mainCamera.farClipPlane); //This clipping plane value squares us to the camera view at furthest distance.
            camDelta = 0; //Here we reset the camDelta value which as this is within the IF statement once this happens the next murder will only spawn once it is triggered again.
            
            // The upper bound drops by 10 per spawn until it is no longer above minFrequency, e.g.
            // min 40 and max 100 stop shrinking after six spawns.
            if(maxFrequency> minFrequency)
            {
                maxFrequency-= 10f;
            }
            
            frequency = Random.Range (minFrequency, maxFrequency);
        }

		oldCamZ = mainCamera.transform.position.z;
    }
    
    /// <summary>
    /// The flag is static, so it affects every spawner and keeps its value across scene loads until
    /// ResetSpawning.
    /// </summary>
    public static void ToggleSpawning(bool spawningValue)
    {
        SpawnPigeons.spawningAllowed = spawningValue;
    }
    
    public static void ResetSpawning()
    {
        SpawnPigeons.spawningAllowed = true;
    }

    /// <summary>
    /// Only the first inactive group in list order is used. If all are active nothing spawns, yet
    /// Update still resets camDelta.
    /// </summary>
    public void SpawnMurder(float SpawnZ)
    {
        for (int i = 0; i < murders.Count; i++)
        {
            
            if (!murders[i].gameObject.activeSelf)
            {
                // Groups always appear at x 0, 70 units ahead of the player.
                Vector3 position = new Vector3(0, 6.5f, player.position.z + 70);
                Quaternion rotation = Quaternion.identity;
                
                rotation = Quaternion.Euler(0, 0, 0);
                // Groups whose name lacks "Crow" fly lower, at 1.5 instead of 6.5.
                if(!murders[i].name.Contains("Crow"))
                {
                    position.y = 1.5f;
                }
                
                //And finally here we revive our newly built murder only to out it to sleep at it's spawn point.
                murders[i].gameObject.SetActive(true);
                murders[i].Initialise(position, rotation);
                break;
            }
            //In the event that the murder is one still on it's travels then this search for a disabled murder continues to the next in the list.
        }
    }
}
