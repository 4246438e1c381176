using UnityEngine;

/// <summary>
/// The game's state hub on "GameManagers/gameController" (tag GameController), next to
/// MusicControl and ExperienceController. Holds the flags every script reads and starts a flight.
/// </summary>
public class GameController : MonoBehaviour
{
	#region Variables
	public GameObject player;
	public GameObject hud;
	public GameObject missionScreen;
	public GameObject pauseScreen;

	public bool isPaused;
	public bool isGameOver;
	public bool isInBoost;
	public bool isInside;
	public bool isInTutorial;
	public bool isTitleScreenActive = true;
	public bool soundOn = true;
	public bool powerupsCycling;

	/// <summary>
	/// Seconds of play: counted only while the game has started and is neither paused nor over.
	/// </summary>
	public float playTime;

	private bool gameStarted;
	private float powerupTime;
	private int currentCoins;
	private MusicControl musicControl;
	#endregion

	#region Startup
	void Awake()
	{
		musicControl = GetComponent<MusicControl>();
		// Sound and music start on; SoundController finds MusicControl on this same object.
		SoundController.Initialise(true, true);
	}
	#endregion

	void Update()
	{
		// Objects that check soundOn follow the global sound switch.
		soundOn = SoundController.SoundEnabled;

		if (gameStarted && !isPaused && !isGameOver)
		{
			playTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Starts a flight (the title's play button): title music off, game music on.
	/// </summary>
	public void StartGame()
	{
		musicControl.playTitleMusicAudio(false);
		musicControl.playGameMusicAudio(true);
		isTitleScreenActive = false;
		gameStarted = true;
	}

	#region Properties
	public bool GameStarted
	{
		get { return gameStarted; }
	}

	/// <summary>
	/// Time left on the active power-up; the powers spend it per shot.
	/// </summary>
	public float PowerupTime
	{
		get { return powerupTime; }
		set { powerupTime = value; }
	}

	/// <summary>
	/// Coins picked up in this flight.
	/// </summary>
	public int CurrentCoins
	{
		get { return currentCoins; }
		set { currentCoins = value; }
	}
	#endregion
}
