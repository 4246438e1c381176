/*
 * Handles player shooting with charge-based lock-on. HandleShooting runs each frame and calls
 * CheckForInput. Holding Left Shift or touching inside the input region charges, and after
 * chargeDelay it adds the nearest eligible NPC to the lock list each frame, up to the caller's
 * limit. Releasing fires one pooled projectile at each locked target, or one straight shot when
 * none are locked. Each shot spends one ammo. Ammo then recharges over time and is clamped to
 * maxAmmo.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Class to control player character shooting.
/// </summary>
public class Shooting : MonoBehaviour, IShooter
{
	/// The firerate. Lower = more rapid fire.
	public float shotDelay = 0.15f;
	private float shotTime = 0;
	
	public float chargeDelay = 0.2f; // charging delay
	
	/// The projectile object.
	public GameObject bullet;
	
	public float rechargeRate = 1.0f;
	
	private float ammo; // current ammo
	private float maxAmmo = 6.0f; // maximum ammo availible
	
	private bool didShoot = false;
	
	private List<GameObject> locked = null;	
	private GameController gameController;

	/// <summary>
	/// Fields are set in the constructor, so every instance starts with a full 6 ammo and an empty
	/// lock list.
	/// </summary>
	public Shooting()
	{
		locked = new List<GameObject>();
		
		maxAmmo = 6f;
		ammo = maxAmmo;
	}
		
	float chargeTime = 0;

	public void HandleShooting(Vector3 Origin, Quaternion ShootDirection, float Inertia, GameObject Crosshair, int MaxLockons, ref Rect InputRegion)
	{
		didShoot = false;
		
		shotTime -= Time.deltaTime;
				
		// A release only fires when the cooldown has elapsed and at least one whole unit of ammo
		// is available.
		if(CheckForInput(Origin, Crosshair, MaxLockons, ref InputRegion) && shotTime <= 0 && ammo >= 1)
		{
			didShoot = true;
			
			if(LockOn.Count > 0) 
			{
				// Each lock costs one ammo, and firing stops below 1. With 3.5 ammo and 5 locks,
				// three shots fire: 3.5, 2.5, 1.5, then 0.5 stops.
				for (int i = 0; i < LockOn.Count; i++)
				{
					Vector3 difference = LockOn[i].transform.position - Origin;
					
					Quaternion shootDirection = Quaternion.LookRotation(difference);
					
					Fire(Origin, shootDirection, Inertia, Crosshair);
					ammo--;
					
					if(ammo < 1)
						break;
					
				}
				
			}
			else 
			{
				Fire(Origin, ShootDirection, Inertia, Crosshair);
				
				ammo--;
			}
			
			shotTime = shotDelay;
		
			// Locks and charge reset only after a shot. A release during cooldown or without ammo
			// keeps the existing locks.
			LoseLock();
			chargeTime = 0;
		}
		// Recharge runs every frame. With rate 1, one shot comes back per second, up to 6.
		ammo += (rechargeRate * Time.deltaTime);
		
		ammo = Mathf.Clamp(ammo, 0, maxAmmo);
	}
	
	public float Ammo
	{
		get { return ammo; }
		set { 
			// Values outside 0..maxAmmo are ignored.
			if(value >= 0 && value <= maxAmmo)
				ammo = value; 
		}
	}
	
	public float MaxAmmo
	{
		get { return maxAmmo; }
		set {
			if(value >= 0)
				maxAmmo = value; 
		}
	}
	
	public bool DidShoot 
	{
		get { return didShoot; }
	}
	public void Fire(Vector3 Origin, Quaternion ShootDirection, float Inertia, GameObject Crosshair) {
		if (gameController == null) {
			gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		}
		// Shots fired while paused spawn nothing, although HandleShooting has already spent the
		// ammo.
		if (!gameController.isPaused) {
			GameObject go = PoolManager.Pools["PlayerPoop"].Spawn(bullet.transform).gameObject;
			go.GetComponent<PlayerBullet>().Init(Inertia);
			// Origin is a value copy, so the 1.5 forward offset affects only this projectile.
			Origin.z += 1.5f;
			go.transform.position = Origin;
			go.transform.rotation = ShootDirection;
		}
	}
	
	private bool CheckForInput(Vector3 Owner, GameObject Crosshair, int MaxLocks, ref Rect InputRegion)
	{
		bool didInput = false;
		
		// The key or any touch inside the input region charges.
		bool charging = Input.GetKey(KeyCode.LeftShift);	
		
		for(int i = 0; i < Input.touchCount; i++)
		{
			charging |= InputRegion.Contains(Input.touches[i].position);
		}
		
		if(charging){
			
			Debug.Log ("charge: "+charging);
			chargeTime += Time.deltaTime;		
			
			// Charging adds at most one lock per frame once chargeDelay has passed.
			if(chargeTime >= chargeDelay && locked.Count < MaxLocks) 
			{
				GameObject enemy = GetClosestEnemy(Owner, Crosshair);
				
				if(enemy != null) 
				{
					locked.Add(enemy);
				}
			}
		}
		
		// Fires on the release frame of the key, or when any touch ends inside the region.
		didInput = Input.GetKeyUp(KeyCode.LeftShift);
		
		for(int i = 0; i < Input.touchCount; i++)
		{
			if(Input.touches[i].phase == TouchPhase.Ended)
			{
				didInput |= InputRegion.Contains(Input.touches[i].position);
			}
		}

		return didInput;
	}
	
	private GameObject GetClosestEnemy(Vector3 Origin, GameObject Crosshair)
	{
		Debug.Log("closest enemy got!");
		
		GameObject[] npcs = GameObject.FindGameObjectsWithTag("NPC");
		
		GameObject enemy = null;
		float closestDistance = 99999.0f;
		for (int i = 0; i < npcs.Length; i++)
		{
			// A target must be active, not yet locked, within 40 screen pixels horizontally of the
			// crosshair, and 5 to 50 units ahead in z. The line from the origin to it must also
			// hit a collider. The nearest in z wins.
			if(!npcs[i].activeInHierarchy || locked.Contains(npcs[i]))
				continue;
			
			float sep = Camera.main.WorldToScreenPoint(npcs[i].transform.position).x - Camera.main.WorldToScreenPoint(Crosshair.transform.position).x;
			
			if(npcs[i].transform.position.z > Origin.z + 5 && Mathf.Abs(sep) < 40)
			{
				float distance = npcs[i].transform.position.z - Origin.z;
				
				if(distance < closestDistance && distance < 50 && Physics.Linecast(Origin, npcs[i].transform.position)){
					enemy = npcs[i];
					closestDistance = distance;
				}
			}
		
		}
		
		return enemy;
	}
	
	public List<GameObject> LockOn
	{
		get { return locked; }
	}
	
	public void LoseLock() {
		
		locked.Clear();
	}
	
	public float RechargeRate
	{
		get { return rechargeRate; }
	}
}
