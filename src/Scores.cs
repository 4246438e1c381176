/*
 * Tracks the running score and the saved high-score table. Awake finds the controllers and loads
 * the best score, and Start binds the HUD labels and loads or seeds the table from PlayerPrefs.
 * Each frame, Update adds time points as the gull flies, and AddToCurrentScore applies multipliers
 * and opens a short combo window. When that window expires, Update shows a combo title based on
 * the points gathered in it. CheckHighScore recolours the score text against the loaded best.
 * AddNewScore, SaveScores and ResetScores keep the persisted table in step with the highScores
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scores : MonoBehaviour
{
	#region Enum
	public enum PointType { None, Shot, DareDevil, Pickup };
	#endregion

	#region Classes/Structs
	public class Score
	{
		public int fbID;
		public int points;
		public string playerName;
	}
	#endregion

	#region Variables
	/// <summary>
	/// Groups thousands in the score display, padded to seven digits, so 12345 shows as
	/// "0,012,345".
	/// </summary>
	private string scoreFormat = "0,000,000";
	public int currentScore;
	private int playerScore;
	private int highScore;
	private int missionScore;
	private Transform player;
	public string dataPath = "/data/HighScores.xml";
	public List<Score> highScores;
	private Color notifierColour;
	/// <summary>
	/// Blue channel of the combo label colour; it runs from 1 (white) towards 0 (yellow) as a combo
	/// grows.
	/// </summary>
	private float toGold = 1;
	private string lastStreakObj;
	private int currentStreak;
	public bool highScoreNotice;
	public bool ringthrough;
	public bool birdoShot;
	public bool brackbirdoShot;
	private int multiplier;
	private int maxMultiplier = 9;
	private int timeScore = 100;
	private float scoreStep = 20.0f;
	private bool timing;
	private bool countDownOver;
	private float countDownTime;
	/// <summary>
	/// Length in seconds of the combo window, which restarts on every award.
	/// </summary>
	private static float time = 0.7f;
	/// <summary>
	/// Points gathered in the current combo; Update reads it to choose a title once the window
	/// closes.
	/// </summary>
	private int comboPoints;

	private GullBehaviour seagull;
	private GameHUD HUD;
	private Missions missions;
	private GameController gameController;
	private UISprite frame;
	private AudioController audioController;
	private ExperienceController experienceController;
	
#pragma warning disable 108
	private UILabel[] streakNotes;
	private UILabel scoreText;
	public UILabel ScoreAdd_1;
#pragma warning restore 108

	private static List<object> friends = null;
	private static Dictionary<string, string> profile = null;
	private static List<object> scores = null;
	private static Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();

	private Color goldcolour = new Color(1f, 0.84f, 0f);
	private Color daredevilcolour = new Color(1f, 0.4f, 0.4f);
	
	public int[] pointsValues;
	public Material[] pointsIcons;
	public Material[] multiplierIcons;
	
	/// <summary>
	/// Accumulates deltaTime times gull speed; it is cleared each time it reaches scoreStep and
	/// time points are added.
	/// </summary>
	private float currentScoreStep;
	#endregion

	#region Startup
	void Awake()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		experienceController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ExperienceController>();
		player = gameController.player.transform;
		seagull = gameController.player.GetComponent<GullBehaviour>();
		missions = GameObject.FindGameObjectWithTag ("Mission").GetComponent<Missions>();
		// Read once here; CheckHighScore writes a new best to PlayerPrefs but never raises this
		// field, so comparisons stay against the best loaded at startup until ResetScores.
		highScore = PlayerPrefs.GetInt("highScore", 0);
	}
	
	public void Start()
	{

		notifierColour = new Color(0,0,0); 
		countDownTime = time;
		
		int[] points = PlayerPrefsX.GetIntArray("HighScorePoints");
		string[] names = PlayerPrefsX.GetStringArray("HighScoreNames");
		
		HUD = gameController.hud.GetComponent<GameHUD>();
		streakNotes = new UILabel[3];
		
		audioController = AudioController.instance; 
		streakNotes[0] = HUD.streakNotes[0];
		streakNotes[1] = HUD.streakNotes[1];
		streakNotes[2] = HUD.streakNotes[2];
		scoreText = HUD.scoreText;
		frame = HUD.frame;
		ScoreAdd_1 = HUD.ScoreAdd_1;
		multiplier = 1;
		missionScore = 500000;
		
		highScores = new List<Score>();
		
		// An empty saved points array means no table exists yet, so 15 blank entries are created
		// and saved at once.
		if (points.Length == 0)
		{
			CreateNew();
			SaveScores();
		}
		else
		{
			for (int i = 0; i < names.Length; i++)
			{
				Score score = new Score();
				score.playerName = names[i];
				score.points = points[i];
			
				highScores.Add(score);
			}
		}
	}
	
	private void CreateNew()
	{
		highScores.Clear();
		for(int i = 0; i < 15; ++i)
		{
			Score score;
			score = new Score();
			score.playerName = string.Empty;
			score.points = 0;
			
			highScores.Add(score);
		}
	}
	#endregion

	#region Score
	
	public void Update()
	{
		if (timing) 
		{
			countDownTime -= Time.deltaTime;
			if (countDownTime <= 0) 
			{
				timing = false;
				countDownOver = true;
				
				// Thresholds scale with both multipliers. With multiplier 2 and baseMultiplier 1
				// they are 50, 100, 150 and 200, so 120 combo points shows "Strider!". Below the
				// first threshold, no title is shown.
				if (comboPoints >= ( 25 * multiplier *  experienceController.baseMultiplier) && comboPoints < ( 50 * multiplier * experienceController.baseMultiplier)) {
					toGold = 0.75f;
					notifierColour = new Color (1f, 1f, toGold);
					ScoreAdd_1.color = notifierColour;
					ScoreAdd_1.text = "Fly-by!";
					ScoreAdd_1.animation.Stop ("ScoreAdded");
					ScoreAdd_1.animation.Play ("ScoreAdded");
				} else if (comboPoints >= ( 50 * multiplier * experienceController.baseMultiplier) && comboPoints < ( 75 * multiplier * experienceController.baseMultiplier)) {
					toGold = 0.50f;
					notifierColour = new Color (1f, 1f, toGold);
					ScoreAdd_1.color = notifierColour;
					ScoreAdd_1.text = "Strider!";
					ScoreAdd_1.animation.Stop ("ScoreAdded");
					ScoreAdd_1.animation.Play ("ScoreAdded");
				} else if (comboPoints >= ( 75 * multiplier * experienceController.baseMultiplier) && comboPoints< (100 * multiplier *  experienceController.baseMultiplier)) {
					toGold = 0.25f;
					notifierColour = new Color (1f, 1f, toGold);
					ScoreAdd_1.color = notifierColour;
					ScoreAdd_1.text = "Danger Zone!";
					ScoreAdd_1.animation.Stop ("ScoreAdded");
					ScoreAdd_1.animation.Play ("ScoreAdded");
				} else if (comboPoints >= (100 * multiplier * experienceController.baseMultiplier)) {
					toGold = 0;
					notifierColour = new Color (1f, 1f, toGold);
					ScoreAdd_1.color = notifierColour;
					ScoreAdd_1.text = "Top Gull!";
					ScoreAdd_1.animation.Stop ("ScoreAdded");
					ScoreAdd_1.animation.Play ("ScoreAdded");
				}

				// These flags are checked after the tier titles, so they override the text but
				// keep the tier colour; each flag is cleared once it has been shown.
				if (ringthrough) {
					ScoreAdd_1.text = "Hasty Bird!";
					ScoreAdd_1.animation.Stop ("ScoreAdded");
					ScoreAdd_1.animation.Play ("ScoreAdded");
					ringthrough = false;
				}
				
				if (birdoShot) {
					ScoreAdd_1.text = "Bird Of Prey!";
					ScoreAdd_1.animation.Stop ("ScoreAdded");
					ScoreAdd_1.animation.Play ("ScoreAdded");
					birdoShot = false;
				}
			}
		}
		
		// Once the game starts, looks the label up by its scene path if it is still missing, and
		// shows "GO!".
		if (ScoreAdd_1 == null && gameController.GameStarted) {
			ScoreAdd_1 = GameObject.Find ("Menus/Camera/Anchor/HUD/ScoreSprite/Label_1").GetComponent<UILabel> ();
			ScoreAdd_1.text = "GO!";
			ScoreAdd_1.animation.Play ("ScoreAdded");
		}


		
		// Time points come from distance, not frames. With gullSpeed 10, the 20-unit step is
		// reached every 2 seconds and adds 100 points.
		currentScoreStep += Time.deltaTime * seagull.gullSpeed;
		
		if(!gameController.isGameOver)
		{
			if (currentScoreStep >= scoreStep && gameController.GameStarted == true)
			{	
				CurrentScore = (currentScore + timeScore);

				missions.ScoreMissions(CurrentScore, timeScore);
				missions.DistanceMissions((int)scoreStep);
				
				CheckHighScore();

				currentScoreStep = 0;
			}
		}
		else if (gameController.isGameOver)
		{
			// After game over, the score is only reassigned, which refreshes the label without
			// adding points.
			CurrentScore = currentScore;
		}
			
		// The threshold doubles each time the score reaches it, starting at 500000.
		if (currentScore >= missionScore)
		{
			missionScore = missionScore * 2;
		}

	}
	
	#region CurrentScore
	public int CurrentScore
	{
		get 
		{ 
			return currentScore; 
		}
		// Every score change goes through here so that the HUD label stays formatted.
		set 
		{
			
			currentScore = value;
			
			if (scoreText != null)
			{
				scoreText.text = currentScore.ToString(scoreFormat);
			}
		}
	}
	#endregion
	
	#region HighScore
	public int HighScore
	{
		get { return PlayerPrefs.GetInt("highScore", 0); }
	}
	#endregion
	
	public void AddToCurrentScore(int Points, PointType Type)
	{	
		// Both multipliers scale the award, so 50 points with multiplier 3 and baseMultiplier 2
		// adds 300.
		Points = Points * multiplier * experienceController.baseMultiplier;
		CurrentScore = (currentScore + Points);
		CheckHighScore();
		missions.ScoreMissions(CurrentScore, Points);

		if (ScoreAdd_1 != null) 
		{	
			// The first award after a window closes starts a new combo at white. Awards inside the
			// window add to it, shift the colour 0.05 towards yellow and restart the 0.7 s
			// countdown.
			if(countDownOver) {
				comboPoints = Points;
				toGold = 1;
				notifierColour = new Color(1f,1f,toGold);
				ScoreAdd_1.color = notifierColour;
				ScoreAdd_1.text = "+" + comboPoints; 
				ScoreAdd_1.animation.Stop("ScoreAdded");
				ScoreAdd_1.animation.Play("ScoreAdded");
				countDownOver = false;
				countDownTime = time;
				timing = true;
			} else {
				comboPoints += Points;
				toGold -= .05f;
				notifierColour = new Color(1f, 1f, toGold); 
				ScoreAdd_1.color = notifierColour;
				ScoreAdd_1.text = "+" + comboPoints; 
				ScoreAdd_1.animation.Stop("ScoreAdded");
				ScoreAdd_1.animation.Play("ScoreAdded");
				timing = true;
				countDownTime = time;
			}
		}
	}
	
	public void CheckHighScore()
	{

		// Passing the best turns the text gold and saves the new best right away.
		if(currentScore > highScore) 
		{
			if (scoreText != null)
			{
				scoreText.color = goldcolour;
				highScoreNotice = true;
			}
			
			PlayerPrefs.SetInt("highScore", currentScore);
		}
		else
		{
			if(scoreText != null)
				scoreText.color = Color.Lerp(Color.white, Color.green, ((float)(currentScore)/(float)(highScore+1))); 
		}
	}
	#endregion

	#region StreakText
	/// <summary>
	/// Consecutive hits on the same object name build a streak, and a different name restarts it at
	/// 1.
	/// </summary>
	public void AddStreak(string LastStreak)
	{	
		if(LastStreak != lastStreakObj) 
		{
			currentStreak = 0;
		}
		
		lastStreakObj = LastStreak;
		currentStreak++;
		
		if(lastStreakObj == "coin(Clone)") 
		{
			// The coin streak pays at 5 and at 10, then restarts after 10.
			if(currentStreak == 5) 
			{
				ShowStreak( "5 coin streak!" );
				AddToCurrentScore(500, PointType.None);
			}
			else if(currentStreak == 10) 
			{
				ShowStreak("10 coin streak!");
				AddToCurrentScore(1000, PointType.None);
				currentStreak = 0;
			}
		}
		else if(lastStreakObj == "Car(Clone)" || lastStreakObj == "Van(Clone)" || lastStreakObj == "Truck(Clone)") 
		{ 
			// Dodges by car, van and truck count together. Only the 1st and 5th pay, and this
			// count is never reset here.
			if(currentStreak == 1) 
			{
				ShowStreak( "1 car dodge streak!" );
				AddToCurrentScore(500, PointType.None);
			} 
			else if(currentStreak == 5) 
			{
				ShowStreak("5 car dodge streak!");
				AddToCurrentScore(1000, PointType.None);
			}
		}
		
	}
	
	public void ShowStreak(string StreakText)
	{
		streakNotes[0].text = StreakText;
	}
	
	public void HideStreaks()
	{
		if(streakNotes[2].enabled)
			streakNotes[2].transform.position = new Vector3(-400, 250, 0);
	}
	#endregion

	#region Miscellaneous
	public void DistanceAward(int Distance)
	{
		// Pads by magnitude, so 5 shows "05". Distances of 1,000,000 or more show nothing.
		if(Distance < 100)
			ShowStreak(Distance.ToString("00") + " Metres!");
		else if(Distance < 1000) 
			ShowStreak(Distance.ToString("000") + " Metres!");
		else if(Distance >= 1000 && Distance < 10000)
			ShowStreak(Distance.ToString("0,000") + " Metres!");
		else if(Distance >= 10000 && Distance < 100000)
			ShowStreak(Distance.ToString("00,000") + " Metres!");
		else if(Distance >= 100000 && Distance < 1000000)
			ShowStreak(Distance.ToString("000,000") + " Metres!");
	}
	#endregion
	
	private Color GetColourFromType(PointType Type)
	{
		switch(Type)
		{
		case PointType.Pickup:
			return Color.yellow;
		case PointType.Shot:
			return goldcolour;
		case PointType.DareDevil:
			return daredevilcolour;
		default:
			return Color.white;
		}
	}
	
	/// <summary>
	/// The list is sorted best first, so the first entry beaten sets the rank. The last entry is
	/// dropped to keep the length, and the new one is inserted and saved. For example, 700 beating
	/// the entry at index 3 returns 3. A tie places nothing and returns -1.
	/// </summary>
	public int AddNewScore(int Points, string PlayerName)
	{		
		for (int i = 0; i < highScores.Count; i++)
		{
			if(Points > highScores[i].points)
			{
				highScores.RemoveAt(highScores.Count - 1);
		
				Score score = new Score();
					
				score.playerName = PlayerName;
				score.points = Points;
			
				highScores.Insert(i, score);
				
				SaveScores();
				
				return i;
			}
		}
		
		return -1;
	}

	#region Public Methods
	/// <summary>
	/// Names and points are saved as parallel arrays under the same keys that Start reads.
	/// </summary>
	public void SaveScores()
	{
		int[] points = new int[highScores.Count];
		string[] names = new string[highScores.Count];
		
		for (int i = 0; i < names.Length; i++)
		{
			names[i] = highScores[i].playerName;
			points[i] = highScores[i].points;
		}
		
		PlayerPrefsX.SetIntArray("HighScorePoints", points);
		PlayerPrefsX.SetStringArray("HighScoreNames", names);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Clears the saved keys and the cached best, then rebuilds a blank table in memory only; it is
	/// saved when a later SaveScores runs.
	/// </summary>
	public void ResetScores()
	{
		PlayerPrefs.DeleteKey("HighScorePoints");
		PlayerPrefs.DeleteKey("HighScoreNames");
		PlayerPrefs.DeleteKey("highScore");
		PlayerPrefs.Save();
		highScore = 0;
		
		CreateNew();
	}
	
	public List<Score> HighScores
	{
		get { return highScores; }
	}
	
	/// <summary>
	/// Out-of-range ranks, including the -1 from AddNewScore, are ignored.
	/// </summary>
	public void UpdateScoreName(int Rank, string Name)
	{
		if(Rank > -1 && Rank < highScores.Count)
		{
			highScores[Rank].playerName = Name;
			SaveScores();
		}
	}
	
	public int Multiplier
	{
		get {return multiplier; }
		// Values above 9 are ignored, not clamped; there is no lower bound.
		set { 
			if(value <= maxMultiplier)
				multiplier = value; 
		}
	}
	
	#endregion

}
