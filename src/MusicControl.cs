using UnityEngine;

/// <summary>
/// Singleton-style audio hub; expects at least three AudioSource components on its GameObject, used
/// in component order.
/// </summary>
public class MusicControl : MonoBehaviour {
	public static MusicControl instance;						//static instance of MusicControl
	
	public AudioClip mainTrack;
	public AudioClip gameoverTrack;
	public AudioClip titleTrack;
	public float musicVolume; 						// Volume of the music 
	
	private AudioSource gameMusicAudio;
	private AudioSource gameOverAudio;
	private AudioSource titleMusic;
	
	// Music Control
	private bool gameMusicPlaying;
	private bool gameOverPlaying;
	private bool titleMusicPlaying;



	void Awake(){
		instance = this;										//store this instance of MusicControl
	}
	
	// Use this for initialization
	void Start () {
		// Audio 
		AudioSource[] sources = gameObject.GetComponents<AudioSource>();
		// Order matters: source 0 is game music, 1 is game-over, 2 is title; fewer than three
		// sources throws here.
		this.gameMusicAudio = sources[0];
		this.gameOverAudio = sources[1];
		this.titleMusic = sources[2];
		
		gameMusicAudio.clip = mainTrack;
		gameMusicAudio.loop = true;
		// Clamp01 keeps the inspector value in the 0..1 range AudioSource accepts, so 1.5 becomes
		// 1 and -0.2 becomes 0.
		gameMusicAudio.volume = Mathf.Clamp01(musicVolume);
		// Game music starts idle; playGameMusicAudio(true) is needed to start it.
		gameMusicAudio.Pause();
		
		gameOverAudio.clip = gameoverTrack;
		gameOverAudio.loop = true;
		gameOverAudio.volume = Mathf.Clamp01(musicVolume);
		
		titleMusic.clip = titleTrack;
		titleMusic.loop = true;
		titleMusic.volume = Mathf.Clamp01(musicVolume);
	}//END Start()


	/// <summary>
	/// With music disabled nothing plays or pauses, but the flag still records the request.
	/// </summary>
	public void playGameMusicAudio (bool play) {
		if (SoundController.MusicEnabled){
			if(play){
				if (this.gameMusicAudio != null){
					this.gameMusicAudio.Play();
				}//END IF
			}else{
				if (this.gameMusicAudio != null){
					this.gameMusicAudio.Pause();
				}//END IF
			}// END IF
		}//END IF
		this.gameMusicPlaying = play;
	}//END playGameMusicAudio()
	
	public void playGameOverAudio (bool play) {
		if (SoundController.MusicEnabled){
			if(play){
				if (this.gameOverAudio != null){
					this.gameOverAudio.Play();
				}//END IF
			}else{
				if (this.gameOverAudio != null){
					this.gameOverAudio.Pause();
				}//END IF
			}// END IF
		}//END IF
		this.gameOverPlaying = play;
	}//END playGameOverAudio()


	public void playTitleMusicAudio (bool play) {
		if (SoundController.MusicEnabled){
			if(play){
				if (this.titleMusic != null){
					this.titleMusic.Play();
				}//END IF
			}else{
				if (this.titleMusic != null){
					this.titleMusic.Pause();
				}//END IF
			}// END IF
		}//END IF
		this.titleMusicPlaying = play;
	}//END playTitleMusicAudio()
	
	// Update is called once per frame
	void Update () {
	
	}//END Update()
	
	/// <summary>
	/// Records which tracks were actually playing before pausing, so ResumeMusic restarts only
	/// those.
	/// </summary>
	public void PauseMusic () {
		if(this.gameMusicAudio != null){
			this.gameMusicPlaying  = this.gameMusicAudio.isPlaying;
			this.gameMusicAudio.Pause();
		}else{ this.gameMusicPlaying = false; }
		
		if(this.gameOverAudio != null){
			this.gameOverPlaying = this.gameOverAudio.isPlaying;
			this.gameOverAudio.Pause();
		}else{ this.gameOverPlaying = false; }
		
		if(this.titleMusic != null){
			this.titleMusicPlaying = this.titleMusic.isPlaying;
			this.titleMusic.Pause();
		}else{ this.titleMusicPlaying = false; }
	}//END PauseMusic()
	
	/// <summary>
	/// Relies on the flags from PauseMusic or the play methods; a flag set while its source is null
	/// would throw here.
	/// </summary>
	public void ResumeMusic () {
		if(this.gameMusicPlaying){
			this.gameMusicAudio.Play();
		}
		if(this.gameOverPlaying){
			this.gameOverAudio.Play();
		}
		if(this.titleMusicPlaying){
			this.titleMusic.Play();
		}
	}//END ResumeMusic()
	
	public AudioSource GameMusicSource{
		get{ return this.gameMusicAudio; }
	}
	
	public AudioSource GameOverMusicSource{
		get{ return this.gameOverAudio; }
	}
}//END Class
