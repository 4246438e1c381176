/*
 * Controls an enemy bird that flies forward at a target height, steers toward the seagull when
 * homing, and drops a poo projectile once the player has stayed aligned with it long enough. Start
 * caches the player, the parent bird group and the starting height; Update handles coin spawning,
 * death, audio, height easing and lock-on. A bullet goes through GetShot, which informs the group,
 * scoring and Missions, runs Die and then requests three homing coins; touching the seagull only
 * runs Die. Die hides the bird, plays the death effect and switches the object off after a second.
 */
using UnityEngine;
using System.Collections;

public class Pigeon : MonoBehaviour {
	public float speed = 7;
	public int pointsWorth = 100;
	public float shootTime = 0.50f;
	public float targetHeight;
	public float lockOnTimer = 1;
	public float travelUpTimer;
	public bool homing = false;
	public GameObject coin;
	public bool dead;
	public ParticleSystem deathEffect;
	public string type;
	
	public AudioClip[] isShot;
	public AudioClip[] hasHit;	
	public AudioClip[] pooImpact;
	public AudioClip[] idleSound;
	
	public GameObject pooObject;
	
	public GameObject coinReward;
	public Vector3 target;
	
	bool spawnCoin = false;
	bool travelUpFlag = false;
	
	Transform playerMesh;
	private Vector3 distance;
	private float defaultHeight;
	
	
	private GullControl player;
	private Missions gameMissions;
	private Scores scoreKeeper;
	public Collider enemyBirdCollider;
	private GameController gameController;
	
	private float shootCountdown;
	
	private MeshRenderer[] meshRenderer;
	private BoxCollider boxCollider;
	private AudioController audioController;
	private AudioSource myAudio;
	
	private GameObject birdGroupObject;
	
	private float lockOnReset = 1;
	
	
	private Transform myTransform;	
	
	void Awake () {
		audioController = AudioController.instance;
		gameController = (GameObject.FindGameObjectWithTag("GameController")).GetComponent<GameController>();
		myAudio = audio;
		// The idle loop starts only if sound is on at Awake; Update restarts it later when sound
		// is on and the game is not paused.
		if(SoundController.SoundEnabled)
		{
			myAudio.clip = idleSound[Random.Range(0,idleSound.Length)];
			myAudio.Play();
			myAudio.loop = true;
		}
	}
	
	// Use this for initialization
	void Start () {
		
		myTransform = transform;
		
		Physics.IgnoreLayerCollision(18,12, true);
		Physics.IgnoreLayerCollision(18,18, true);
		
		deathEffect.Stop();
		
		GameObject temp = GameObject.FindGameObjectWithTag("seagull");
			
		scoreKeeper = (GameObject.FindGameObjectWithTag("scoreKeeper")).GetComponent<Scores>();
		
		
		if(temp != null) {
			player = temp.GetComponent<GullControl>();
			if(player != null)  playerMesh = temp.transform.Find("Seagull").transform;
		}
		dead = false;
		
		birdGroupObject = transform.parent.gameObject;
		// defaultHeight is the height that TravelDown restores.
		defaultHeight = targetHeight = transform.position.y;
		
		//Assigns a random time start point so moving birds won't be synced in their 
		//animation
		animation["Flap"].time = Random.Range(0,animation["Flap"].length);
		
		meshRenderer = gameObject.GetComponentsInChildren<MeshRenderer>();
		boxCollider = gameObject.GetComponent<BoxCollider>();
	}
	

	
	
	
	// Update is called once per frame
	void Update () {
		
		// This is handled before the dead check because coins are requested after the bird has
		// died; each request makes one homing coin parented to the bird.
		if(spawnCoin) {
			GameObject newCoin = Instantiate(coinReward, transform.position, transform.rotation) as GameObject;
			newCoin.transform.localScale = Vector3.one;
			newCoin.transform.parent = transform;
			newCoin.SetActive(true);
			
			Coin coinComponent = newCoin.GetComponent<Coin>();
			coinComponent.homing = true;
			
			spawnCoin = false;
		}
		
		if(dead) {
			// A dead bird stays active until its death effect stops playing.
			if(!deathEffect.isPlaying) {
				gameObject.SetActive(false);
			}
			return;
		}else{
			deathEffect.Stop();
			deathEffect.gameObject.SetActive(false);
				
			if(gameController.isGameOver) return;
			
			//Audio
			if(!SoundController.SoundEnabled)
			{
				if(myAudio.isPlaying)
					myAudio.Stop();
			}
			else if(gameController.isPaused)
			{
				if(myAudio.isPlaying)
					myAudio.Stop();
			}
			else
			{
				if(!myAudio.isPlaying)
					myAudio.Play();
			}
		}
		
		// After a raise has lasted over 6 seconds the bird returns to its default height, unless
		// it is inside and targetHeight is 19 or more.
		if(travelUpFlag) {
			travelUpTimer += Time.deltaTime;
			
			if(travelUpTimer > 6) {
				if(!gameController.isInside || targetHeight < 19){
				TravelDown();
				}
				
			}
		}
		
		
		if(player == null) return;
		
		// target holds last frame's position at targetHeight; exact equality with the player's
		// coordinates counts lockOnTimer down, and anything else resets it to 1 second.
		if(player.CurrentRealX == target.x && player.CurrentRealY == target.y)
		{
			lockOnTimer -= Time.deltaTime;
		}
		else{
			lockOnTimer = lockOnReset;
		}
		
		// Shoot resets the timer to 3 seconds, but when it returns early the timer stays at or
		// below zero and Shoot is tried again on the next aligned frame.
		if(lockOnTimer <= 0) {
			Shoot();
		}
		
		if(homing) {
			
			// The bird chases only while still ahead of the player in z; the ray is as long as
			// that z gap and only layer 12 blocks it.
			if(myTransform.position.z > playerMesh.position.z) {
				RaycastHit hit;
				
				//Checks if target is blocked, or if bird should stop chasing because
				//it has passed beneath it.
				bool blocked = Physics.Raycast(myTransform.position, playerMesh.position - myTransform.position, out hit, myTransform.position.z - playerMesh.position.z, 1 << 12);
				
				if(!blocked) {
					Quaternion targetRotation = Quaternion.LookRotation(playerMesh.position - myTransform.position);
					myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRotation, 10 * Time.deltaTime);
				} else{
					// When blocked, the bird swings its yaw toward 180 degrees and skips forward
					// movement this frame.
					myTransform.eulerAngles = new Vector3(0,
					Mathf.LerpAngle(myTransform.eulerAngles.y, 180, 3 * Time.deltaTime),0);
					return;
				}
			}
		} else {
			if(!animation.isPlaying){
				animation.Play("Flap");
				animation["Flap"].time = Random.Range(0,animation["Flap"].length);
			}
		}
		
		Vector3 moveForward = myTransform.forward * (speed * Time.deltaTime);
		myTransform.position += moveForward;
		distance += moveForward;
		
		// Forward motion comes first, then the height eases toward targetHeight by 4 times
		// deltaTime while x and z stay put.
		target = new Vector3(myTransform.position.x, targetHeight, myTransform.position.z);
		
		myTransform.position = Vector3.Lerp(myTransform.position, target, 4 * Time.deltaTime);
	}
	
	void Shoot() {
		// No shot is fired while the player is less than 10 units away along z.
		if(Mathf.Abs(myTransform.position.z - player.transform.position.z) < 10)
		{
			return;
		}
		
		if(SoundController.SoundEnabled)
			audioController.playSoundEffect(SoundEffects.EnemyPooSounds);
		
		GameObject pooSpawn = Instantiate(pooObject) as GameObject;
		
		// Subtracting -1.5 on z puts the poo 1.5 units ahead of target along +z.
		pooSpawn.transform.position = target - new Vector3(0,0,-1.5f);
		
		pooSpawn.GetComponent<EnemyBullet>().bulletSpeed = 5;
		
		lockOnTimer = 3;
	}
	
	void OnTriggerEnter(Collider other){
		
		if(other.collider.CompareTag("Bullet")){
			
			GetShot();
			
			if(SoundController.SoundEnabled)
			{
				AudioClip shot = isShot[Random.Range(0,isShot.Length)];
				myAudio.PlayOneShot(shot);
			
				AudioClip impact = pooImpact[Random.Range(0,pooImpact.Length)];
				myAudio.PlayOneShot(impact);
			}
			
			other.GetComponent<PlayerBullet>().Impact(gameObject);
		}
		else if(other.collider.tag == "seagull") {
			if(SoundController.SoundEnabled)
			{
				AudioClip hit = hasHit[Random.Range(0,hasHit.Length)];
				myAudio.PlayOneShot(hit);
			}
			Die();
		}
	}
	
	
	/// <summary>
	/// Sets a new height and starts the 6-second timer that Update checks.
	/// </summary>
	void TravelUp(float targetHeightSetter){
		travelUpFlag = true;
		travelUpTimer = 0;
		targetHeight = targetHeightSetter;
	}
	
	
	void TravelDown(){
		travelUpFlag = false;
		travelUpTimer = 0;
		targetHeight = defaultHeight;
	}
	
	
	void GetShot(){
		// The group receives the position before Die can unparent the bird.
		birdGroupObject.SendMessage("decreaseLivingBirds", myTransform.position);
		scoreKeeper.AddToCurrentScore(pointsWorth, Scores.PointType.Shot);
		scoreKeeper.birdoShot = true;
		
		gameMissions = (GameObject.Find("Missions")).GetComponent<Missions>();
		gameMissions.ShootBirds(gameObject.name);
		enemyBirdCollider.enabled = false;
		Die();
		// Started after Die, so the coin requests come while the bird is already dead.
		StartCoroutine("SpawnCoins");
	}
	
	void Die() {
		
		gameObject.collider.enabled = false;
		
		for(int i = 0; i < meshRenderer.Length; i++) {
			meshRenderer[i].enabled = false;
		}
		
		boxCollider.enabled = false;
		
		// Without an Animation the bird is hidden, but dead stays false and nothing here switches
		// the object off.
		if(animation != null) {
			myTransform.parent = null;
			dead = true;
			animation.Play("Death");
			animation["Death"].speed = 1;
			deathEffect.gameObject.SetActive(true);
			deathEffect.Play();
			
			Invoke("switchOffObject", 1f);
		}
	}
	
	void switchOffObject(){
		gameObject.SetActive(false);
	}
	
	void Reset() {
		if(dead) {
			dead = false;
			gameObject.SetActive(true);
			
			// A poo splat stuck to the bird is detached and hidden on revival.
			Transform poo = myTransform.Find("PooSplat(Clone)");
			
			if(poo != null) {
				poo.gameObject.SetActive(false);
				poo.parent = null;
			}
		}
	}
	
	

	
	IEnumerator SpawnCoins(){
		int coinCount = 0;
		// Raises spawnCoin three times, 0.1 seconds apart, and Update turns each request into one
		// coin.
		while(coinCount < 3) 
		{
			spawnCoin = true;
			yield return new WaitForSeconds(0.1f);
			coinCount++;
		}
	}
	
	
}
