/*
 * Starts a looping idle clip when sound is on at Start, choosing it at random from the set that
 * matches the GameObject's name, Harrison, Timmy or Francis; any other name plays nothing.
 * StopNPCAudio pauses the clip, which keeps its playback position.
 */
using UnityEngine;

public class NPCIdleAudio : MonoBehaviour {
	
	public AudioClip[] harrisonIdle;
	public AudioClip[] francisIdle;
	public AudioClip[] timmyIdle;
	
	private GameController gameController;
	
	// Use this for initialization
	void Start () {
		gameController = (GameObject.FindGameObjectWithTag("GameController")).GetComponent<GameController>();
		
		// Looping and volume are set even when sound is off and no clip is chosen.
		audio.loop = true;
		
		audio.volume = 1.0f;
		
		if(name == "Harrison")
		{
			if(SoundController.SoundEnabled)
			{
				audio.clip = harrisonIdle[Random.Range(0,harrisonIdle.Length)];
				audio.Play();
			}
		}
		else if(name == "Timmy")
		{
			if(SoundController.SoundEnabled)
			{
				audio.clip = timmyIdle[Random.Range(0,timmyIdle.Length)];
				audio.Play();
			}
		}
		else if(name == "Francis")
		{
			if(SoundController.SoundEnabled)
			{
				audio.clip =  francisIdle[Random.Range(0, francisIdle.Length)];
                audio.Play();
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void StopNPCAudio()
	{
		audio.Pause();
	}
}
