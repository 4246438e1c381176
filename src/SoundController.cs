/*
 * Holds global sound, music and game-sound flags in static state. Initialise must run first,
 * because it finds the music component that the game-sounds setter needs. Turning game sounds off
 * or on stops or plays every AudioSource found in the scene, except the game-over music source.
 */
using UnityEngine;

public static class SoundController
{
	private static bool soundEnabled;
	private static bool musicEnabled;
	private static bool gameSoundsEnabled;
	private static MusicControl music;
	
	public static void Initialise(bool Sound, bool Music)
	{
		soundEnabled = Sound;
		musicEnabled = Music;
		
		gameSoundsEnabled = true;
		
		music = GameObject.FindGameObjectWithTag("GameController").GetComponent<MusicControl>();
	}
	
	public static bool SoundEnabled
	{
		get { return soundEnabled; }
		set { soundEnabled = value; }
	}
	
	public static bool MusicEnabled 
	{
		get { return musicEnabled; }
		set { 
			musicEnabled = value;
		}
	}
	
	public static bool GameSoundsEnabled
	{
		get { return gameSoundsEnabled; }
		set { 
			gameSoundsEnabled = value;
			
			// Every source is restarted when the flag turns on, not only those that were playing
			// before.
			AudioSource[] audiosources = (AudioSource[])Object.FindObjectsOfType(typeof(AudioSource));
			
			
			foreach (AudioSource audiosource in audiosources)
			{
				if(audiosource == music.GameOverMusicSource)
					continue;
				
				if(!gameSoundsEnabled)
					audiosource.Stop();
				else 
					audiosource.Play();
			}
		}
	}
}
