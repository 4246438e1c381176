/*
 * Applies a powerup when a collider tagged "seagull" enters its trigger: the gull's ActivePowerup
 * takes this type, Missions records the pickup name, PowerupTime is set from the saved upgrade
 * level, a sound plays and the pickup deactivates. Awake and Start fetch the controller, Missions
 * and player that the trigger relies on.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {

	/// <summary>
	/// The numeric values are stored in ActivePowerup and become the suffix of the PowerupLevel_
	/// key.
	/// </summary>
	public enum PowerupType{
		SlowDown=0,
		RapidFire=1,
		Scream=2,
		AbsoluteDestruction=3,
		Magnet=4
	};
	public PowerupType powerupType;
	GullBehaviour player;
	GameController controller;
	Missions powerupMissions;
	AudioController audioController;


	void Awake(){
		controller = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		powerupMissions = GameObject.Find("Missions").GetComponent<Missions>();
	}

	// Use this for initialization
	public void Start () {
		audioController = AudioController.instance;
		GameObject temp = controller.player;
		
		if (temp) {
			player= temp.GetComponent<GullBehaviour> ();
		} 
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Accepts only a nearly expired or just-set timer: at level 2 a fresh timer is 139.9
		// against a threshold of 139, so values between 1 and 139 block pickup.
		if(controller.PowerupTime <= 1 || controller.PowerupTime >= (99+20*PlayerPrefs.GetInt ("PowerupLevel_"+player.ActivePowerup)))
		{
			if(collider.CompareTag("seagull"))
			{
				player = collider.GetComponent<GullBehaviour> ();
				player.ActivePowerup = (int)powerupType;
				powerupMissions.PowerupStreak(gameObject.name);
				int powerLevel = PlayerPrefs.GetInt ("PowerupLevel_"+player.ActivePowerup);
				// A saved level of 0 gives 99.9.
				controller.PowerupTime = 99.9f + (20*powerLevel);

				if (this.powerupType == PowerupType.AbsoluteDestruction)
				{
					audioController.playSoundEffect(SoundEffects.ScreamPickup);
				} else if (this.powerupType == PowerupType.Scream)
				{
					audioController.playSoundEffect(SoundEffects.ScreamPickup);
				} else if (this.powerupType == PowerupType.RapidFire)
				{
					audioController.playSoundEffect(SoundEffects.ScreamPickup);
				} else if (this.powerupType == PowerupType.SlowDown)
				{
					audioController.playSoundEffect(SoundEffects.ScreamPickup);
				} else if (this.powerupType == PowerupType.Magnet)
				{
					audioController.playSoundEffect(SoundEffects.ScreamPickup);
				}

				gameObject.SetActive(false);
			}
		}
	}

}
