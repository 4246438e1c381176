/*
 * Plays the slide-in sound effect when its object is clicked, using the shared audio controller
 * fetched in Start.
 */
using UnityEngine;

public class ScreenIn : MonoBehaviour
{	
    private AudioController audioController;
    // Use this for initialization
    void Start ()
    {
        audioController = AudioController.instance;  
    }
    
    void OnClick()
    {
        audioController.playSoundEffect( SoundEffects.ScreenSlideIn );
    }
}
