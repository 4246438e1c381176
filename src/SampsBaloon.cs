/*
 * Moves a balloon sideways and swings it round whenever it passes 4.5 units from the origin in x.
 * A bullet hit pops it: Pop hides its meshes, disables its collider, counts the mission, plays an
 * effect and stops it. A coroutine then has Update make homing coins parented to the balloon. Init
 * restores a popped balloon for reuse. AttachCrosshairs and DetachCrosshairs toggle a child marker
 * that Update keeps on the side given by the target yaw's sign.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class SampsBaloon : MonoBehaviour {

	public float speed = 5;
	public float currentSpeed;
	public float rotateSpeed = 10;

	MeshRenderer[] meshRenderer;
	BoxCollider boxCollider;
	bool crossHairAttached;
	Transform explosionEffect;

	public GameObject coinReward;
	bool spawnCoin;
    Transform crossHairTransform;
	
	float rotateDestination;
	Missions gameMissions;

	bool hasTurned;
	
	Vector3 travelVector;

	void Start()
	{
		rotateDestination = transform.eulerAngles.y;

		gameMissions = GameObject.Find("Missions").GetComponent<Missions>();
		
		meshRenderer = GetComponentsInChildren<MeshRenderer>();
		boxCollider = GetComponentInChildren<BoxCollider>();
		// The direction is captured once; Translate applies it in local space every frame, scaled
		// by currentSpeed, which Pop sets to zero.
		travelVector = -transform.right;
		explosionEffect = transform.FindChild("Explosion");
		currentSpeed = speed;
		hasTurned = true;
	}

	void Update () {

		transform.Translate (travelVector * currentSpeed * Time.deltaTime);
		

		if(rotateDestination != transform.eulerAngles.y)
		{

			// This eases the yaw toward the target at rotateSpeed times the frame time, and
			// LerpAngle takes the short way round.
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, Mathf.LerpAngle(transform.eulerAngles.y, rotateDestination, rotateSpeed*Time.deltaTime));

			// Within 1 degree either way the turn snaps to the target and may flip again.
			if(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, rotateDestination))<=1)
			{
				hasTurned = true;

				transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotateDestination, transform.eulerAngles.z);
			}
		}
		
		if(Mathf.Abs(transform.position.x)>4.5f && hasTurned)
		{
			// Negating mirrors the heading, so 90 becomes -90. Clearing hasTurned blocks another
			// flip until the turn has snapped in.
			rotateDestination *=-1;
			hasTurned = false;
		}

        //adjust side that crosshair is attached at
        if (crossHairAttached)
        {
            crossHairTransform.localRotation = Quaternion.Euler(0, rotateDestination, 0);

            // A negative target puts the marker one unit left, otherwise one unit right, and in
            // both cases one unit forward.
            if (rotateDestination<0)
            {
                crossHairTransform.localPosition = new Vector3(-1,0,1);
            }
            else
            {
                crossHairTransform.localPosition = new Vector3(1, 0, 1);
            }
        }

        // if we need a coin create one from the prefab
		if(spawnCoin)
		{
			// One coin is made per frame in which the flag is set, so coins appear at the
			// coroutine's pace.
			GameObject obj = (GameObject)Instantiate(coinReward, transform.position, transform.rotation);
			obj.transform.localScale = Vector3.one;
			obj.transform.parent = transform;
			obj.SetActive(true);
			Coin coin = obj.GetComponent<Coin>();
			coin.homing = true;
			spawnCoin = false;
		}
	}
		
	public void Init(){
		// Components are fetched here too, in case Init runs before Start has cached them.
		if (meshRenderer == null) {
			meshRenderer = GetComponentsInChildren<MeshRenderer> ();
		}
		 
		if (boxCollider == null) {
			boxCollider = GetComponentInChildren<BoxCollider> ();
		}
        //enables everything
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].enabled = true;
        }

        if (explosionEffect != null)
        {
            explosionEffect.gameObject.SetActive(false);
        }

		spawnCoin = false;
        boxCollider.enabled = true;
		
		currentSpeed = speed;

	}

	void OnTriggerEnter (Collider other){
		
		if (other.tag == "Bullet") {
			Pop ();
			PlayerBullet bullet = other.GetComponent<PlayerBullet>();
			bullet.Impact (gameObject);
		}
		
	}
	
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Bullet") {
			Pop ();
		}
	}

    //Disables balloon when popped by player
    public void Pop()
    {
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].enabled = false;
        }

        // Disabling the collider keeps later hits from popping it again.
        boxCollider.enabled = false;

        if (gameMissions != null)
        {
            gameMissions.ShootBalloon();
        }
        AudioController.instance.playSoundEffect(SoundEffects.BalloonPopSounds);

        if (explosionEffect != null)
        {
            ParticleSystem partSys = explosionEffect.GetComponent<ParticleSystem>();
            // Stopping and clearing, then resetting seed and time, restarts the effect from the
            // beginning on every pop.
            partSys.Stop(true);
            partSys.Clear(true);
            partSys.randomSeed = 0;
            partSys.time = 0;
            explosionEffect.gameObject.SetActive(true);
            partSys.Play(true);
        }

        StartCoroutine("SpawnCoins");

        currentSpeed = 0;
    }

    public void AttachCrosshairs()
    {
        crossHairTransform = transform.FindChild("CH");
        crossHairAttached = true;
    }

    //Detaches crosshairs from balloon
    public void DetachCrosshairs()
    {
        crossHairTransform = null;
        crossHairAttached = false;
    }

	//spawn coins to collect
	IEnumerator SpawnCoins()
	{
        int coinCount = 0;
		// This sets the flag five times, 0.1 seconds apart, for up to five coins; two sets before
		// one frame yield only one coin.
		while (coinCount<5)
		{
			spawnCoin = true;
            yield return new WaitForSeconds(0.1f);
            coinCount++;
		}
	}
}
