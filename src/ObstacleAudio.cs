/*
 * When the seagull collides with this obstacle, plays a crash effect chosen by the object's name:
 * Car gives the small vehicle sound, and Van or Truck gives the large one.
 */
using UnityEngine;

public class ObstacleAudio : MonoBehaviour {
	
	AudioController audioController;

	// Use this for initialization
	void Start () {
		audioController = AudioController.instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnCollisionEnter(Collision other){
		if(other.collider.CompareTag("seagull")) {
		// Car is tested first, so it wins when a name also contains Van or Truck.
		if(name.Contains("Car"))
		{
			audioController.playSoundEffect(SoundEffects.SmallVehicleSound);
		}
		else if(name.Contains("Van"))
		{
			audioController.playSoundEffect(SoundEffects.LargeVehicleSound);
		}
		else if(name.Contains("Truck"))
		{
			audioController.playSoundEffect(SoundEffects.LargeVehicleSound);
		}
		}	
	}
}
