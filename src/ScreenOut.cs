/*
 * Plays the slide-out sound effect on click, using the shared audio controller cached in Start.
 */
using UnityEngine;

public class ScreenOut : MonoBehaviour {
	
    private AudioController audioController;
    // Use this for initialization
    void Start ()
    {
        audioController = AudioController.instance; 
    }
    
    void OnClick(){
      audioController.playSoundEffect( SoundEffects.ScreenSlideOut );
    }
}
