/*
 * Toggles a button between an on sprite with its collider enabled and an off sprite with clicks
 * disabled, starting in the state chosen by startState.
 */
using UnityEngine;

public class scorebuttonScript : MonoBehaviour {

	public bool startState;
	
	public UISprite mySprite;
	public string onString;
	public string offString;
    
    AudioController audioController;
    
    public void SwitchOn()
    {
        collider.enabled = true;
        mySprite.spriteName = onString;
    }
    
    public void SwitchOff()
    {
        // This plays on every switch off, including the first one from Start when startState is
        // false, so audioController must be assigned before any call.
        audioController.playSoundEffect( SoundEffects.ScreenSlideIn );
        collider.enabled = false;
        mySprite.spriteName = offString;
    }
    
	void Start () {
     
        audioController = AudioController.instance;
        
		if(startState)
		{
			SwitchOn();	
		}
		else
		{
			SwitchOff();	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
