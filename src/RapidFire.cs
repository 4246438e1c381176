/*
 * Runs a rapid-fire power-up. While it is enabled and the controller's PowerupTime is positive,
 * each Step rescans tagged NPCs, enemy birds, vehicles and Samps ahead of the gull, collects them
 * as targets and parents free crosshair objects to them. HandleShooting applies a cooldown, and
 * while Left Control or a touch in the input region is held, Fire sends one pooled homing bullet
 * per target, or one plain bullet when there are none, and charges PowerupTime. Crosshairs are
 * objects tagged Lockon, looked up two seconds after Start. A crosshair counts as free while it
 * has no parent, and clearCrosshairs frees those behind the gull, or all of them once PowerupTime
 * drops below 1.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class RapidFire : MonoBehaviour , IShooter, IPowerup
{
	float shotTime;
	public float shotDelay = 0.15f;
	int ammo;
	int maxAmmo;
	bool didShoot;
	bool isEnabled;
	List<GameObject> lockOnTargets;
	GameObject closestEnemy;
	public GameObject[] crosshairs;
  private Transform gullTransform;
	GullBehaviour gull;
	GameController gameController;
	private int powerupLevel;
 AudioController audioController;
	/// <summary>
	/// Local offset 1 unit behind a target along its own z. For targets facing -z it is negated, so
	/// in world terms it stays toward lower z, the gull's side, ignoring scale.
	/// </summary>
	Vector3 crosshairOffset = new Vector3(0,0,-1);
	/// <summary>
	/// Overwritten per vehicle in GetNearestEnemies: 5 units for names containing Truck, 2
	/// otherwise.
	/// </summary>
	Vector3 vehicleOffset = new Vector3(0,0,-2);
	public GameObject bullet;
	
	public RapidFire()
	{
	}
	
	void Awake()
	{
		powerupLevel = PlayerPrefs.GetInt("PowerupLevel_1");
		gameController =  GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
 		gull = gameController.player.GetComponent<GullBehaviour>();
		lockOnTargets = new List<GameObject>();
		maxAmmo = 999;
		ammo = maxAmmo;
	}
	
	void Start () 
	{
     gullTransform = gameController.player.transform;
		 audioController = AudioController.instance;
			// Until FindCrosshairs runs, crosshairs holds whatever the inspector assigned.
			Invoke("FindCrosshairs", 2F);
	}
		
	void FindCrosshairs()
	{
		crosshairs = GameObject.FindGameObjectsWithTag("Lockon");		
	}	

	public void Activate(bool Enabled)
	{
		isEnabled = Enabled;
	}

	public void Step ()
	{
		
		// While active, the target list is rebuilt every step, which also re-places crosshairs;
		// otherwise crosshairs are released.
		if(isEnabled == true && gameController.PowerupTime > 0F)
		{
			lockOnTargets = GetNearestEnemies();

			if(gameController.PowerupTime <= 0F) 
			{
				isEnabled = false;
			}
		}
		else
		{	
			clearCrosshairs();
		}
	}

	public void	 HandleShooting(Vector3 Owner, Quaternion ShootRotation, float Inertia, GameObject Crosshair, int MaxLockons, ref Rect InputRegion)
	{
		if(!isEnabled) 
			return;
	
		// Reset on each call, so DidShoot reflects only the latest call.
		didShoot = false;
		
		// Counts down on every call while enabled; with shotDelay 0.15, held input fires about
		// every 0.15 seconds.
		shotTime -= Time.deltaTime;
		
		if(CheckForInput(ref InputRegion) && shotTime <= 0) 
		{
			didShoot = true;
			Fire(Owner, ShootRotation, Inertia, Crosshair);
			
			shotTime = shotDelay;
		}
	}

	/// <summary>
	/// Reports 5 whatever ammo holds; the setter discards its value.
	/// </summary>
	public float Ammo {
		get {
			return 5;
		}

		set {
		}
	}

	public float MaxAmmo {
		get {
			return maxAmmo;
		}

		set {
		}
	}

  public bool DidShoot 
  {
		get 
    {
			return didShoot;
		}
	}
	
	public void Fire(Vector3 Origin, Quaternion ShootRotation, float Inertia, GameObject Crosshair)
	{
 		
		if(lockOnTargets.Count > 0)
		{
			// Origin is a local copy moved 1.5 on each pass, so bullets are staggered: with three
			// targets and origin z 10 they start at 11.5, 13 and 14.5.
			foreach(GameObject target in lockOnTargets)
			{
			    GameObject b = PoolManager.Pools["PlayerPoop"].Spawn(bullet.transform).gameObject;
				  PlayerBullet pb = b.GetComponent<PlayerBullet>();
				  pb.Init(Inertia);
          Origin.z += 1.5F;
				  pb.transform.position = Origin;
				  pb.transform.rotation = ShootRotation;
				  // Each bullet gets its own target. The list can include targets that received no
				  // crosshair because none was free.
				  pb.target = target;		
				AudioController.instance.playSoundEffect(SoundEffects.ShootPooSounds);
			}
		}
    else
    {
        GameObject b = PoolManager.Pools["PlayerPoop"].Spawn(bullet.transform).gameObject;
				 PlayerBullet pb = b.GetComponent<PlayerBullet>();
				  pb.Init(Inertia);
          Origin.z += 1.5F;
				  pb.transform.position = Origin;
				  pb.transform.rotation = ShootRotation;
    }
		// Costs 20 per trigger, however many bullets went out.
		gameController.PowerupTime -= 20;
	}
	
	private bool CheckForInput(ref Rect InputRegion)
	{	
		bool didHit = Input.GetKey(KeyCode.LeftControl);
		// The key or any touch inside the input region fires.
		for(int i = 0; i < Input.touchCount; i++)
		{
			didHit |= InputRegion.Contains(Input.touches[i].position);
		}	
		
		return didHit;
	}
	
	
	public List<GameObject> LockOn {
		get { return null; }
	}

	public float RechargeRate {
		get { return 1F; }
	}
	
	public bool Enabled 
	{
		get 
		{
			return isEnabled;
		}
	}

	/// <summary>
	/// Keeps the last NPC in array order that is within 50 units and ahead in z, without comparing
	/// distances.
	/// </summary>
	public GameObject GetNearestEnemy()
	{		
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("NPC");
		GameObject closest = null;
   	Vector3 position = gullTransform.position;
		
    foreach (GameObject go in gos)
     	{
		float distance =Vector3.Distance(position, go.transform.position);
        if (distance < 50F)
        {
        			if(go.transform.position.z > position.z)
        			{
               	closest = go;
        			}
        }
    		}
    return closest;
	}
	
	private GameObject returnNextCrosshair()
	{
		for(int i = 0; i < crosshairs.Length; i++)
		{
			if(crosshairs[i].transform.parent == null)
			{
				return crosshairs[i];
			}
		}
		return null;
	}
	
	private void clearCrosshairs()
	{
		for(int i = 0; i < crosshairs.Length; i++)
		{
				// Below 1 unit of PowerupTime every crosshair is detached and parked at the world
				// origin. Otherwise only those behind the gull are detached, after their parent
				// gets DetachCrosshairs.
				if(gameController.PowerupTime < 1F)
				{
		        crosshairs[i].transform.parent = null;
		        crosshairs[i].transform.position = new Vector3(0,0,0);
				}
				else if(crosshairs[i].transform.position.z < gullTransform.position.z)
				{
					if(crosshairs[i].transform.parent != null)
					{
						(crosshairs[i].transform.parent).gameObject.SendMessage("DetachCrosshairs", SendMessageOptions.DontRequireReceiver);
					}
					crosshairs[i].transform.parent = null;
				}
		}
	}

	public List<GameObject> GetNearestEnemies()
	{	
    GameObject[] sampmodels = null;
    GameObject[] npcmodels = null;
    GameObject[] birdsmodels = null;
    GameObject[] vehicleModels = null;
		sampmodels = GameObject.FindGameObjectsWithTag("Samps");
		npcmodels = GameObject.FindGameObjectsWithTag("NPC");
		vehicleModels = GameObject.FindGameObjectsWithTag("Vehicle");
		List<GameObject> closest = new List<GameObject>();
		// Frees crosshairs left behind before handing them out again.
		clearCrosshairs();
   	Vector3 position = gullTransform.position;
		NPCBehaviour npcBehaviour;

		   	foreach(GameObject go in npcmodels)
		   	{
		float distance =Vector3.Distance(position, go.transform.position);
        if (distance < 50F)
        {
        			if(go.transform.position.z > position.z)
        			{
								 npcBehaviour = go.GetComponent<NPCBehaviour>();
								// NPCs already hit are skipped entirely: neither targeted nor
								// marked.
								if (npcBehaviour.hit)
									continue;
               	closest.Add(go);
		        		// Targets are added even when no crosshair is free. A child named CH
		        		// counts as an attached crosshair, so a target keeps the one it has.
		        		GameObject crosshair = returnNextCrosshair();

				    		if(crosshair != null && !go.transform.FindChild("CH")) 
				    		{
				    			crosshair.transform.parent = go.transform;
					    		// Exact comparison: only targets facing straight down -z get the
					    		// mirrored offset.
					    		if(go.transform.forward.z == -1)
					    		{
					    			crosshair.transform.localPosition = -crosshairOffset;
					    		}
					    		else
					    		{
					    			crosshair.transform.localPosition = crosshairOffset;
					    		}
				    		} 
               
        			}
        }
		}

		// Birds are only targeted when not inside, within 40 units and more than 1 unit ahead. A
		// bird that already has a CH child gets it re-positioned on each step.
		if(!gameController.isInside)
		{
	    birdsmodels = GameObject.FindGameObjectsWithTag("EnemyBird");
		foreach(GameObject go in birdsmodels)
     	{
		float distance =Vector3.Distance(position, go.transform.position);
        if (distance < 40F)
        	{
        		if(go.transform.position.z > position.z + 1)
     			{
	   				closest.Add(go);
		        	GameObject crosshair = returnNextCrosshair();

				   		if(crosshair != null && !go.transform.FindChild("CH")) 
				   		{
				  			crosshair.transform.parent = go.transform;
				   			if(go.transform.forward.z == -1)
				   			{
				   				crosshair.transform.localPosition = -crosshairOffset;
				   			}
				   			else
				   			{
				   				crosshair.transform.localPosition = crosshairOffset;
				   			}
				  		} 
				  		else if(go.transform.FindChild("CH"))
				  		{
				  			Transform crosshair_2 = go.transform.FindChild("CH");
				  			if(go.transform.forward.z == -1)
				   			{
				   				crosshair_2.transform.localPosition = -crosshairOffset;
				   			}
				   			else
				   			{
				   				crosshair_2.transform.localPosition = crosshairOffset;
				   			}
				  		}
          		}
        	}
		}
		}

		   	foreach(GameObject go in vehicleModels)
		   	{

			float distance =Vector3.Distance(position, go.transform.position);
        if (distance < 50F)
        {
        			// Objects whose names contain Coll are left out.
        			if(go.transform.position.z > position.z && !go.name.Contains("Coll"))
        			{
               	closest.Add(go);
		        		GameObject crosshair = returnNextCrosshair();

				    		if(crosshair != null && !go.transform.FindChild("CH")) 
				    		{
				    			crosshair.transform.parent = go.transform;
				    			if(go.name.Contains("Truck"))
				    			{
				    				vehicleOffset = new Vector3(0,0,-5);
				    			}
				    			else
				    			{
				    				vehicleOffset = new Vector3(0,0,-2);
				    			}

					    		if(go.transform.forward.z == -1)
					    		{
					    			crosshair.transform.localPosition = -vehicleOffset;
					    		}
					    		else
					    		{
					    			crosshair.transform.localPosition = vehicleOffset;
					    		}
				    		} 
               
        			}
        }
		}

	   	foreach(GameObject go in sampmodels)
	   	{
		float distance =Vector3.Distance(position, go.transform.position);
        if (distance < 40F)
        {
        			// Samps use range 40 and always the unmirrored offset. AttachCrosshairs is
        			// sent without DontRequireReceiver, so Unity logs an error if nothing on the
        			// target handles it.
        			if(go.transform.position.z > position.z && !go.name.Contains("Coll"))
        			{
               	closest.Add(go);	
		        		GameObject crosshair = returnNextCrosshair();

				    		if(crosshair != null && !go.transform.FindChild("CH")) 
				    		{
				    			crosshair.transform.parent = go.transform;
					   			go.SendMessage("AttachCrosshairs");
				    			crosshair.transform.localPosition = crosshairOffset;
				    		} 
        			}
        }
		}
   			return closest;
	}
}
