using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pools count instances per scenery type and fills each layer forward until its end reaches camera
/// z plus spawnDistance.
/// </summary>
public class SpawnScenery : MonoBehaviour {
    Camera mainCamera;
	Transform floor;
	
	[System.Serializable]
	public class SceneryType
	{
		public string name;
		public GameObject obstacle;
		public float density;
		public Vector2 position;
		public bool needsFlip;
		public float length;
		public int count;
        public float frequencyLimit;
        /// <summary>
        /// Far-edge z of this type's latest placement. Every layer that uses the type shares it.
        /// </summary>
        public float LastSpawned {get;set;}
        List<GameObject> list;
        public List<GameObject> List {get{return list;}}
        
        public SceneryType()
        {
            list = new List<GameObject>();
        }
	}
	
	//This allows you to pick the types of scenery sits among the list of scenery objects in your scene level
	public SceneryType[] scenery;
	
	[System.Serializable]
	public class SceneryLayer
	{
		public string name;
		public int[] sceneries;
		/// <summary>
		/// Multiplies the type's x position, so one type can sit on either side of the road.
		/// </summary>
		public int side;
        /// <summary>
        /// Starts at 0, so the first frames fill each layer from z 0 forward.
        /// </summary>
        public float LastPlaced {get;set;}
	}
	
	public SceneryLayer[] layers;
	Transform sceneryParent;
	public float spawnDistance;
	
	float oldCameraZ;
	
	void Awake () {
        //grab the main camera to check the farclipping distance
        mainCamera = GameObject.Find("player_Camera").GetComponent<Camera>();
		floor = GameObject.Find ("Floor_2").transform;
		sceneryParent = GameObject.Find ("Scenery").transform;
		

        //Create builds of the different types of scene then put them in a stack to sit and wait for active duty
        for (int i = 0; i < scenery.Length; i++)
        {
            //Stack up the scene types to be populated
            for (int j = 0; j < scenery[i].count; j++)
            { 
                GameObject scene = Instantiate(scenery[i].obstacle) as GameObject;
                scene.SetActive(false);
                scene.gameObject.transform.parent = sceneryParent;
                scenery[i].List.Add(scene);
            }
        }
		
		//Now to set the camera near far clipping as the initial spawning point
		oldCameraZ = mainCamera.transform.position.z + mainCamera.farClipPlane;

    }
	
	void Update () {
		//Take this frame's position then set a new spawn location beyond the farClipping boundary furthest visible to camera
		float cameraZ = mainCamera.transform.position.z + spawnDistance;
		
		//place off-screen scenery on this frame to match the last ones placed.
		for (int i = 0; i < layers.Length; i++)
		{
			CheckLayer(i, cameraZ);
		}
		
		//Now set the last camera position to match this frames for the next sweep
		oldCameraZ = cameraZ;
	}
	
	/// <summary>
	/// Densities are summed as running weights against one roll, e.g. 0.3 and 0.7 with a roll of
	/// 0.5 qualify the second entry. A roll above the total places nothing, and the layer tries
	/// again next frame.
	/// </summary>
	void CheckLayer(int LayerIndex, float Clip)
	{
		//Look for an empty space behind the farClip and build on forwards.
		if (layers[LayerIndex].LastPlaced < Clip)
		{
			int sceneIndex = 0;
			float density = 0;
			float rand = Random.Range (0.0f, 1.0f);
			
			for (int i = 0; i < layers[LayerIndex].sceneries.Length; i++)
			{
				//See if this sceneries random float matches the density of that scenery type and if it does call it to be constructed behind the farClip line.
				sceneIndex = layers[LayerIndex].sceneries[i];
				density += scenery[sceneIndex].density;
				if (rand <= density)
				{
                     //skip this building type if it is too soon since the last spawn
                     if(scenery[sceneIndex].frequencyLimit!= 0 && scenery[sceneIndex].LastSpawned + scenery[sceneIndex].frequencyLimit > Clip)
                     {
                         break;
                     }
                     
					Spawn(layers[LayerIndex], sceneIndex, layers[LayerIndex].side);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns false when every pooled instance of the type is active. LastPlaced is then left
	/// unchanged.
	/// </summary>
	bool Spawn(SceneryLayer Layer, int SceneryIndex, int Sign)
	{
		//Find the details of the particular type of scenery and place it behind the farClip and store it to inform where to place the next scenery sweep.
		SceneryType sceneryType = scenery[SceneryIndex];
		Vector3 position = sceneryType.position;
		position.x *= Sign;
		// Centres the object half its length past the layer's end, e.g. LastPlaced 100 and length
		// 20 give z 110, then LastPlaced becomes 120.
		position.z = Layer.LastPlaced + sceneryType.length / 2;
		
        List<GameObject> sceneryStack = sceneryType.List;
		
		for (int i = 0; i < sceneryStack.Count; i++)
		{
			if (!sceneryStack[i].gameObject.activeSelf)
			{
				sceneryStack[i].gameObject.SetActive(true);
				sceneryStack[i].transform.position = position;
				// Reset to the prefab's rotation on each reuse so the flip below never stacks.
				sceneryStack[i].transform.eulerAngles = sceneryType.obstacle.transform.eulerAngles;
				
				if (sceneryType.needsFlip && position.x > 0)
				{
					sceneryStack[i].transform.Rotate(0, -180, 0, Space.World);
				}
				
				Layer.LastPlaced = position.z + sceneryType.length / 2;
                sceneryType.LastSpawned = Layer.LastPlaced;
				return true;
			}
		}
		
		return false;
	}
}
