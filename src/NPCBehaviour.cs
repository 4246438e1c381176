/*
 * Drives a street pedestrian that waits, walks forward and stops on reaching a randomly chosen
 * point along z, and reacts to vehicles, obstacles, player bullets and the seagull with per-type
 * voice clips. Awake caches scene objects and calls Init. Init(Vector3, Quaternion) first places
 * and orients the body and then runs Init. Update moves the body and sets speed and animation from
 * flags that the trigger and collision callbacks raise. A bullet goes through GetShot, which
 * scores the hit, spawns a pickup from the "Pickups" pool and notifies Missions; hit and health
 * then keep the pedestrian inert until Init runs again.
 */
using UnityEngine;
using PathologicalGames;

public class NPCBehaviour : MonoBehaviour {
	
	public string type;
	public float speed;
	private int pointsWorth = 100;
	/// <summary>
	/// Init sets this to 1, so one shot takes it to 0, which stops Update.
	/// </summary>
	private float health;
	
	private Transform mesh;
	/// <summary>
	/// Recomputed every frame: Update sets it when a vehicle is ahead and clears it again at its
	/// end.
	/// </summary>
	private bool detectCar = false;
	private bool crossRoad = false;
	private Vector3 targetEdge;
	private float currSpeed;
	private float turnAngle = 0;
	private float waitTime;
	private bool attacked = false;
	
	private Missions gameMissions;
	private bool turning = false;
	private Scores scoreKeeper;
	public bool inTutorial = false;
	
	/// <summary>
	/// Marks vehicle trigger contact and is paired with otherTransform; both are set on enter and
	/// cleared on exit.
	/// </summary>
	private bool otherObjectInside = false;
	private Transform otherTransform;
	
	private GameController gameController;
	public bool hit;
	private CapsuleCollider capsuleCollider;
	
	public AudioClip[] francisShot;
	public AudioClip[] harrisonShot;
	public AudioClip[] timmyShot;
	public AudioClip[] harrisonHit;
	public AudioClip[] francisHit;
	public AudioClip[] timmyHit;
	
	private Transform myTransform;
	
	void Awake () {
		health = 1;
		myTransform = transform;
		mesh = myTransform.FindChild("Mesh");
		scoreKeeper = GameObject.FindGameObjectWithTag("scoreKeeper").GetComponent<Scores>();
		gameMissions = GameObject.Find("Missions").GetComponent<Missions>();
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

		capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
		// Runs last because Init uses myTransform, capsuleCollider and GetEdge, which must already
		// be cached.
		Init();
	}
	
	/// <summary>
	/// Resets every per-life flag so the pedestrian starts standing still with a fresh target and a
	/// 0 to 14 second wait; currSpeed stays 0 until Update's start condition holds.
	/// </summary>
	public void Init(){
		health = 1;
		targetEdge = GetEdge();
		detectCar = false;
		crossRoad = false;
		currSpeed = 0;
		attacked = false;
		hit = false;
		waitTime = GetWaitTime();
		capsuleCollider.enabled = true;	
		
		// flipRoll only feeds the parity test below, so together with the rounded time it flips
		// roughly a quarter of spawns by 180 degrees.
		float flipRoll = (myTransform.position.z * transform.position.z * Random.Range(0,123));
		
		//Random rotation
		if(Mathf.Round(Time.time) % 2 == 0 && Mathf.Round(flipRoll) % 2 == 0) {
			myTransform.rotation *= Quaternion.Euler(0, 180, 0);
		}

	}
	
	/// <summary>
	/// The position is set before Init runs so that GetEdge casts from the spawn point; the given
	/// rotation is kept or turned 180 degrees by the same parity test Init uses, so Init may turn
	/// it once more.
	/// </summary>
	public void Init(Vector3 StartPos, Quaternion Rotation){
		myTransform = transform;
		myTransform.localPosition = StartPos;
		
		float flipRoll = (myTransform.position.z * transform.position.z * Random.Range(0,123));
				
		//Random rotation
		if(Mathf.Round(Time.time) % 2 == 0 && Mathf.Round(flipRoll) % 2 == 0) {
			myTransform.rotation = Rotation;
		} else {
			myTransform.rotation = Rotation = (Rotation * Quaternion.Euler(0, 180, 0));
		}
		
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// A dead, attacking or tutorial pedestrian is frozen, and the audio settings at the end of
		// Update are skipped too.
		if(health <= 0 || attacked || inTutorial) return;
		
		// A pending turn flips the body in place for one frame and skips both movement and the
		// wait countdown.
		if(turning) {
			myTransform.rotation *= Quaternion.Euler(0, 180, 0);
			turning = false;
		} else {
			myTransform.Translate(myTransform.forward * (currSpeed * Time.deltaTime), Space.World);
			waitTime -= Time.deltaTime;
		}
		
		if(otherObjectInside) {
			// Only a vehicle more than one unit further along z counts; at z 5, a car at 6.5
			// triggers this and one at 5.8 does not.
			if(otherTransform.position.z > myTransform.position.z + 1) {
				detectCar = true;
			}
		}
		
		Vector3 dist = targetEdge - myTransform.position;
		
		// Arrival within 0.5 units of the target while crossing stops the pedestrian, draws a new
		// wait and plays idle.
		if(crossRoad && Mathf.Abs(dist.magnitude) <= 0.5f) {
			
			// Vector3.zero is GetEdge's result for a blocked path, so a new target is drawn.
			if(targetEdge == Vector3.zero) {
				targetEdge = GetEdge();
			}
			
			crossRoad = false;
			
			currSpeed = 0;
			
			turnAngle = 180;
			
			waitTime = GetWaitTime();
			
			
			if(mesh.animation != null) {
				mesh.animation.Play("Idle");
				mesh.animation["Idle"].speed = 1;
			}
		}
		
		if(!detectCar) {
			
			// Walking starts only after the wait has run out, when not crossing and when turnAngle
			// is below 0.25.
			if(!crossRoad && waitTime <= 0 && turnAngle < 0.25f) {
				currSpeed = speed;
				
				if(mesh.animation != null) {
					mesh.animation.Play("Walk");
					mesh.animation["Walk"].speed = 1;
				}
			}
		} else {
			
			// A vehicle ahead while crossing makes the pedestrian hurry at speed 8 with the walk
			// animation at double speed.
			if(crossRoad) {
				currSpeed = 8;
				
				if(mesh.animation != null) {
					mesh.animation.Play("Walk");
					mesh.animation["Walk"].speed = 2;
				}
			}
		}
		
			audio.enabled = SoundController.SoundEnabled;
		
		// Cleared here so the vehicle check above must find the vehicle again next frame.
		detectCar = false;
		
		// Paused, game-over or title screen lowers the volume to near silence instead of stopping
		// clips.
		if(gameController.isPaused || gameController.isGameOver || gameController.isTitleScreenActive) {
			audio.volume = 0.01f;
		} else {
			audio.volume = 1.0f;}
		}
	
	/// <summary>
	/// The hit flag blocks further bullet and seagull reactions once the pedestrian has been shot.
	/// </summary>
	public void OnCollisionEnter(Collision other){
		if(other.collider.CompareTag("Bullet")){
			if(!hit){
				GetShot();
			}
		}
		else if(other.collider.CompareTag("seagull")){
			if(!hit){
				CollideWithPlayer(other.collider.transform.position);
			
				// Plays a random hit clip for the three known types; any other type string plays
				// nothing.
				switch(type){
				case "Hobo":
					if(SoundController.SoundEnabled)
					{
						AudioClip hit = harrisonHit[Random.Range(0,harrisonHit.Length)];
						audio.PlayOneShot(hit);
					}
					break;
				case "Teen":
					if(SoundController.SoundEnabled)
					{
						AudioClip hit = francisHit[Random.Range(0,francisHit.Length)];
						audio.PlayOneShot(hit);
					}
					break;
				case "Kid":
					if(SoundController.SoundEnabled)
					{
						AudioClip hit = timmyHit[Random.Range(0,timmyHit.Length)];
						audio.PlayOneShot(hit);
					}
					break;
				}
			}
		} else if(other.collider.CompareTag("Obstacle")) {
			// Bumping an obstacle redraws the target, which can again be Vector3.zero if the new
			// path is blocked.
			targetEdge = GetEdge();
		}
	}
	
	void OnTriggerEnter(Collider other){
		// Touching a cube, a tree or the wrecking ball queues a 180-degree turn for the next
		// Update.
		if(other.collider.name.Contains("Cube") || other.collider.name.Contains("tree") || other.collider.name == "WreckingBall001"){
			turning = true;
		}
		
		if(other.gameObject.CompareTag("Vehicle")) {
			otherTransform = other.gameObject.transform;
			otherObjectInside = true;
		} else if(other.gameObject.CompareTag("Obstacle")) { 
			turning = true;
			targetEdge = GetEdge();
		}
	}
	
	void OnTriggerExit(Collider other){
		// Leaving cancels a turn that Update has not yet applied.
		if(other.collider.name.Contains("Cube") || other.collider.name.Contains("tree")){
			turning = false;
		}
		
		if(other.gameObject.CompareTag("Vehicle")) {
			otherTransform = null;
			otherObjectInside = false;
		}
	}
	
	
	/// <summary>
	/// Picks a point up to 10 units back or ahead along z and returns it only when the raycast
	/// finds nothing in the way; otherwise it returns Vector3.zero.
	/// </summary>
	Vector3 GetEdge() {
		bool found = false;
		
		Vector3 Destination = myTransform.position;
		
		// The integer overload of Range makes the offset a whole number from -10 to 9.
		Destination.z += Random.Range(-10,10);
		
		// The ray is cast from the pedestrian toward the destination.
		Vector3 dist = (Destination - myTransform.position);
		float Depth = dist.magnitude;
		
		dist.Normalize();
		
		found = !Physics.Raycast(myTransform.position, dist, Depth);
		
		if(found) {
			return Destination;
		} else {
			return Vector3.zero;
		}
	}
	
	float GetWaitTime() {
		// The integer overload of Range gives whole-second waits from 0 to 14.
		return Random.Range(0,15);
	}
	
	/// <summary>
	/// The pedestrian looks toward the player at its own height.
	/// </summary>
	void CollideWithPlayer(Vector3 PlayerPos) {
		
		// attacked is set only when an Animation exists, and it freezes Update until Init runs.
		if(mesh.animation != null) {
			mesh.animation.Play("Attack");
			mesh.animation["Attack"].speed = 2;
			mesh.animation.PlayQueued("Idle");
			attacked = true;
		}
		
		Vector3 TranspPos = PlayerPos;
		TranspPos.y = myTransform.position.y;
		
		transform.LookAt(TranspPos);
	}
	
	void GetShot() {
		// Health goes from the 1 that Init set to 0, and the disabled collider stops further
		// bullets.
		health--;
		capsuleCollider.enabled = false;
		hit = true;
		
		scoreKeeper.AddToCurrentScore(pointsWorth, Scores.PointType.Shot);
		GameObject child = null;
		// Each known type spawns its pickup, cuts the current audio for a random shot clip and
		// reports the type to Missions; any other type spawns nothing.
		switch(type){
		case "Hobo":
			child = PoolManager.Pools["Pickups"].Spawn("Tuna").gameObject;
			if(SoundController.SoundEnabled)
			{
				audio.Stop();
				AudioClip shot = harrisonShot[Random.Range(0,harrisonShot.Length)];
				audio.PlayOneShot(shot);
			}
			
			gameMissions.ShootNPCs("Hobo");
			break;
		case "Teen":
			child = PoolManager.Pools["Pickups"].Spawn("Burger").gameObject;
			if(SoundController.SoundEnabled)
			{
				audio.Stop();
				AudioClip shot = francisShot[Random.Range(0,francisShot.Length)];
				audio.PlayOneShot(shot);
			}
			gameMissions.ShootNPCs("Teen");
			break;
		case "Kid":
			child = PoolManager.Pools["Pickups"].Spawn("Lolly").gameObject;
			if(SoundController.SoundEnabled)
			{
				audio.Stop();
				AudioClip shot = timmyShot[Random.Range(0,timmyShot.Length)];
				audio.PlayOneShot(shot);
			}
			gameMissions.ShootNPCs("Kid");
			break;
		}
		if(child != null) {
			child.transform.position = myTransform.position;
			// The pickup rises 3 units above this spot before it starts bobbing.
			child.GetComponent<Pickup>().Init(myTransform.position, 3);
		}
		
		if(mesh.animation != null) {
			mesh.animation.Play("Hit");
			mesh.animation["Hit"].speed = 1;
		}
		
		// A child named CH is detached and moved to the world origin, so it no longer follows this
		// pedestrian.
		Transform crosshair = transform.FindChild("CH");
		if(crosshair != null){
			crosshair.transform.parent = null;
			crosshair.transform.position = Vector3.zero;
		}
	}
}
