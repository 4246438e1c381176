/*
 * Drives a collectible. Init places it and lets it rise to a bobbing height; with homing set, it
 * instead looks up the seagull after half a second and flies to it. When the seagull's trigger
 * touches it, it applies its type's effect, adds score and reports to Missions, then flies into
 * the gull, shrinks and is deactivated. Its scale eases back to the rest size captured in Awake
 * while it is not shrinking.
 */
using UnityEngine;
using PathologicalGames;

public class Pickup : MonoBehaviour {
	
	public enum Pickups{Burger, Lolly, Tuna, Trash, Balloon, Health, Letter} 
	private float dist_length = 6;
	public int pointsWorth = 5;
	
	public bool homing = false;
	
	private bool isBobbing = false;
	
	private Scores scoreKeeper;
	private GameController gameController;
	private Missions gameMissions;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private bool locked = false;
	
	private Transform seagull;
	
	private float currentHomingWaitTime;
	private float homingWaitTime = 0.5f;
	
	private AudioController audioController;
	
	private Animator anim;
	
	public Pickups type;
	
	private Transform myTransform;
	private Vector3 startScale;
	
	protected virtual void Awake () {
		
		myTransform = transform;
		
		// A prefab scaled below 1 uses one as its rest size; larger scales are kept.
		startScale = (transform.localScale.x < 1) ? Vector3.one : transform.localScale;
		GameObject temp;
		
		temp = GameObject.FindGameObjectWithTag("scoreKeeper");
		if(temp != null){
			scoreKeeper = temp.GetComponent<Scores>();
		}
		
		temp = GameObject.FindGameObjectWithTag("GameController");
		if(temp != null) {
			gameController = temp.GetComponent<GameController>();
		}
		
		temp = GameObject.Find("Missions");
		if(temp != null) {
			gameMissions = temp.GetComponent<Missions>();
		}
		
		audioController = AudioController.instance;
		anim = gameObject.GetComponent<Animator>();
	}
	
	/// <summary>
	/// Resets per-use state so the object can be reused; the rise target is Length units above
	/// StartPos.
	/// </summary>
	public void Init(Vector3 StartPos, float Length){
		
		myTransform = transform;
		
		startPos = StartPos;
		
		myTransform.localScale = Vector3.one;
		
		myTransform.position = StartPos;
		
		dist_length = Length;
		isBobbing = true;
		
		endPos = startPos;
		endPos.y += dist_length;
		
		locked = false;
		seagull = null;
		
		collider.enabled = true;
		currentHomingWaitTime = 0;
		
		if(anim != null){
			anim.enabled = true;
		}
	}

	// Update is called once per frame
	void Update () {
	
		// Init zeroes this timer, so the half-second delay counts from Init.
		if(homing) {
			currentHomingWaitTime += Time.deltaTime;
			if(seagull == null) {
				if(currentHomingWaitTime >= homingWaitTime ) {
					seagull = GameObject.FindGameObjectWithTag("seagull").transform.FindChild("Seagull");
				}
			}
		}
		
		// Set by homing or by collection; each frame the pickup moves 20 times deltaTime of the
		// remaining way to the gull.
		if(seagull != null) {
			myTransform.position = Vector3.Lerp(myTransform.position, seagull.position, 20 * Time.deltaTime);
			
			// During boost it is taken from 10 units away and removed once its scale drops below
			// 3, which a scale-1 pickup already meets; otherwise it must be within 1 unit and
			// shrink below 0.01.
			if(gameController.isInBoost){
				if((myTransform.position - seagull.position).magnitude < 10) {
					myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.zero, 10 * Time.deltaTime);
					
					if(myTransform.localScale.x < 3){
						Deactivate();
						seagull = null;
					}
					// Returning skips the scale restore below, which would work against the
					// shrink.
					return;
				}
			} else {
				if((myTransform.position - seagull.position).magnitude < 1) {
					myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.zero, 10 * Time.deltaTime);
					
					if(myTransform.localScale.x < 0.01f){
						Deactivate();
						seagull = null;
					}
					return;
				}
			}
		} else if(isBobbing){
			
			float dist = Mathf.Abs((myTransform.position - endPos).magnitude);
			
			// Rises until within 0.1 of endPos, then locks; once locked it keeps bobbing and does
			// not resume rising.
			if(dist > 0.1f && !locked) {
					myTransform.position = Vector3.Lerp(myTransform.position, endPos, 5 * Time.deltaTime);
				
			} else {
				locked = true;
				Vector3 finalPos = endPos;
				// PingPong(t/2, 0.6) minus 0.3 moves it between 0.3 below and 0.3 above endPos,
				// one full cycle every 2.4 seconds.
				finalPos.y += Mathf.PingPong(Time.time / 2,0.6f) - 0.3f;
				myTransform.position = finalPos;
			}
		}
		
		if(myTransform.localScale.x > 9.8f) {
			myTransform.localScale = Vector3.one;
		}else if(myTransform.localScale != Vector3.one){
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, startScale, 10 * Time.deltaTime);
		}
		
	}
	
	public virtual void OnTriggerEnter(Collider other){
		
		if(other.gameObject.CompareTag("seagull")){
			
			
			if(anim != null){
				anim.enabled = false;
			}
			
			GullBehaviour gull = other.gameObject.GetComponent<GullBehaviour>();
			
			// Food raises the score multiplier and feeds the gull 100; a balloon cuts gullSpeed by
			// a quarter, for example from 20 to 15.
			if(type == Pickups.Burger || type == Pickups.Lolly || type == Pickups.Tuna) {
				scoreKeeper.Multiplier++;
				gull.Eat(100);
			} else if(type == Pickups.Balloon) {
				gull.gullSpeed -= (gull.gullSpeed / 4);
			} else if (type == Pickups.Health){
				gull.Eat(100);
			}
			
			seagull = other.gameObject.transform;
			
			if(type == Pickups.Burger){
				audioController.playSoundEffect(SoundEffects.BurgerPickup);
			} else if(type == Pickups.Lolly){
				audioController.playSoundEffect(SoundEffects.LollyPickup);
			} else if(type == Pickups.Health || type == Pickups.Letter){
				audioController.playSoundEffect(SoundEffects.HealthPickup);
			} else if(type == Pickups.Tuna){
				audioController.playSoundEffect(SoundEffects.TunaPickup);
			} else if(type == Pickups.Trash) {
				gameController.CurrentCoins++;
				audioController.playSoundEffect(SoundEffects.CoinPickup);
			} else if(type == Pickups.Balloon){
				audioController.playSoundEffect(SoundEffects.BalloonPickup);
			}
			
			// Disabling the collider means each pickup is collected only once.
			collider.enabled = false;
			
			if(scoreKeeper != null && pointsWorth != 0) {
				scoreKeeper.AddToCurrentScore(pointsWorth, Scores.PointType.Pickup);
			}
			
			// The collection missions go by the object's name, e.g. "coin(Clone)" or "Burger".
			if(gameMissions != null) {
				gameMissions.CollectionMissions(gameObject.name);
			}
		}
	}
	
	private void Deactivate(){
		// Trash is only deactivated and is not despawned through the pool.
		if(type != Pickups.Trash)
			PoolManager.Pools["Pickups"].Despawn(gameObject.transform);
		transform.parent = null;
		gameObject.SetActive(false);
	}
}
