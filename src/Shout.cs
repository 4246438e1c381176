/*
 * Runs a screech power-up. While it is enabled, holding Left Control fires at most once per
 * shotDelay. Each shot instantiates a Screech bullet from Resources and a shout particle effect
 * attached to the gull, and charges the shared PowerupTime. Step switches the power off and
 * destroys the latest effect once PowerupTime falls below 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Shout : MonoBehaviour , IShooter, IPowerup
{
	float shotTime;
	public float shotDelay = 1.5f;
	int ammo;
	int maxAmmo;
	bool didShoot;
  GullBehaviour player;
	GameObject fx_shout;
	ParticleSystem particles;
	bool isEnabled;
	GameController gameController;
	private int powerupLevel;
 	AudioController audioController;
		
	public Shout()
	{
	}
	
	void Awake()
	{
 		player = GameObject.FindGameObjectWithTag("seagull").GetComponent<GullBehaviour>();
		gameController =  GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		maxAmmo = 8;
		powerupLevel = PlayerPrefs.GetInt("PowerupLevel_2");
	} 
  
	void Start()
  {
 		 audioController = AudioController.instance;
  }

  public void Activate(bool Enabled)
  {
	  isEnabled = Enabled;
  }

  public void Step ()
  {		
	  // Any timer value under 1 is forced to 0, whether or not this power is enabled; an enabled
	  // power is switched off.
	  if(isEnabled == true)
	  {
		  if(gameController.PowerupTime < 1F) 
		  {
		  isEnabled = false;
      UnityEngine.Object.Destroy(fx_shout);
      gameController.PowerupTime = 0F;
		  }
	  }
	  else if(gameController.PowerupTime < 1F)
	  {	
      gameController.PowerupTime = 0F;
	  }	
  }

  public void HandleShooting(Vector3 Owner, Quaternion ShootRotation, float Inertia, GameObject Crosshair, int MaxLockons, ref Rect InputRegion)
  {
	  if(!isEnabled) 
		  return;
	
	  didShoot = false;
		
	  shotTime -= Time.deltaTime;
		
	  if(CheckForInput(ref InputRegion) && shotTime <= 0) 
	  {
		  didShoot = true;
		  Fire(Owner, ShootRotation, Inertia, Crosshair);
		
		  shotTime = shotDelay;
	  }
  }

	public float Ammo {
		get {
			return ammo;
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
	    // Loaded and instantiated fresh for every shot, then placed 3 units ahead of the origin.
	    GameObject b =  Instantiate(Resources.Load("Screech")) as GameObject;
		  b.GetComponent<PlayerBullet>().Init(Inertia);
      Origin.z += 3F;
		  b.transform.position = Origin;
		  b.transform.rotation = ShootRotation;
		  PlayerBullet pb = b.GetComponent<PlayerBullet>();
		
		  // fx_shout holds only the latest effect, which is the one Step destroys.
		  fx_shout = Instantiate(Resources.Load("Particles/shout")) as GameObject;
	    particles = fx_shout.GetComponent<ParticleSystem>();
   
	    fx_shout.transform.position = player.gameObject.transform.position;
	    // Particles live half a second longer than the bullet, and their start speed is raised by
	    // the gull's current speed.
	    particles.startLifetime = pb.life + 0.5F;
	    particles.startSpeed += player.GullSpeed;
      fx_shout.transform.parent = player.gameObject.transform;
    	AudioController.instance.playSoundEffect(SoundEffects.ScreechSound);

 		// Shots cost less while the timer is high: 150 drops to 130, but 90 drops to 57.
 		if(gameController.PowerupTime > 100F)
		{
			gameController.PowerupTime -= 20;
		}
		else
		{
			gameController.PowerupTime -= 33;
		}

	}
	
	private bool CheckForInput(ref Rect InputRegion)
	{	
		// Only the key counts; the input region is not read.
		return Input.GetKey(KeyCode.LeftControl);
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
}
