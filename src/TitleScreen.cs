/*
 * Drives the title screen labels. It shows the stored coin total and briefly shows a tooltip
 * saying whether music, sound or tutorial is on, read from each icon's current sprite name. Each
 * Show method restarts the one HideTooltip coroutine by name, so only one fade runs at a time.
 */
using UnityEngine;
using System.Collections;

public class TitleScreen : MonoBehaviour {
    
    public UILabel coins;
    public UILabel tooltip;
    public UISprite musicIcon_title;
    public UISprite soundIcon_title; 
    public UISprite tutorialIcon;    
    
    /// <summary>
    /// With "000,000", a total of 1234 shows as 001,234.
    /// </summary>
    public string coinsFormat = "000,000";
    
    GameController gameController;
    
	// Use this for initialization
	void Awake () {
        
        coins.text = PlayerPrefs.GetInt("TotalCoins").ToString(coinsFormat);
        
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        
        animation.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
        
	}
    
    public void UpdateCoins(){
        coins.text = PlayerPrefs.GetInt("TotalCoins").ToString(coinsFormat);
    }
    
    public void ShowMusicTooltip(){
        tooltip.alpha = 1f;
        // The state comes only from the sprite name, so any name other than music1 reads as Off.
        tooltip.text = "Music: " + (musicIcon_title.spriteName == "music1" ? "On" : "Off");
        tooltip.gameObject.SetActive(true);
        // StopCoroutine by string only stops routines started by string, so both calls must use
        // the name for a new tooltip to cancel the old fade.
        StopCoroutine("HideTooltip");
        StartCoroutine("HideTooltip");
    }
    
    public void ShowSoundTooltip(){
        tooltip.alpha = 1f;
        tooltip.text = "Sound: " + (soundIcon_title.spriteName == "sound1" ? "On" : "Off");
        tooltip.gameObject.SetActive(true);
        StopCoroutine("HideTooltip");
        StartCoroutine("HideTooltip");
    }
    
    public void ShowTutorialTooltip(){
        tooltip.alpha = 1f;
        tooltip.text = "Tutorial: " + (tutorialIcon.spriteName == "tutorial1" ? "On" : "Off");
        tooltip.gameObject.SetActive(true);
        StopCoroutine("HideTooltip");
        StartCoroutine("HideTooltip");
    }
    
    public IEnumerator HideTooltip(){
        
        // Alpha starts at 2 and drops by 1 per second of frame time, so the label is hidden about
        // two seconds after the last Show call.
        float tooltipAlpha = 2f;
        while(tooltipAlpha >= 0f){
            
            tooltip.alpha = tooltipAlpha;
            yield return null;
            tooltipAlpha -= 1f * Time.deltaTime; 
        }
        
        tooltip.gameObject.SetActive(false);
    }    
}
