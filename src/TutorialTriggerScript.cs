/*
 * When an object tagged seagull enters, shows one tutorial prompt on the player's GullControl: the
 * swiper, else the powerup label, else the tapper.
 */
using UnityEngine;

public class TutorialTriggerScript : MonoBehaviour {

    GullControl gullController;

    public bool isPowerup = false;
    public bool isSwiper = false;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider other)
    {
        if(other.CompareTag("seagull"))
        {
            // Start does nothing, so the controller is found on the first entry and cached for
            // later ones.
            if (gullController == null)
            {
                gullController = GameObject.Find("gull_Player").GetComponent<GullControl>();
            }

            // isSwiper wins if both flags are set; with neither set, the tapper is shown.
            if (isSwiper)
            {
                gullController.ActivateSwiper(true);
            }

            //If Tutorial Panel has powerup panel
            //else Tutorial panel has Tapper

            else if (isPowerup)
            {
                gullController.ActivatePowerupLabel(true);
            }

            else
            {
                gullController.ActivateTapper(true);
            }

        }
           
    }

   
}
