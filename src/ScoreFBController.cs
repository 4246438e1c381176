/*
 * Drives Facebook sign-in and friend invites for one sign-in button. On start, a coroutine pings a
 * fixed address for up to five seconds and, if it answers, sets the button art to match whether a
 * session exists. Login and invite clicks play a sound and, without a session, start a login whose
 * callback switches the art to "signout" or plays the slide-out sound on failure. An invite that
 * needed a login continues into the app request dialog once the login succeeds.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;

using System.Net.Sockets;

public class ScoreFBController : MonoBehaviour
{
	private AudioController audioController;
	public UISprite signInSprite;
    public UIButton signInButton;
	public FacebookScores fbScores;

	void Start () 
	{
		StartCoroutine(CheckConnectionToMasterServer());
		audioController = AudioController.instance;
	}

	IEnumerator CheckConnectionToMasterServer()
	{
		Ping pingMasterServer = new Ping("203.0.113.24");
		print(pingMasterServer.ip);	
		float startTime = Time.time;
		// Polls every 0.1 seconds and stops at whichever comes first, the ping answering or five
		// seconds passing.
		while(!pingMasterServer.isDone && Time.time < startTime + 5.0f)
		{
			yield return new WaitForSeconds(0.1f);
		}

		// On timeout the button art is left as set in the scene.
		if(pingMasterServer.isDone)
		{

			if(FB.IsLoggedIn){signInSprite.spriteName = "signout";signInButton.normalSprite = "signout";}
			else{signInSprite.spriteName = "signin"; signInButton.normalSprite = "signin";}
		}
	}
	
    public void LoginClicked()
    {
		audioController.playSoundEffect(SoundEffects.ScreenSlideIn);
        if (!FB.IsLoggedIn)
        {
            FB.Login("email, publish_actions, user_friends,user_games_activity,friends_games_activity", LoginCallback);
        }
        else
        {
            // Logout takes no callback, so the art is reset to "signin" right away.
            FB.Logout();
			signInSprite.spriteName = "signin"; 
            signInButton.normalSprite = "signin";
        }
    }
	
	public void InviteClicked()
	{
		audioController.playSoundEffect(SoundEffects.ScreenSlideIn);
		if(!FB.IsLoggedIn)
		{
			print("not Logged in");
			// InviteLoginCallback resumes the invite only if this login succeeds.
			FB.Login("email, publish_actions, user_friends,user_games_activity,friends_games_activity", InviteLoginCallback);
		}
		else
		{
			InviteMates();
		}
	}
	
	private void InviteLoginCallback(FBResult result)
	{
		// Success is judged by the session state, not by the contents of the result.
		if(FB.IsLoggedIn)
		{
			{
				signInSprite.spriteName = "signout"; 
				signInButton.normalSprite = "signout";
				InviteMates();
			}
		}
		else
		{
			audioController.playSoundEffect(SoundEffects.ScreenSlideOut);
		}
	}
	
	public void InviteMates()
	{
		FB.AppRequest(
		    "Wreck the place with the Ace Gull! Check out Grand Theft Seagull.", // suggested text
		    null, // All friends
		    null, // filters
		    null, // excluded ids
		    null, // max recipients
		    "Play GTS",
		    "Play Grand Theft Seagull!",
		    appRequestCallback // callback
		);
	}
	
	private void appRequestCallback(FBResult result)
	{  
		Util.Log("appRequestCallback");
      
    	if (result != null)
    	{
        	// The "cancelled" key marks a dismissed dialog and "request" marks a sent one; a
        	// response with neither, or one that is no JSON object, is ignored.
        	var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object> ?? new Dictionary<string, object>();
			// Only whether a key is present matters; the value written to obj is never read.
			object obj = 0;
			if (responseObject.TryGetValue ("cancelled", out obj))
			{
				audioController.playSoundEffect(SoundEffects.ScreenSlideOut);
				Util.Log("Request cancelled");
			}
			else if (responseObject.TryGetValue ("request", out obj))
			{
				Util.Log("Request sent");
			}
    	}
  	}
	
	
	private void LoginCallback(FBResult result)
    {
		Util.Log("LoginCallback");
        // A failed or cancelled login leaves the art unchanged and only plays the slide-out sound.
        if (FB.IsLoggedIn)
        {
            OnLoggedIn();
			
        }
		else{audioController.playSoundEffect(SoundEffects.ScreenSlideOut);}

    }
	
	private void OnLoggedIn()
    {
        Util.Log("Logged in. ID: " + FB.UserId);
        signInSprite.spriteName = "signout"; 
        signInButton.normalSprite = "signout";
		
    }
	
	void Update () 
	{
	}	
}
