/*
 * When the seagull enters its trigger, sets the controller's powerupsCycling flag, then shrinks to
 * nothing and deactivates itself.
 */
using UnityEngine;

public class SupplyDrop : MonoBehaviour 
{
	int randomPowerUp;
	public GameController gameController;
	GullBehaviour seagull;
	bool collected;
	
	
	void Awake () 
	{
		gameController = GameObject.Find("GameManagers/gameController").GetComponent<GameController>();
		seagull = gameController.player.GetComponent<GullBehaviour>();
	}

	void Update () 
	{
		if(collected == true)
		{
			// At 60 fps a third of the remaining scale goes each frame. Scale is not restored
			// here.
			transform.localScale = Vector3.Lerp (transform.localScale, Vector3.zero, 20F * Time.deltaTime );
			if(transform.localScale.x < 0.01F)
			{
				gameObject.SetActive(false);
				collected = false;
			}
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{		
		if (other.gameObject.CompareTag("seagull"))
		{
			gameController.powerupsCycling = true;
			collected = true;
		}
	}
}
