/*
 * Drives a player projectile that is reused rather than destroyed. Init resets it for each shot,
 * FixedUpdate flies it straight or homes it on a target, and Update counts down its life. A hit,
 * or life running out, goes through Explode and then DeActivate. DeActivate hides the object and
 * returns objects whose names start with Bullet to the PlayerPoop pool. Each projectile keeps one
 * splat object, which it moves onto whatever the shot strikes.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{

    public float bulletSpeed;
    public float life;
    public bool moveThroughGround;
    public bool explode;
    public ParticleSystem explosionEffect;
    public GameObject splat;
    GameController gameController;
    AudioController audioController;

    public bool isScreech;
    [HideInInspector]
    public GameObject target; // for homing projectiles
    Transform myTransform;

    float speed;
	bool isBullet;

    void Awake()
    {
        // create a splat particle system
        if (splat != null)
        {
            // This replaces the prefab reference with one scene instance, so each projectile owns
            // a single splat that Impact moves and Init hides again.
            splat = (GameObject)Instantiate(splat, transform.position, Quaternion.identity);
        }

        myTransform = transform;
    }


    void Start()
    {
        audioController = AudioController.instance;
        gameController = GameObject.Find("GameManagers/gameController").GetComponent<GameController>();
		// Both flags come from the object's name, so renaming the prefab changes pooling and
		// screech handling.
		isBullet = gameObject.name.StartsWith("Bullet", System.StringComparison.Ordinal);
        isScreech = gameObject.name.Contains("Screech");
    }

    // bullet reinit after being destroyed
    public void Init(float Inertia)
    {
        target = null; // cleanup old target assignment
        // Inertia adds to the base speed; for example, bulletSpeed 20 and Inertia 5 fly at 25.
        // Life is reset to 3 seconds whatever the inspector holds.
        speed = bulletSpeed + Inertia;
        myTransform.rotation = Quaternion.identity;
		life = 3.0f;
        if (splat != null)
        {
            splat.SetActive(false);
        }
    }

    void Update()
    {
        life -= Time.deltaTime;

        if (this.name.Contains("ExplosiveBullet"))
        {
            if (gameController.soundOn)
            {
                audio.volume = 1;
            }
            else
            {
                audio.volume = 0;
            }
        }

        if (life <= 0)
        {
            Explode();
            DeActivate();
        }
    }

    void FixedUpdate()
    {
        if (target == null)
        {
            // Unguided shots fly along their rotation. Ground-passing shots move by transform and
            // never touch rigidbody velocity.
            if (moveThroughGround)
            {
                transform.position += transform.forward * speed * Time.deltaTime;
            }
            else
            {
                rigidbody.velocity = transform.forward * speed;
            }
        }
        else
        {
            float modifier = 1.5f;
            var shotDir = (target.transform.position - transform.position).normalized;
            // Homing flies at 1.5 times speed until within one unit, then at half speed; with
            // speed 20 that is 30, then 10, re-aimed every physics step.
            if (Vector3.Distance(target.transform.position, transform.position) < 1.0f)
            {
                modifier = 0.5f;
            }

            rigidbody.velocity = shotDir * (speed * modifier);
        }
    }
    
    void OnCollisionEnter(Collision other)
    {

        // Other player shots and the seagull are ignored, with no impact.
        if (other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("seagull"))
        {
            return;
        }
        else if (other.gameObject.CompareTag("EnemyBullet"))
        {
            other.gameObject.SendMessage("HitByBullet", SendMessageOptions.DontRequireReceiver);

            // Even after deactivating, control falls through to Impact, which may call DeActivate
            // again; the activeSelf check there turns that second call into a no-op.
            if (isBullet)
            {
                DeActivate();
            }
            
        }
        
        Impact(other.gameObject);    
        
    }

    public void Impact(GameObject other)
    {
        if (!moveThroughGround)
        {
            RaycastHit hit;

            // Only a surface within 4 units straight ahead gets a splat, but Explode and
            // DeActivate run whether or not the ray hits.
            if (Physics.Raycast(myTransform.position, transform.forward, out hit, 4))
            {
                if (hit.collider.name.Contains("Car"))
                {
                    if (splat != null)
                    {
                        // On cars the splat sits 1.5 units back along world Z, and elsewhere 0.5.
                        // Its up axis is turned to the surface normal, and it is parented to the
                        // struck object so it travels with it.
                        splat.transform.position = hit.point - new Vector3(0, 0, 1.5f);
                        splat.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                        splat.transform.parent = other.transform;
                        splat.SetActive(true);
                    }
                }
                else if (hit.collider.name.Contains("Missile"))
                {

                }
                else if (hit.collider.name.Contains("VehicleRaycast"))
                {

                }
                else if (other.gameObject.CompareTag("EnemyBullet"))
                {
                }
                else
                {
                    if (splat != null)
                    {
                        splat.transform.position = hit.point - new Vector3(0, 0, 0.5f);
                        splat.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                        splat.transform.parent = other.transform;
                        splat.SetActive(true);
                    }
                }
            }

            Explode();
            DeActivate();
        }
    }

    public void DeActivate()
    {
        if (gameObject.activeSelf)
        {
            // deactivate instead of destroying
            if (isScreech && life>0.0f)
                return; // We dont actually want the screeches to go away. We deactivate them manually when the music stops

            gameObject.SetActive(false);
			// Pooled shots are despawned; objects with other names are only hidden.
			if(isBullet){
				PathologicalGames.PoolManager.Pools["PlayerPoop"].Despawn(gameObject.transform);
			}
        }    
        
    }

    void OnDestroy()
    {
        // Destroying the object also plays the explosion, when one is configured.
        Explode();
    }

    public void Explode()
    {
        if (explode && explosionEffect != null)
        {
            Instantiate(explosionEffect, transform.position, Quaternion.identity);
            audioController.playSoundEffect(SoundEffects.BoomSound);
        }
    }
}
