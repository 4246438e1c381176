/*
 * Tracks three mission slots, each taking a MissionDefinition from its own array at the shared
 * saved index missionProgress, and passes gameplay events on to the current daily challenge. A
 * counting method counts an event only when its slot's definition has the matching type and the
 * slot is not complete. It then redraws that slot's pause bar, and at the target it marks the slot
 * complete, saves it, shows a HUD banner and calls CheckMissions. The pause completion sprites'
 * enabled flags hold completion state, and once all three are on, CheckMissions moves every slot
 * to the next index. Menu browsing moves progressCount, never missionProgress.
 */
using UnityEngine;

/// <summary>
/// Missions.
/// </summary>
public class Missions : MonoBehaviour
{

	/// <summary>
	/// The mission one text.
	/// </summary>
	public string[] missionOneText;
	
	/// <summary>
	/// The mission two text.
	/// </summary>
	public string[] missionTwoText;
	
	/// <summary>
	/// The mission three text.
	/// </summary>
	public string[] missionThreeText;
	
	/// <summary>
	/// The collect items.
	/// </summary>
	public string[] collectItems;
	
	/// <summary>
	/// The powerup items.
	/// </summary>
	public string[] powerupItems;
	
	/// <summary>
	/// The enemy birds.
	/// </summary>
	public string[] enemyBirds;
	
	/// <summary>
	/// The mission one definitions.
	/// </summary>
	public MissionDefinition[] missionOneDefinitions;
	
	/// <summary>
	/// The mission two definitions.
	/// </summary>
	public MissionDefinition[] missionTwoDefinitions;
	
	/// <summary>
	/// The mission three definitions.
	/// </summary>
	public MissionDefinition[] missionThreeDefinitions;
	
	/// <summary>
	/// The mission one definition.
	/// </summary>
	public MissionDefinition missionOneDefinition;
	
	/// <summary>
	/// The mission two definition.
	/// </summary>
	public MissionDefinition missionTwoDefinition;
	
	/// <summary>
	/// The mission three definition.
	/// </summary>
	public MissionDefinition missionThreeDefinition;
	
	/// <summary>
	/// The mission screen display script.
	/// </summary>
	private MissionLabels missionScreen;
	/// <summary>
	/// The pause screen script.
	/// </summary>
	private PauseController pauseController;
	/// <summary>
	/// The game controller script.
	/// </summary>
	private GameController gameController;
	/// <summary>
	/// The ExperienceController script.
	/// </summary>
	private ExperienceController experienceController;
	/// <summary>
	/// Daily challenge that most counting methods also feed; its IsCurrentMissionComplete flag is
	/// checked before they call IncrementDailyChallenge, and DodgeCarStreak and ShootBalloon do not
	/// feed it at all.
	/// </summary>
	private DailyChallenge dailychallenge;
	/// <summary>
	/// The menu one.
	/// </summary>
	private GameObject missionOneMenu;
	/// <summary>
	/// The menu two.
	/// </summary>
	private GameObject missionTwoMenu;
	/// <summary>
	/// The menu three.
	/// </summary>
	private GameObject missionThreeMenu;
	/// <summary>
	/// The coins collected.
	/// </summary>
	private int coinsCollected;
	/// <summary>
	/// The burgers collected.
	/// </summary>
	private int burgersCollected;
	/// <summary>
	/// The tuna collected.
	/// </summary>
	private int tunaCollected;
	/// <summary>
	/// The balloons shot.
	/// </summary>
	private int balloonsShot;
	/// <summary>
	/// The lollies collected.
	/// </summary>
	private int lolliesCollected;
	/// <summary>
	/// The powerups collected.
	/// </summary>
	private int powerupsCollected;
	/// <summary>
	/// Gets or sets the cars shot.
	/// </summary>
	/// <value>The cars shot.</value>
	private int carsShot;
	/// <summary>
	/// Gets or sets the NP cs shot.
	/// </summary>
	/// <value>The NP cs shot.</value>
	private int NPCShot;
	/// <summary>
	/// Gets or sets the pigeons shot.
	/// </summary>
	/// <value>The pigeons shot.</value>
	private int pigeonsShot;
	/// <summary>
	/// Gets or sets the crows shot.
	/// </summary>
	/// <value>The crows shot.</value>
	private int crowsShot;
	/// <summary>
	/// The missiles shot.
	/// </summary>
	private int missilesDodged;
	/// <summary>
	/// The cars dodged.
	/// </summary>
	private int carsDodged;
	///<summary>
	///Used to keep of track of which arrayValues are currently being displayed on screen.
	///</summary>
	public int progressCount;
	/// <summary>
	/// This is used to keep track of which mission user is currently up to. It is used in conjunction with missionDefinions.
	/// </summary>
	private int missionProgress;
	/// <summary>
	/// Menu and pause labels for the three slots, copied from MissionLabels and PauseController in
	/// Awake; SetMissionTexts writes the same text to a menu label and its pause twin.
	/// </summary>
	private UILabel missionOne;
	private UILabel missionTwo;
	private UILabel missionThree;
	private UILabel pauseOne;
	private UILabel pauseTwo;
	private UILabel pauseThree;
	/// <summary>
	/// Menu label showing the saved coin total, formatted with coinsFormat in Awake and
	/// UpdateCoins.
	/// </summary>
	private UILabel menuCurrentCoins;
	/// <summary>
	/// Pause screen bars; fillAmount runs from 0 to 1 as count divided by target, and the sprite
	/// name switches to missionbar_complete at 1.
	/// </summary>
	private UISprite pauseProgressOne;
	private UISprite pauseProgressTwo;
	private UISprite pauseProgressThree;
	/// <summary>
	/// Stays null until Update finds it after the game starts; every banner method and
	/// HideStreakMission use it, so they need a started game and one Update frame.
	/// </summary>
	private UISprite Mission_frame;
	private TweenPosition mission_frame_tween;
	/// <summary>
	/// Menu paging buttons taken from MissionLabels; UpdateBackForwardButtons sets whether each can
	/// be pressed.
	/// </summary>
	private UIButton forward;
	private UIButton back;
	/// <summary>
	/// Metres accumulated toward a Travel mission across DistanceMissions calls; it resets to 0
	/// only on completion, so any excess over the target is dropped.
	/// </summary>
	private int distanceTravelled;
	/// <summary>
	/// HUD banners found in Update; distanceMissionStreak carries travel and score banners and
	/// collectMissionStreak the others, while a null distanceMissionStreak tells Update the lookup
	/// has not happened yet.
	/// </summary>
	private UILabel distanceMissionStreak;
	private UILabel scoreMissionStreak;
	private UILabel collectMissionStreak;
	/// <summary>
	/// Menu bars for the three slots; they are set to 0 or 1 only, never a partial fill.
	/// </summary>
	private UISprite menuOneProgress;
	private UISprite menuTwoProgress;
	private UISprite menuThreeProgress;
	/// <summary>
	/// Ticks on the menu for completed slots; browsing turns them on for past sets and off for
	/// later ones.
	/// </summary>
	private UISprite menuOneCompletion;
	private UISprite menuTwoCompletion;
	private UISprite menuThreeCompletion;
	/// <summary>
	/// The enabled flag of each pause tick is the live completion state: counting methods skip a
	/// slot while it is on, and CheckMissions advances only when all three are on.
	/// </summary>
	private UISprite pauseOneCompletion;
	private UISprite pauseTwoCompletion;
	private UISprite pauseThreeCompletion;
	/// <summary>
	/// Set in Start; banner methods play the mission chime through it.
	/// </summary>
	private AudioController audioController;
	/// <summary>
	/// Custom numeric format that pads to seven digits with grouping, so 1234 becomes 0,001,234 and
	/// 0 becomes 0,000,000.
	/// </summary>
	private string coinsFormat = "0,000,000";
	/// <summary>
	/// Initializes this missions script.
	/// </summary>
	private void Awake ()
	{
		// GameObject.Find looks objects up by name, so the scene needs active objects named
		// DailyChallengeScreen and gameController with these components; if one is missing, the
		// GetComponent call that follows throws.
		dailychallenge = GameObject.Find ("DailyChallengeScreen").GetComponent<DailyChallenge> ();
		gameController = GameObject.Find ("gameController").GetComponent<GameController> ();
		// The menu and pause scripts are reached through GameController fields, and the lines
		// below copy their labels and sprites into this component.
		missionScreen = this.gameController.missionScreen.GetComponent<MissionLabels> ();
		pauseController = gameController.pauseScreen.GetComponent<PauseController> ();
		// One saved index drives all three slots; PlayerPrefs.GetInt returns 0 when the key has
		// never been written, so a first run starts at the first definitions.
		this.missionProgress = PlayerPrefs.GetInt ("missionOneProgress");
		experienceController = this.gameController.GetComponent<ExperienceController> ();
		// The menu opens on the current set, so browsing starts from where the player is.
		this.progressCount = this.missionProgress;
		missionOne = missionScreen.missionOne;
		missionTwo = missionScreen.missionTwo;
		missionThree = missionScreen.missionThree;
		pauseOne = pauseController.pauseOne;
		pauseTwo = pauseController.pauseTwo;
		pauseThree = pauseController.pauseThree;
		menuOneProgress = missionScreen.menuOneProgress;
		menuTwoProgress = missionScreen.menuTwoProgress;
		menuThreeProgress = missionScreen.menuThreeProgress;
		menuOneCompletion = missionScreen.menuOneCompletion;
		menuTwoCompletion = missionScreen.menuTwoCompletion;
		menuThreeCompletion = missionScreen.menuThreeCompletion;
		pauseOneCompletion = pauseController.pauseOneCompletion;
		pauseTwoCompletion = pauseController.pauseTwoCompletion;
		pauseThreeCompletion = pauseController.pauseThreeCompletion;
		this.pauseProgressOne = pauseController.pauseProgressOne;
		this.pauseProgressTwo = pauseController.pauseProgressTwo;
		this.pauseProgressThree = pauseController.pauseProgressThree;
		// Must come after the six labels above are copied, since SetMissionTexts writes to them;
		// it also indexes every definition array at missionProgress, so each needs an entry there.
		SetMissionTexts (missionProgress);
		this.missionOneMenu = missionScreen.missionOneMenu;
		this.missionTwoMenu = missionScreen.missionTwoMenu;
		this.missionThreeMenu = missionScreen.missionThreeMenu;
		// Counters for the current targets start at zero whenever the component wakes; only
		// completion flags and the index are saved, so partial progress starts over.
		this.coinsCollected = 0;
		this.lolliesCollected = 0;
		this.tunaCollected = 0;
		this.burgersCollected = 0;
		this.lolliesCollected = 0;
		this.tunaCollected = 0;
		this.crowsShot = 0;
		this.pigeonsShot = 0;
		// Pause bars start empty; SetUpMissions fills completed slots to 1 just after.
		this.pauseProgressOne.fillAmount = 0;
		this.pauseProgressTwo.fillAmount = 0;
		this.pauseProgressThree.fillAmount = 0;
		// The paging buttons and coin label come from MissionLabels too.
		this.forward = missionScreen.forward;
		this.back = missionScreen.back;
		this.menuCurrentCoins = missionScreen.currentCoins;
		// A total of 12345 saved under TotalCoins shows as 0,012,345.
		this.menuCurrentCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString(coinsFormat);
		// Runs last because it writes to the completion and progress sprites copied above and
		// picks the three current definitions.
		SetUpMissions();
	}
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		// The singleton is read in Start, after the scene's Awake calls, and banner methods call
		// playSoundEffect on it, so they must not run before this.
		audioController = AudioController.instance;
	}
	
	
	/// <summary>
	/// Updates this instance.
	/// </summary>
	private void Update(){
		// Looks the HUD up once, on the first frame after GameStarted turns true, using
		// distanceMissionStreak alone as the marker; the path lookups throw if the HUD hierarchy
		// is renamed or inactive at that point.
		if (this.distanceMissionStreak == null && this.gameController.GameStarted) {
			distanceMissionStreak = GameObject.Find ("Menus/Camera/Anchor/HUD/Distance").GetComponent<UILabel> ();
			collectMissionStreak = GameObject.Find ("Menus/Camera/Anchor/HUD/Mission/Mission_Label").GetComponent<UILabel> ();
			scoreMissionStreak = GameObject.Find ("Menus/Camera/Anchor/HUD/Score").GetComponent<UILabel> ();
			Mission_frame = GameObject.Find ("Menus/Camera/Anchor/HUD/Mission/Frame").GetComponent<UISprite> ();
		}
	}
	
	/// <summary>
	/// Updates the coins.
	/// </summary>
	public void UpdateCoins(){
		// Public refresh of the menu coin label from the saved total, in the same seven-digit
		// format as Awake.
		this.menuCurrentCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString(this.coinsFormat);
	}
	
	/// <summary>
	/// Advances all three slots together, and only when every pause completion tick is on; one or
	/// two finished slots leave the index where it is.
	/// </summary>
	private void CheckMissions(){
		if (pauseOneCompletion.enabled && pauseTwoCompletion.enabled && pauseThreeCompletion.enabled) {
			// Caps the index at 15, so each definition array needs at least 16 entries; once
			// capped, finishing the last set leaves all three ticks on and nothing advances.
			if (missionProgress < 15) {
				this.missionProgress += 1;
				// Redraws the menu and pause labels for the new index before each slot is reset
				// below.
				SetMissionTexts (this.missionProgress);
				// Each slot is reset in the same pattern: new definition, saved index, Incomplete
				// flag, tick off and both bars emptied.
				this.missionOneDefinition = this.missionOneDefinitions [this.missionProgress];
				PlayerPrefs.SetInt ("missionOneProgress", missionProgress);
				PlayerPrefs.SetString ("CurrentMissionOne", "Incomplete");
				this.pauseOneCompletion.enabled = false;
				this.pauseProgressOne.fillAmount = 0;
				// With the fill just set to 0, this always picks missionbar1.
				this.pauseProgressOne.spriteName = this.pauseProgressOne.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				this.menuOneProgress.fillAmount = 0;
				this.missionTwoDefinition = this.missionTwoDefinitions [this.missionProgress];
				PlayerPrefs.SetInt ("missionTwoProgress", missionProgress);
				PlayerPrefs.SetString ("CurrentMissionTwo", "Incomplete");
				this.pauseTwoCompletion.enabled = false;
				this.pauseProgressTwo.fillAmount = 0;
				this.pauseProgressTwo.spriteName = this.pauseProgressTwo.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				this.menuTwoProgress.fillAmount = 0;
				// ShootNPCs does not zero its counter on completion, so it is cleared here for the
				// next set; the other counters were already zeroed when their targets were met.
				this.NPCShot = 0;
				this.missionThreeDefinition = this.missionThreeDefinitions [this.missionProgress];
				PlayerPrefs.SetInt ("missionThreeProgress", missionProgress);
				PlayerPrefs.SetString ("CurrentMissionThree", "Incomplete");
				this.pauseThreeCompletion.enabled = false;
				this.pauseProgressThree.fillAmount = 0;
				this.pauseProgressThree.spriteName = this.pauseProgressThree.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				this.menuThreeProgress.fillAmount = 0;
				// One Save writes all six keys set above.
				PlayerPrefs.Save ();
			}
		}
	}

	/// <summary>
	/// Enables the paging buttons from progressCount against missionProgress: at 0 back is off and
	/// forward is on only if later sets exist, at or past missionProgress forward is off, and in
	/// between both are on. With missionProgress 3, progressCount 0 gives back off and forward on,
	/// 2 gives both on, and 3 gives forward off.
	/// </summary>
	private void UpdateBackForwardButtons(){
		if (progressCount == 0) {
			back.UpdateColor (true);
			back.isEnabled = false;
			forward.isEnabled = missionProgress > 0;
		} else if (progressCount >= missionProgress) {
			back.UpdateColor(true);
			forward.isEnabled = false;
			// Back is switched on here only at index 1; at higher indexes it keeps whatever state
			// the previous call left.
			if (progressCount == 1) {
				back.isEnabled = true;
			}
		} else {
			back.isEnabled = true;
			forward.isEnabled = true;
		}
	}
	
	/// <summary>
	/// Distances the missions.
	/// </summary>
	/// <param name="distance">Distance.</param>
	public void DistanceMissions(int distance)
	{
		// The daily challenge gets this step's distance alone; it keeps the total itself.
		if (!dailychallenge.IsCurrentMissionComplete) {
			IncrementDailyChallenge ("Travel 15000 metres (in total)", distance);
		}
		// Set only when slot one is an unfinished Travel mission, so the bar below is redrawn only
		// in that case.
		bool distanceMission = false;
		if(this.missionOneDefinition.missionType == MissionType.Travel && !this.pauseOneCompletion.enabled)
		{
			// Example: target 1000 and steps of 400, 400 and 300 give 400, 800 and then 1100,
			// which completes the mission and resets the total to 0, dropping the extra 100.
			this.distanceTravelled += distance;
			if (this.distanceTravelled >= this.missionOneDefinition.missionAmount) {
				this.distanceTravelled = 0;
				ShowDistanceMission(this.missionOneDefinition.missionAmount);
				this.pauseOneCompletion.enabled = true;
				this.pauseProgressOne.fillAmount = 1;
				this.pauseProgressOne.spriteName = this.pauseProgressOne.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				this.menuOneCompletion.enabled = true;
				this.menuOneProgress.fillAmount = 1;
				PlayerPrefs.SetString("CurrentMissionOne", "Complete");
				PlayerPrefs.Save();
				experienceController.MissionComplete();
				// Runs last so the tick set above counts in the all-three test; if it advances,
				// the tick is cleared again and slot one holds the next definition.
				CheckMissions();
			}
			distanceMission = true;
		}
		// Skipped right after a completion unless CheckMissions advanced the slots; in that case
		// the new bar is redrawn from the reset total of 0.
		if(distanceMission && !this.pauseOneCompletion.enabled)
		{
			if (this.distanceTravelled < this.missionOneDefinition.missionAmount) {
				// Float division gives the share done, e.g. 800 of 1000 gives 0.8; the guard above
				// keeps it under 1, so the next line picks missionbar1.
				this.pauseProgressOne.fillAmount =(float)this.distanceTravelled / (float)this.missionOneDefinition.missionAmount;
				this.pauseProgressOne.spriteName = this.pauseProgressOne.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
			}
		}
	}
	/// <summary>
	/// Scores the missions.
	/// </summary>
	/// <param name="currentScore">Current score.</param>
	public void ScoreMissions(int currentScore, int NewPoints)
	{
		// currentScore is compared as given, with no running total kept here, while NewPoints is
		// the increase passed on to the score challenges.
		bool scoreMission = false;
		if (!dailychallenge.IsCurrentMissionComplete) {
			// Both score challenges get the same increase; IncrementDailyChallenge ignores the one
			// whose text is not the current challenge, so at most one of them moves.
			IncrementDailyChallenge ("Score 300000 points (in total)", NewPoints);
			IncrementDailyChallenge ("Score 50000 points (in one flight)", NewPoints);
		}
		if(this.missionOneDefinition.missionType == MissionType.Score && !this.pauseOneCompletion.enabled)
		{
			scoreMission = true;
			// Completes as soon as the score reaches the target, e.g. target 50000 reached at
			// 50210; no counter needs resetting because the score is not stored here.
			if (currentScore >= this.missionOneDefinition.missionAmount) {
				ShowScoreMission(this.missionOneDefinition.missionAmount);
				this.pauseOneCompletion.enabled = true;
				this.pauseProgressOne.fillAmount = 1;
				this.pauseProgressOne.spriteName = "missionbar_complete";
				this.menuOneCompletion.enabled = true;
				this.menuOneProgress.fillAmount = 1;
				PlayerPrefs.SetString("CurrentMissionOne", "Complete");
				PlayerPrefs.Save();
				experienceController.MissionComplete();
				CheckMissions();
			}
		}
		if(scoreMission && !this.pauseOneCompletion.enabled)
		{
			if (currentScore < this.missionOneDefinition.missionAmount) {	
				// Example: score 20000 against a target of 50000 sets the bar to 0.4; the sprite
				// name is left as it is on this path.
				this.pauseProgressOne.fillAmount =(float)currentScore / (float)this.missionOneDefinition.missionAmount;
			}
		}
	}
	
	/// <summary>
	/// Dodges the car streak.
	/// </summary>
	/// <param name="objectName">The name of the object hit, dodged or picked up.</param>
	public void DodgeCarStreak(string objectName)
	{
		// No daily challenge is fed from here; only a slot one DodgeCars mission counts the call.
		bool dodgeCarsMission = false;
		if(this.missionOneDefinition.missionType == MissionType.DodgeCars && !this.pauseOneCompletion.enabled)
		{
			// Each call counts one dodge. The name passed in is not read.
			this.carsDodged += 1;
			// Example: a target of 5 completes on the fifth call, which zeroes the counter before
			// the banner shows.
			if (this.carsDodged >= this.missionOneDefinition.missionAmount) {
				this.carsDodged = 0;
				ShowCollectMission(this.missionOneDefinition.missionAmount, this.missionOneDefinition.missionType);
				this.pauseOneCompletion.enabled = true;
				this.pauseProgressOne.fillAmount = 1;
				this.pauseProgressOne.spriteName = "missionbar_complete";
				this.menuOneCompletion.enabled = true;
				this.menuOneProgress.fillAmount = 1;
				PlayerPrefs.SetString("CurrentMissionOne", "Complete");
				PlayerPrefs.Save();
				experienceController.MissionComplete();
				CheckMissions();
			}
			dodgeCarsMission = true;
		}
		if(dodgeCarsMission && !this.pauseOneCompletion.enabled)
		{
			if (this.carsDodged < this.missionOneDefinition.missionAmount) {
				// Example: 3 of 5 dodges fills the bar to 0.6.
				this.pauseProgressOne.fillAmount =(float)this.carsDodged / (float)this.missionOneDefinition.missionAmount;
				this.pauseProgressOne.spriteName = this.pauseProgressOne.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
			}
		}
	}
	
	/// <summary>
	/// Dodges the missiles.
	/// </summary>
	/// <param name="objectName">The name of the object hit, dodged or picked up.</param>
	public void DodgeMissiles(string objectName)
	{
		// The missile challenge counts every call, whatever slot one holds; as in DodgeCarStreak,
		// objectName is not read.
		if (!dailychallenge.IsCurrentMissionComplete) {
			IncrementDailyChallenge ("Dodge 10 Missiles (in total)", 1);
		}
		bool dodgeMissilesMission = false;
		if(this.missionOneDefinition.missionType == MissionType.DodgeMissile && !this.pauseOneCompletion.enabled)
		{
			// Counts one missile per call, completes at the target and resets the counter to 0.
			this.missilesDodged += 1;
			if (this.missilesDodged >= this.missionOneDefinition.missionAmount) {
				this.missilesDodged = 0;
				ShowCollectMission(this.missionOneDefinition.missionAmount, this.missionOneDefinition.missionType);
				this.pauseOneCompletion.enabled = true;
				this.pauseProgressOne.fillAmount = 1;
				this.pauseProgressOne.spriteName = "missionbar_complete";
				this.menuOneCompletion.enabled = true;
				this.menuOneProgress.fillAmount = 1;
				PlayerPrefs.SetString("CurrentMissionOne", "Complete");
				PlayerPrefs.Save();
				experienceController.MissionComplete();
				CheckMissions();
			}
			dodgeMissilesMission = true;
		}
		if(dodgeMissilesMission && !this.pauseOneCompletion.enabled)
		{
			if (this.missilesDodged < this.missionOneDefinition.missionAmount) {
				// Example: 4 of 10 missiles fills the bar to 0.4.
				this.pauseProgressOne.fillAmount =(float)this.missilesDodged / (float)this.missionOneDefinition.missionAmount;
				this.pauseProgressOne.spriteName = this.pauseProgressOne.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
			}
		}
	}
	
	/// <summary>
	/// Collections the missions.
	/// </summary>
	/// <param name="objectName">The name of the object hit, dodged or picked up.</param>
	public void CollectionMissions(string objectName)
	{
		// Slot two counters for four collect items; collectItems entries 0 to 3 pair with the
		// Coin, Burger, Lolly and Tuna types in the branches below, so the array needs at least
		// four entries.
		bool coinMission = false;
		bool burgerMission = false;
		bool lollyMission = false;
		bool tunaMission = false;
		// Collect items are matched by substring, so the object name only has to contain the item
		// name. Several branches can fire on one call if it contains more than one item name.
		if(objectName.Contains(collectItems[0]))
		{
			// The coin challenge counts every matching pickup, even when slot two is not a coin
			// mission or is already complete.
			if (!dailychallenge.IsCurrentMissionComplete) {
				IncrementDailyChallenge ("Collect 1500 coins (in total)", 1);
			}
			if(this.missionTwoDefinition.missionType == MissionType.Coin && !this.pauseTwoCompletion.enabled)
			{
				this.coinsCollected += 1;
				// Example: a target of 100 completes on the hundredth coin, and the counter
				// returns to 0 so a later coin mission starts fresh.
				if (this.coinsCollected >= this.missionTwoDefinition.missionAmount) {
					this.coinsCollected = 0;
					ShowCollectMission(this.missionTwoDefinition.missionAmount, this.missionTwoDefinition.missionType);
					this.pauseTwoCompletion.enabled = true;
					this.pauseProgressTwo.fillAmount = 1;
					this.pauseProgressTwo.spriteName = "missionbar_complete";
					this.menuTwoCompletion.enabled = true;
					this.menuTwoProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionTwo", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
				coinMission = true;
			}
			if(coinMission && !this.pauseTwoCompletion.enabled)
			{
				if (this.coinsCollected < this.missionTwoDefinition.missionAmount) {
					// Example: 30 of 100 coins fills the bar to 0.3.
					this.pauseProgressTwo.fillAmount =(float)this.coinsCollected / (float)this.missionTwoDefinition.missionAmount;
					this.pauseProgressTwo.spriteName = this.pauseProgressTwo.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				}
			}
		}
		if(objectName.Contains(collectItems[1]))
		{
			// Both burger challenges get the pickup; only the one matching the current challenge
			// text moves.
			if (!dailychallenge.IsCurrentMissionComplete) {
				IncrementDailyChallenge ("Collect 15 burgers (in total)", 1);
				IncrementDailyChallenge ("Collect 5 burgers (in one flight)", 1);
			}
			// The burger, lolly and tuna branches follow the coin branch step for step, each with
			// its own counter and mission type.
			if(this.missionTwoDefinition.missionType == MissionType.Burger && !this.pauseTwoCompletion.enabled)
			{
				this.burgersCollected += 1;
				if (this.burgersCollected >= this.missionTwoDefinition.missionAmount) {
					this.burgersCollected = 0;
					ShowCollectMission(this.missionTwoDefinition.missionAmount, this.missionTwoDefinition.missionType);
					this.pauseTwoCompletion.enabled = true;
					this.pauseProgressTwo.fillAmount = 1;
					this.pauseProgressTwo.spriteName = "missionbar_complete";
					this.menuTwoCompletion.enabled = true;
					this.menuTwoProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionTwo", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
				burgerMission = true;
			}
			if(burgerMission && !this.pauseTwoCompletion.enabled)
			{
				if (this.burgersCollected < this.missionTwoDefinition.missionAmount) {
					// Example: 2 of 5 burgers fills the bar to 0.4.
					this.pauseProgressTwo.fillAmount =(float)this.burgersCollected / (float)this.missionTwoDefinition.missionAmount;
					this.pauseProgressTwo.spriteName = this.pauseProgressTwo.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				}
			}
		}
		if(objectName.Contains(collectItems[2]))
		{
			if (!dailychallenge.IsCurrentMissionComplete) {
				IncrementDailyChallenge ("Collect 15 lollies (in total)", 1);
				IncrementDailyChallenge ("Collect 5 lollies (in one flight)", 1);
			}
			if(this.missionTwoDefinition.missionType == MissionType.Lolly && !this.pauseTwoCompletion.enabled)
			{
				this.lolliesCollected += 1;
				if (this.lolliesCollected >= this.missionTwoDefinition.missionAmount) {
					this.lolliesCollected = 0;
					ShowCollectMission(this.missionTwoDefinition.missionAmount, this.missionTwoDefinition.missionType);
					this.pauseTwoCompletion.enabled = true;
					this.pauseProgressTwo.fillAmount = 1;
					this.pauseProgressTwo.spriteName = "missionbar_complete";
					this.menuTwoCompletion.enabled = true;
					this.menuTwoProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionTwo", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
				lollyMission = true;
			}
			if(lollyMission && !this.pauseTwoCompletion.enabled)
			{
				if (this.lolliesCollected < this.missionTwoDefinition.missionAmount) {
					// Example: 1 of 4 lollies fills the bar to 0.25.
					this.pauseProgressTwo.fillAmount =(float)this.lolliesCollected / (float)this.missionTwoDefinition.missionAmount;
					this.pauseProgressTwo.spriteName = this.pauseProgressTwo.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				}
			}
		}
		if(objectName.Contains(collectItems[3]))
		{
			if (!dailychallenge.IsCurrentMissionComplete) {
				IncrementDailyChallenge ("Collect 15 tuna cans (in total)", 1);
				IncrementDailyChallenge ("Collect 5 tuna cans (in one flight)", 1);
			}
			if(this.missionTwoDefinition.missionType == MissionType.Tuna && !this.pauseTwoCompletion.enabled)
			{
				this.tunaCollected += 1;
				if (this.tunaCollected >= this.missionTwoDefinition.missionAmount) {
					this.tunaCollected = 0;
					ShowCollectMission(this.missionTwoDefinition.missionAmount, this.missionTwoDefinition.missionType);
					this.pauseTwoCompletion.enabled = true;
					this.pauseProgressTwo.fillAmount = 1;
					this.pauseProgressTwo.spriteName = "missionbar_complete";
					this.menuTwoCompletion.enabled = true;
					this.menuTwoProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionTwo", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
				tunaMission = true;
			}
			if(tunaMission && !this.pauseTwoCompletion.enabled)
			{
				if (this.tunaCollected < this.missionTwoDefinition.missionAmount) {
					// Example: 3 of 6 tuna cans fills the bar to 0.5.
					this.pauseProgressTwo.fillAmount =(float)this.tunaCollected / (float)this.missionTwoDefinition.missionAmount;
					this.pauseProgressTwo.spriteName = this.pauseProgressTwo.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				}
			}
		}
	}
	
	/// <summary>
	/// Powerup streak.
	/// </summary>
	/// <param name="objectName">The name of the object hit, dodged or picked up.</param>
	public void PowerupStreak(string objectName)
	{
		// Every call counts as one powerup, both for the powerup challenge and for a slot two
		// CollectPowerup mission; objectName is not read.
		bool powerupMission = false;
		if (!dailychallenge.IsCurrentMissionComplete) {
			IncrementDailyChallenge ("Use 5 powerups (in total)", 1);
		}
		if(this.missionTwoDefinition.missionType == MissionType.CollectPowerup && !this.pauseTwoCompletion.enabled)
		{
			this.powerupsCollected += 1;
			// With a target of 1 the first call completes the mission, which matches the singular
			// text SetMissionTexts shows for that amount.
			if (this.powerupsCollected >= this.missionTwoDefinition.missionAmount) {
				this.powerupsCollected = 0;
				ShowCollectMission(this.missionTwoDefinition.missionAmount, this.missionTwoDefinition.missionType);
				this.pauseTwoCompletion.enabled = true;
				this.pauseProgressTwo.fillAmount = 1;
				this.pauseProgressTwo.spriteName = "missionbar_complete";
				this.menuTwoCompletion.enabled = true;
				this.menuTwoProgress.fillAmount = 1;
				PlayerPrefs.SetString("CurrentMissionTwo", "Complete");
				PlayerPrefs.Save();
				experienceController.MissionComplete();
				CheckMissions();
			}
			powerupMission = true;
		}
		if(powerupMission && !this.pauseTwoCompletion.enabled)
		{
			if (this.powerupsCollected < this.missionTwoDefinition.missionAmount) {
				// Example: 2 of 3 powerups fills the bar to about 0.667.
				this.pauseProgressTwo.fillAmount =(float)this.powerupsCollected / (float)this.missionTwoDefinition.missionAmount;
				this.pauseProgressTwo.spriteName = this.pauseProgressTwo.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
			}
		}
	}
	
	/// <summary>
	/// Shoots the birds.
	/// </summary>
	/// <param name="objectName">The name of the object hit, dodged or picked up.</param>
	public void ShootBirds(string objectName)
	{
		// Birds are matched by exact name against enemyBirds entries 0 and 1, unlike the substring
		// match used for collect items; the bird challenge counts every call, even a name that
		// matches neither.
		bool pigeonMission = false;
		bool crowMission = false;
		if (!dailychallenge.IsCurrentMissionComplete) {
			IncrementDailyChallenge ("Shoot 25 birds (in total)", 1);
		}
		// Entry 0 is counted for ShootPigeon missions and entry 1 for ShootCrow missions.
		if(objectName == this.enemyBirds[0])
		{
			if(this.missionThreeDefinition.missionType == MissionType.ShootPigeon && !this.pauseThreeCompletion.enabled)
			{
				this.pigeonsShot += 1;
				// Example: a target of 8 completes on the eighth pigeon and zeroes the counter.
				if (this.pigeonsShot >= this.missionThreeDefinition.missionAmount) {
					this.pigeonsShot = 0;
					ShowCollectMission(this.missionThreeDefinition.missionAmount, this.missionThreeDefinition.missionType);
					this.pauseThreeCompletion.enabled = true;
					this.pauseProgressThree.fillAmount = 1;
					this.pauseProgressThree.spriteName = "missionbar_complete";
					this.menuThreeCompletion.enabled = true;
					this.menuThreeProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionThree", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
				pigeonMission = true;
			}
			if(pigeonMission && !this.pauseThreeCompletion.enabled)
			{	
				if (this.pigeonsShot < this.missionThreeDefinition.missionAmount) {
					// Example: 2 of 8 pigeons fills the bar to 0.25.
					this.pauseProgressThree.fillAmount =(float)this.pigeonsShot / (float)this.missionThreeDefinition.missionAmount;
					this.pauseProgressThree.spriteName = this.pauseProgressThree.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				}
			}
		}
		if(objectName == this.enemyBirds[1])
		{
			if(this.missionThreeDefinition.missionType == MissionType.ShootCrow && !this.pauseThreeCompletion.enabled)
			{
				// Crows follow the same steps as pigeons, with their own counter.
				this.crowsShot += 1;
				if (this.crowsShot >= this.missionThreeDefinition.missionAmount) {
					this.crowsShot = 0;
					ShowCollectMission(this.missionThreeDefinition.missionAmount, this.missionThreeDefinition.missionType);
					this.pauseThreeCompletion.enabled = true;
					this.pauseProgressThree.fillAmount = 1;
					this.pauseProgressThree.spriteName = "missionbar_complete";
					this.menuThreeCompletion.enabled = true;
					this.menuThreeProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionThree", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
				crowMission = true;
			}
			if(crowMission && !this.pauseThreeCompletion.enabled)
			{
				if (this.crowsShot < this.missionThreeDefinition.missionAmount) {
					// Example: 5 of 10 crows fills the bar to 0.5.
					this.pauseProgressThree.fillAmount =(float)this.crowsShot / (float)this.missionThreeDefinition.missionAmount;
					this.pauseProgressThree.spriteName = this.pauseProgressThree.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				}
			}
		}
	}
	
	/// <summary>
	/// Shoots the balloon.
	/// </summary>
	public void ShootBalloon()
	{
		// Takes no name and feeds no daily challenge; each call is one balloon for a slot three
		// ShootBalloon mission.
		bool balloonMission = false;
		if(this.missionThreeDefinition.missionType == MissionType.ShootBalloon && !this.pauseThreeCompletion.enabled)
		{
			this.balloonsShot += 1;
			// Example: a target of 3 completes on the third balloon.
			if (this.balloonsShot >= this.missionThreeDefinition.missionAmount) {
				this.balloonsShot = 0;
				ShowCollectMission(this.missionThreeDefinition.missionAmount, this.missionThreeDefinition.missionType);
				this.pauseThreeCompletion.enabled = true;
				this.pauseProgressThree.fillAmount = 1;
				this.pauseProgressThree.spriteName = "missionbar_complete";
				this.menuThreeCompletion.enabled = true;
				this.menuThreeProgress.fillAmount = 1;
				PlayerPrefs.SetString("CurrentMissionThree", "Complete");
				PlayerPrefs.Save();
				experienceController.MissionComplete();
				CheckMissions();
			}
			balloonMission = true;
		}
		if(balloonMission && !this.pauseThreeCompletion.enabled)
		{
			if (this.balloonsShot < this.missionThreeDefinition.missionAmount) {
				// Example: 1 of 3 balloons fills the bar to about 0.333.
				this.pauseProgressThree.fillAmount =(float)this.balloonsShot / (float)this.missionThreeDefinition.missionAmount;
				this.pauseProgressThree.spriteName = this.pauseProgressThree.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
			}
		}
	}
	
	/// <summary>
	/// Shoots the car streak.
	/// </summary>
	/// <param name="objectName">The name of the object hit, dodged or picked up.</param>
	public void ShootCarStreak(string objectName)
	{
		bool carsMission = false;
		// The car challenge counts every call before the name check, so names outside the three
		// car entries still count toward it.
		if (!dailychallenge.IsCurrentMissionComplete) {
			IncrementDailyChallenge ("Shoot 30 cars (in total)",1);
		}
		// Cars are matched exactly against collectItems entries 5, 6 and 7, so the array needs at
		// least eight entries for this method.
		if(objectName == collectItems[5] || objectName == collectItems[6] || objectName == collectItems[7])
		{
			if(this.missionThreeDefinition.missionType == MissionType.ShootCars && !this.pauseThreeCompletion.enabled)
			{
				this.carsShot += 1;
				// Example: a target of 20 completes on the twentieth car and zeroes the counter.
				if (this.carsShot >= this.missionThreeDefinition.missionAmount) {
					this.carsShot = 0;
					ShowCollectMission(this.missionThreeDefinition.missionAmount, this.missionThreeDefinition.missionType);
					this.pauseThreeCompletion.enabled = true;
					this.pauseProgressThree.fillAmount = 1;
					this.pauseProgressThree.spriteName = "missionbar_complete";
					this.menuThreeCompletion.enabled = true;
					this.menuThreeProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionThree", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
				carsMission = true;
			}
			if(carsMission && !this.pauseThreeCompletion.enabled)
			{
				if (this.carsShot < this.missionThreeDefinition.missionAmount) {
					// Example: 15 of 20 cars fills the bar to 0.75.
					this.pauseProgressThree.fillAmount =(float)this.carsShot / (float)this.missionThreeDefinition.missionAmount;
					this.pauseProgressThree.spriteName = this.pauseProgressThree.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
				}
			}
		}
	}
	
	/// <summary>
	/// Shoots the NP cs.
	/// </summary>
	/// <param name="NPC">NP.</param>
	public void ShootNPCs(string NPC)
	{
		// Set whenever slot three is an unfinished mission for one of the three NPC types, even if
		// the NPC string does not match, so the bar below is redrawn on any NPC hit.
		bool NPCMission = false;
		// Any NPC hit counts toward both people challenges; only the one matching the current
		// challenge text moves.
		if (!dailychallenge.IsCurrentMissionComplete) {
			IncrementDailyChallenge ("Shoot 30 people (in total)", 1);
			IncrementDailyChallenge ("Shoot 10 people (in one flight)", 1);
		}
		// Only one branch of this chain can run, and each pairs a mission type with one exact NPC
		// string: ShootTimmy with Kid, ShootFrancis with Teen and ShootHarrison with Hobo.
		if(this.missionThreeDefinition.missionType == MissionType.ShootTimmy && !this.pauseThreeCompletion.enabled)
		{
			if(NPC == "Kid")
			{
				this.NPCShot += 1;
				// NPCShot is left at the target here rather than zeroed; the completed tick stops
				// further counting, and CheckMissions clears the counter when the sets advance.
				if (this.NPCShot >= this.missionThreeDefinition.missionAmount) {
					ShowCollectMission(this.missionThreeDefinition.missionAmount, this.missionThreeDefinition.missionType);
					this.pauseThreeCompletion.enabled = true;
					this.pauseProgressThree.fillAmount = 1;
					this.pauseProgressThree.spriteName = "missionbar_complete";
					this.menuThreeCompletion.enabled = true;
					this.menuThreeProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionThree", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
			}
			NPCMission = true;
		}
		else if(this.missionThreeDefinition.missionType == MissionType.ShootFrancis&& !this.pauseThreeCompletion.enabled)
		{
			if(NPC == "Teen")
			{
				this.NPCShot += 1;
				if (this.NPCShot >= this.missionThreeDefinition.missionAmount) {
					ShowCollectMission(this.missionThreeDefinition.missionAmount, this.missionThreeDefinition.missionType);
					this.pauseThreeCompletion.enabled = true;
					this.pauseProgressThree.fillAmount = 1;
					this.pauseProgressThree.spriteName = "missionbar_complete";
					this.menuThreeCompletion.enabled = true;
					this.menuThreeProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionThree", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
			}
			NPCMission = true;
		}
		else if(this.missionThreeDefinition.missionType == MissionType.ShootHarrison&& !this.pauseThreeCompletion.enabled)
		{
			if(NPC == "Hobo")
			{
				this.NPCShot += 1;
				if (this.NPCShot >= this.missionThreeDefinition.missionAmount) {
					ShowCollectMission(this.missionThreeDefinition.missionAmount, this.missionThreeDefinition.missionType);
					this.pauseThreeCompletion.enabled = true;
					this.pauseProgressThree.fillAmount = 1;
					this.pauseProgressThree.spriteName = "missionbar_complete";
					this.menuThreeCompletion.enabled = true;
					this.menuThreeProgress.fillAmount = 1;
					PlayerPrefs.SetString("CurrentMissionThree", "Complete");
					PlayerPrefs.Save();
					experienceController.MissionComplete();
					CheckMissions();
				}
			}
			NPCMission = true;
		}
		if(NPCMission && !this.pauseThreeCompletion.enabled)
		{
			if (this.NPCShot < this.missionThreeDefinition.missionAmount) {
				// Example: 1 of 3 Kid hits during a ShootTimmy mission fills the bar to about
				// 0.333.
				this.pauseProgressThree.fillAmount =(float)this.NPCShot / (float)this.missionThreeDefinition.missionAmount;
				this.pauseProgressThree.spriteName = this.pauseProgressThree.fillAmount >= 1 ? "missionbar_complete" : "missionbar1";
			}
		}
	}
	
	/// <summary>
	/// Shows the collect mission.
	/// </summary>
	/// <param name="streak">Streak.</param>
	/// <param name="streakText">Streak text.</param>
	public void ShowCollectMission(int streak, string streakText)
	{
			// Moves the collect banner to (0,-1,0) and activates it before setting its text;
			// (-350,200,0) is where this and HideStreakMission park banners.
			this.collectMissionStreak.gameObject.transform.position = new Vector3(0,-1,0);
			this.collectMissionStreak.gameObject.SetActive(true);
			// Builds the text from a label the caller supplies, e.g. 10 and Coins give 10 Coins
			// Mission Complete!, and the same label goes into the CollectMission event name below.
			this.collectMissionStreak.text = streak + " "+ streakText+" Mission Complete!";
			GA.API.Design.NewEvent("CollectMission:"+streakText, (float)streak);
			this.audioController.playSoundEffect(SoundEffects.MissionChime);
			// The distance banner is stopped and parked so that only the collect banner shows.
			this.distanceMissionStreak.animation.Stop("MissionCompleteEnter");
			this.distanceMissionStreak.transform.position = new Vector3(-350,200,0);
			// Stopping before playing makes the frame animation restart from the beginning even if
			// it is still running.
			this.Mission_frame.animation.Stop("MissionFrameEnter");
			this.Mission_frame.animation.Play("MissionFrameEnter");
			this.collectMissionStreak.animation.Play("MissionCompleteEnter");
	}
	
	/// <summary>
	/// Shows the collect mission.
	/// </summary>
	/// <param name="streak">Streak.</param>
	/// <param name="typeToShow">Type to show.</param>
	public void ShowCollectMission(int streak, MissionType typeToShow)
	{
		// Follows the same steps as the string overload, and every counting method except the
		// travel and score ones calls this overload.
		this.collectMissionStreak.gameObject.transform.position = new Vector3(0,-1,0);
		this.collectMissionStreak.gameObject.SetActive(true);
		// Example: Coin with 50 gives Collect 50 Coins, a line break, then Mission Complete!.
		this.collectMissionStreak.text = ShowCollectStringGenerator(typeToShow, streak);
		// The event name uses the enum name, such as CollectMission:Coin, with the target as its
		// value.
		GA.API.Design.NewEvent("CollectMission:"+typeToShow.ToString(), (float)streak);
		this.audioController.playSoundEffect(SoundEffects.MissionChime);
		this.distanceMissionStreak.animation.Stop("MissionCompleteEnter");
		this.distanceMissionStreak.transform.position = new Vector3(-350,200,0);
		this.Mission_frame.animation.Stop("MissionFrameEnter");
		this.Mission_frame.animation.Play("MissionFrameEnter");
		this.collectMissionStreak.animation.Play("MissionCompleteEnter");
	}
	
	/// <summary>
	/// Shows the collect string generator.
	/// </summary>
	/// <returns>The collect string generator.</returns>
	/// <param name="theMission">The mission.</param>
	/// <param name="theAmount">The amount.</param>
	private string ShowCollectStringGenerator(MissionType theMission, int theAmount){
		// Only the powerup type and the three named NPC types have a singular form; for those an
		// amount of 1 gives Collect 1 Powerup, or the Shoot line with the name and no count.
		switch(theMission){
		case MissionType.Burger:
			return "Collect "+ theAmount +" Burgers \n Mission Complete!";
		case MissionType.Lolly:
			return "Collect "+ theAmount +" Lollies \n Mission Complete!";
		case MissionType.CollectPowerup:
			if(theAmount == 1){
				return "Collect "+ theAmount +" Powerup \n Mission Complete!";
			}
			return "Collect "+ theAmount +" Powerups \n Mission Complete!";
		case MissionType.ShootTimmy:
			if(theAmount == 1){
				return "Shoot Timmy \n Mission Complete!";
			}
			return "Shoot Timmy "+ theAmount +" Times \n Mission Complete!";
		case MissionType.Tuna:
			return "Collect "+ theAmount +" Tuna Cans \n Mission Complete!";
		case MissionType.Coin:
			return "Collect "+ theAmount +" Coins \n Mission Complete!";
		case MissionType.ShootHarrison:
			if(theAmount == 1){
				return "Shoot Harrison \n Mission Complete!";
			}
			return "Shoot Harrison "+ theAmount +" Times \n Mission Complete!";
		case MissionType.ShootFrancis:
			if(theAmount == 1){
				return "Shoot Francis \n Mission Complete!";
			}
			return "Shoot Francis "+ theAmount +" Times \n Mission Complete!";
		case MissionType.DodgeCars:
			return "Dodge "+ theAmount +" Cars \n Mission Complete!";
		case MissionType.ShootBalloon:
			return "Shoot "+ theAmount +" Balloons \n Mission Complete!";
		case MissionType.ShootCars:
			return "Shoot "+ theAmount +" Cars \n Mission Complete!";
		case MissionType.ShootPigeon:
			return "Shoot "+ theAmount +" Pigeons \n Mission Complete!";
		case MissionType.ShootCrow:
			return "Shoot "+ theAmount +" Crows \n Mission Complete!";
		case MissionType.DodgeMissile:
			return "Dodge "+ theAmount +" Missiles \n Mission Complete!";
		// Types with no entry here, such as Travel and Score, have their own banners and give a
		// single blank space.
		default:
			//shouldn't be called
			return " ";
		}
	}
	
	/// <summary>
	/// Shows the collected letter.
	/// </summary>
	/// <param name="current">Current.</param>
	/// <param name="max">Max.</param>
	/// <param name="sender">Sender.</param>
	public void ShowCollectedLetter(int current, int max, string sender)
	{
		// Stops the collect animation first, so a new letter restarts the banner even if the last
		// one is still playing; unlike the mission banners it plays no chime and sends no event.
		this.collectMissionStreak.animation.Stop("MissionCompleteEnter");
		this.collectMissionStreak.gameObject.transform.position = new Vector3(0,-1,0);
		this.collectMissionStreak.gameObject.SetActive(true);
		// current is treated as zero-based: current 2, max 5 and sender A show Collected 'A' and,
		// on the next line, 3 of 5.
		current +=1;
		this.collectMissionStreak.text = "Collected '"+sender+"'\n" + current + " of "+ max;
		this.distanceMissionStreak.animation.Stop("MissionCompleteEnter");
		this.distanceMissionStreak.transform.position = new Vector3(-350,200,0);
		this.Mission_frame.animation.Stop("MissionFrameEnter");
		this.Mission_frame.animation.Play("MissionFrameEnter");
		this.collectMissionStreak.animation.Stop("MissionCompleteEnter");
		this.collectMissionStreak.animation.Play("MissionCompleteEnter");
	}
	
	/// <summary>
	/// Shows the powerup mission.
	/// </summary>
	/// <param name="streakText">Streak text.</param>
	public void ShowPowerupMission(string streakText)
	{
		// Shows the banner the same way as ShowDailyChallenge, then grants experience and calls
		// CheckMissions; it sets no completion tick itself, so CheckMissions advances only if all
		// three ticks were already on.
		this.collectMissionStreak.gameObject.transform.position = new Vector3(0,-1,0);
		this.collectMissionStreak.gameObject.SetActive(true);
		// Example: a streakText of X shows X Challenge Completed.
		this.collectMissionStreak.text = streakText +" Challenge Completed";
		this.audioController.playSoundEffect(SoundEffects.MissionChime);
		this.distanceMissionStreak.animation.Stop("MissionCompleteEnter");
		this.distanceMissionStreak.transform.position = new Vector3(-350,200,0);
		this.Mission_frame.animation.Stop("MissionFrameEnter");
		this.Mission_frame.animation.Play("MissionFrameEnter");
		this.collectMissionStreak.animation.Play("MissionCompleteEnter");
		experienceController.MissionComplete();
		CheckMissions();
	}
	
	/// <summary>
	/// Hides the streak mission.
	/// </summary>
	public void HideStreakMission()
	{
		// Tests the label components' enabled flags, not whether their objects are active, and
		// parks each enabled label at (-350,200,0); the frame is always parked, and all three must
		// already have been found by Update.
		if(this.distanceMissionStreak.enabled)
		{
			this.distanceMissionStreak.transform.position = new Vector3(-350,200,0);
		}
		if(this.collectMissionStreak.enabled)
		{
			this.collectMissionStreak.transform.position = new Vector3(-350,200,0);
		}
		this.Mission_frame.transform.position = new Vector3(-350,200,0);
	}
	
	/// <summary>
	/// Shows the distance mission.
	/// </summary>
	/// <param name="streak">Streak.</param>
	public void ShowDistanceMission(int streak)
	{
		this.distanceMissionStreak.gameObject.transform.position = new Vector3(0,-1,0);
		this.distanceMissionStreak.gameObject.SetActive(true);
		// Picks a zero-padded format by size: 50 shows as 050, 500 as 500, 2500 as 2,500, 25000 as
		// 25,000 and 250000 as 250,000; a value of 1,000,000 or more matches no branch and leaves
		// the previous text.
		if(streak < 1000)
		{
			this.distanceMissionStreak.text = streak.ToString("000") + " Metre Challenge Completed";
		}
		else if(streak >= 1000 && streak < 10000)
		{
			this.distanceMissionStreak.text = streak.ToString("0,000") + " Metre Challenge Completed";
		}
		else if(streak >= 10000 && streak < 100000)
		{
			this.distanceMissionStreak.text = streak.ToString("00,000") + " Metre Challenge Completed";
		}
		else if(streak >= 100000 && streak < 1000000)
		{
			this.distanceMissionStreak.text = streak.ToString("000,000") + " Metre Challenge Completed";
		}
		// Sends DistanceMission with the target, then plays the chime and parks the collect banner
		// so that only this one shows.
		GA.API.Design.NewEvent("DistanceMission", (float)streak);
		this.audioController.playSoundEffect(SoundEffects.MissionChime);
		this.collectMissionStreak.animation.Stop("MissionCompleteEnter");
		this.collectMissionStreak.transform.position = new Vector3(-350,200,0);
		this.Mission_frame.animation.Stop("MissionFrameEnter");
		this.Mission_frame.animation.Play("MissionFrameEnter");
		this.distanceMissionStreak.animation.Play("MissionCompleteEnter");
	}
	
	/// <summary>
	/// Shows the score mission.
	/// </summary>
	/// <param name="streak">Streak.</param>
	public void ShowScoreMission(int streak)
	{
		this.distanceMissionStreak.gameObject.transform.position = new Vector3(0,-1,0);
		this.distanceMissionStreak.gameObject.SetActive(true);
		// Every value matches a branch: under 100000 pads to five digits, so 5000 shows as 05,000;
		// 250000 shows as 250,000, 1500000 as 1,500,000, and 10 million or more uses eight-digit
		// padding.
		if(streak < 100000)
		{
			this.distanceMissionStreak.text = streak.ToString("00,000") + " Points Challenge Completed";
		}
		else if(streak < 1000000)
		{
			this.distanceMissionStreak.text = streak.ToString("000,000") + " Points Challenge Completed";
		}
		else if(streak >= 1000000 && streak < 10000000)
		{
			this.distanceMissionStreak.text = streak.ToString("0,000,000") + " Points Challenge Completed";
		}
		else if(streak >= 10000000)
		{
			this.distanceMissionStreak.text = streak.ToString("00,000,000") + " Points Challenge Completed";
		}
		GA.API.Design.NewEvent("ScoreMission", (float)streak);
		this.audioController.playSoundEffect(SoundEffects.MissionChime);
		this.collectMissionStreak.animation.Stop("MissionCompleteEnter");
		this.collectMissionStreak.transform.position = new Vector3(-350,200,0);
		this.Mission_frame.animation.Stop("MissionFrameEnter");
		this.Mission_frame.animation.Play("MissionFrameEnter");
		this.distanceMissionStreak.animation.Play("MissionCompleteEnter");
	}
	
	/// <summary>
	/// Called from IncrementDailyChallenge with the challenge text, e.g. Shoot 25 birds (in total)
	/// Challenge Completed; it grants no experience and leaves the three mission slots alone.
	/// </summary>
	public void ShowDailyChallenge(string streakText)
	{
		this.collectMissionStreak.gameObject.transform.position = new Vector3(0,-1,0);
		this.collectMissionStreak.gameObject.SetActive(true);
		this.collectMissionStreak.text = streakText +" Challenge Completed";
		this.audioController.playSoundEffect(SoundEffects.MissionChime);
		this.distanceMissionStreak.animation.Stop("MissionCompleteEnter");
		this.distanceMissionStreak.transform.position = new Vector3(-350,200,0);
		this.Mission_frame.animation.Stop("MissionFrameEnter");
		this.Mission_frame.animation.Play("MissionFrameEnter");
		this.collectMissionStreak.animation.Play("MissionCompleteEnter");
	}

	#region MissionMenu
	
	/// <summary>
	/// Restores ticks and bars from the three saved completion strings; any value other than
	/// Complete, or no saved value at all, is written back to PlayerPrefs as Incomplete.
	/// </summary>
	public void SetUpMissions(){
		if(PlayerPrefs.GetString("CurrentMissionOne") == "Complete")
		{
			this.pauseOneCompletion.enabled = true;
			this.pauseProgressOne.fillAmount = 1;
			this.pauseProgressOne.spriteName = "missionbar_complete";
			this.menuOneCompletion.enabled = true;
			this.menuOneProgress.fillAmount = 1;
			this.menuOneProgress.spriteName = "missionbar_complete";
		}
		else
		{
			// The incomplete path leaves the pause bar alone and relies on Awake having set it to
			// 0.
			PlayerPrefs.SetString("CurrentMissionOne", "Incomplete");
			this.pauseOneCompletion.enabled = false;
			this.menuOneCompletion.enabled = false;
			this.menuOneProgress.fillAmount = 0;
			this.menuOneProgress.spriteName = "missionbar1";
		}
		if(PlayerPrefs.GetString("CurrentMissionTwo") == "Complete")
		{
			this.pauseTwoCompletion.enabled = true;
			this.pauseProgressTwo.fillAmount = 1;
			this.pauseProgressTwo.spriteName = "missionbar_complete";
			this.menuTwoCompletion.enabled = true;
			this.menuTwoProgress.fillAmount = 1;
			this.menuTwoProgress.spriteName = "missionbar_complete";
		}
		else
		{
			PlayerPrefs.SetString("CurrentMissionTwo", "Incomplete");
			this.pauseTwoCompletion.enabled = false;
			this.menuTwoCompletion.enabled = false;
			this.menuTwoProgress.fillAmount = 0;
			this.menuTwoProgress.spriteName = "missionbar1";
		}
		if(PlayerPrefs.GetString("CurrentMissionThree") == "Complete")
		{
			this.pauseThreeCompletion.enabled = true;
			this.pauseProgressThree.fillAmount = 1;
			this.pauseProgressThree.spriteName = "missionbar_complete";
			this.menuThreeCompletion.enabled = true;
			this.menuThreeProgress.fillAmount = 1;
			this.menuThreeProgress.spriteName = "missionbar_complete";
		}
		else
		{
			PlayerPrefs.SetString("CurrentMissionThree", "Incomplete");
			this.pauseThreeCompletion.enabled = false;
			this.menuThreeCompletion.enabled = false;
			this.menuThreeProgress.fillAmount = 0;
			this.menuThreeProgress.spriteName = "missionbar1";
		}
		// All three current definitions come from the single index missionProgress, so each array
		// must be longer than that index.
		this.missionOneDefinition = this.missionOneDefinitions [this.missionProgress];
		this.missionTwoDefinition = this.missionTwoDefinitions [this.missionProgress];
		this.missionThreeDefinition = this.missionThreeDefinitions [this.missionProgress];
	}
	
	/// <summary>
	/// Shows the next missions.
	/// </summary>
	public void ShowNextMissions(){
		// Texts are set for the next index before progressCount moves, so that index must lie
		// inside the arrays; UpdateBackForwardButtons switches forward off once progressCount
		// reaches missionProgress.
		SetMissionTexts (this.progressCount+1);
		this.progressCount += 1;
		UpdateBackForwardButtons();
		// Sets beyond missionProgress show empty bars and no ticks, and returning to
		// missionProgress restores the live state from the saved flags; sets before it stay as
		// ShowPreviousMissions drew them.
		if(this.progressCount > this.missionProgress){
			this.menuOneCompletion.enabled = false;
			this.menuTwoCompletion.enabled = false;
			this.menuThreeCompletion.enabled = false;
			this.menuOneProgress.fillAmount = 0;
			this.menuTwoProgress.fillAmount = 0;
			this.menuThreeProgress.fillAmount = 0;
		}
		else if(this.progressCount == this.missionProgress){
			if(PlayerPrefs.GetString("CurrentMissionOne") == "Complete")
			{
				this.menuOneCompletion.enabled = true;
				this.menuOneProgress.fillAmount = 1;
				this.menuOneProgress.spriteName = "missionbar_complete";
			}
			else
			{
				this.menuOneCompletion.enabled = false;
				this.menuOneProgress.fillAmount = 0;
				this.menuOneProgress.spriteName = "missionbar1";
			}
			if(PlayerPrefs.GetString("CurrentMissionTwo") == "Complete"){
				this.menuTwoCompletion.enabled = true;
				this.menuTwoProgress.fillAmount = 1;
				this.menuTwoProgress.spriteName = "missionbar_complete";
			}
			else
			{
				this.menuTwoCompletion.enabled = false;
				this.menuTwoProgress.fillAmount = 0;
				this.menuTwoProgress.spriteName = "missionbar1";
			}
			if(PlayerPrefs.GetString("CurrentMissionThree") == "Complete")
			{
				this.menuThreeCompletion.enabled = true;
				this.menuThreeProgress.fillAmount = 1;
				this.menuThreeProgress.spriteName = "missionbar_complete";
			}
			else{
				this.menuThreeCompletion.enabled = false;
				this.menuThreeProgress.fillAmount = 0;
				this.menuThreeProgress.spriteName = "missionbar1";
			}
		}
	}
	
	/// <summary>
	/// Sets the mission texts.
	/// </summary>
	/// <param name="numberToSet">Number to set.</param>
	private void SetMissionTexts(int numberToSet){
		// Reads the given index from all three arrays, so it throws if numberToSet is outside any
		// of them.
		MissionDefinition def1 = missionOneDefinitions [numberToSet];
		MissionDefinition def2 = missionTwoDefinitions [numberToSet];
		MissionDefinition def3 = missionThreeDefinitions [numberToSet];
		// Each switch covers only the types used in its slot, and any other type leaves that
		// slot's labels unchanged. Example: Travel with 1000 writes Travel 1000 Metres to both the
		// menu and pause labels, so the pause labels follow whichever set was drawn last.
		switch(def1.missionType){
		case MissionType.Travel:
			this.missionOne.text = "Travel "+ def1.missionAmount +" Metres";
			this.pauseOne.text = "Travel "+ def1.missionAmount +" Metres";
			break;
		case MissionType.DodgeCars:
			this.missionOne.text = "Dodge "+ def1.missionAmount +" Cars";
			this.pauseOne.text = "Dodge "+ def1.missionAmount +" Cars";
			break;
		case MissionType.DodgeMissile:
			this.missionOne.text = "Dodge "+ def1.missionAmount +" Missiles";
			this.pauseOne.text = "Dodge "+ def1.missionAmount +" Missiles";
			break;
		case MissionType.Score:
			this.missionOne.text = "Score "+ def1.missionAmount +" Points";
			this.pauseOne.text = "Score "+ def1.missionAmount +" Points";
			break;
		}
		switch(def2.missionType){
		case MissionType.Coin:
			this.missionTwo.text = "Collect "+ def2.missionAmount +" Coins";
			this.pauseTwo.text = "Collect "+ def2.missionAmount +" Coins";
			break;
		case MissionType.Burger:
			this.missionTwo.text = "Collect "+ def2.missionAmount +" Burgers";
			this.pauseTwo.text = "Collect "+ def2.missionAmount +" Burgers";
			break;
		case MissionType.Tuna:
			this.missionTwo.text = "Collect "+ def2.missionAmount +" Cans of Tuna";
			this.pauseTwo.text = "Collect "+ def2.missionAmount +" Cans of Tuna";
			break;
		case MissionType.Lolly:
			this.missionTwo.text = "Collect "+ def2.missionAmount +" Lollies";
			this.pauseTwo.text = "Collect "+ def2.missionAmount +" Lollies";
			break;
		case MissionType.CollectPowerup:
			// An amount above 1 takes the plural, so 3 gives Collect 3 Powerups and 1 gives
			// Collect 1 Powerup.
			if(def2.missionAmount > 1){
				this.missionTwo.text = "Collect "+ def2.missionAmount +" Powerups";
				this.pauseTwo.text = "Collect "+ def2.missionAmount +" Powerups";
			}
			else{
				this.missionTwo.text = "Collect "+ def2.missionAmount +" Powerup";
				this.pauseTwo.text = "Collect "+ def2.missionAmount +" Powerup";
			}
			break;
		}
		switch(def3.missionType){
		case MissionType.ShootCars:
			this.missionThree.text = "Shoot "+ def3.missionAmount +" Cars";
			this.pauseThree.text = "Shoot "+ def3.missionAmount +" Cars";
			break;
		case MissionType.ShootTimmy:
			// For the named NPC types, an amount of 1 drops the count and gives just the Shoot
			// line with the name.
			if(def3.missionAmount > 1){
				this.missionThree.text = "Shoot Timmy "+ def3.missionAmount +" times";
				this.pauseThree.text = "Shoot Timmy "+ def3.missionAmount +" times";
			}
			else{
				this.missionThree.text = "Shoot Timmy";
				this.pauseThree.text = "Shoot Timmy";
			}
			break;
		case MissionType.ShootHarrison:
			if(def3.missionAmount > 1){
				this.missionThree.text = "Shoot Harrison "+ def3.missionAmount +" times";
				this.pauseThree.text = "Shoot Harrison "+ def3.missionAmount +" times";
			}
			else{
				this.missionThree.text = "Shoot Harrison";
				this.pauseThree.text = "Shoot Harrison";
			}
			break;
		case MissionType.ShootFrancis:
			if(def3.missionAmount > 1){
				this.missionThree.text = "Shoot Francis "+ def3.missionAmount +" times";
				this.pauseThree.text = "Shoot Francis "+ def3.missionAmount +" times";
			}
			else{
				this.missionThree.text = "Shoot Francis";
				this.pauseThree.text = "Shoot Francis";
			}
			break;
		case MissionType.ShootCrow:
			this.missionThree.text = "Shoot "+ def3.missionAmount + " Crows";
			this.pauseThree.text = "Shoot "+ def3.missionAmount + " Crows";
			break;
		case MissionType.ShootPigeon:
			this.missionThree.text = "Shoot "+ def3.missionAmount + " Pigeons";
			this.pauseThree.text = "Shoot "+ def3.missionAmount + " Pigeons";
			break;
		case MissionType.ShootBalloon:
			this.missionThree.text = "Shoot "+ def3.missionAmount + " Balloons";
			this.pauseThree.text = "Shoot "+ def3.missionAmount + " Balloons";
			break;
		}
	}
	
	/// <summary>
	/// Shows the previous missions.
	/// </summary>
	public void ShowPreviousMissions(){
		// Mirrors ShowNextMissions: the index must stay at 0 or above, and
		// UpdateBackForwardButtons switches back off at 0.
		SetMissionTexts (this.progressCount-1);
		this.progressCount -= 1;
		UpdateBackForwardButtons();
		// Sets before missionProgress were all finished for the index to reach its value, since
		// CheckMissions advances only with all three ticks on, so they are drawn full with ticks
		// on.
		if(this.progressCount < this.missionProgress){
			this.menuOneCompletion.enabled = true;
			this.menuTwoCompletion.enabled = true;
			this.menuThreeCompletion.enabled = true;
			this.menuOneProgress.fillAmount = 1;
			this.menuTwoProgress.fillAmount = 1;
			this.menuThreeProgress.fillAmount = 1;
		}
		else if(this.progressCount == this.missionProgress){
			if(PlayerPrefs.GetString("CurrentMissionOne") == "Complete")
			{
				this.menuOneCompletion.enabled = true;
				this.menuOneProgress.fillAmount = 1;
				this.menuOneProgress.spriteName = "missionbar_complete";
			}
			else
			{
				this.menuOneCompletion.enabled = false;
				this.menuOneProgress.fillAmount = 0;
				this.menuOneProgress.spriteName = "missionbar1";
			}
			if(PlayerPrefs.GetString("CurrentMissionTwo") == "Complete"){
				this.menuTwoCompletion.enabled = true;
				this.menuTwoProgress.fillAmount = 1;
				this.menuTwoProgress.spriteName = "missionbar_complete";
			}
			else
			{
				this.menuTwoCompletion.enabled = false;
				this.menuTwoProgress.fillAmount = 0;
				this.menuTwoProgress.spriteName = "missionbar1";
			}
			if(PlayerPrefs.GetString("CurrentMissionThree") == "Complete")
			{
				this.menuThreeCompletion.enabled = true;
				this.menuThreeProgress.fillAmount = 1;
				this.menuThreeProgress.spriteName = "missionbar_complete";
			}
			else{
				this.menuThreeCompletion.enabled = false;
				this.menuThreeProgress.fillAmount = 0;
				this.menuThreeProgress.spriteName = "missionbar1";
			}
		}
	}

	
	/// <summary>
	/// Plaies the next missions animations.
	/// </summary>
	public void PlayNextMissionsAnimations(){
		// Plays the forward animations only while progressCount is below missionProgress, the same
		// point at which the forward button is switched off.
		if(this.progressCount < this.missionProgress)
		{
			this.missionOneMenu.animation.Play("MenuMissionsChange");
			this.missionTwoMenu.animation.Play("MenuMissionsChange2");
			this.missionThreeMenu.animation.Play("MenuMissionsChange3");
		}
	}
	
	/// <summary>
	/// Plaies the previous missions animations.
	/// </summary>
	public void PlayPrevMissionsAnimations(){
		// Plays the backward animations only while progressCount is above 0.
		if(this.progressCount > 0)
		{
			this.missionOneMenu.animation.Play("MenuMissionsPrev");
			this.missionTwoMenu.animation.Play("MenuMissionsPrev2");
			this.missionThreeMenu.animation.Play("MenuMissionsPrev3");
		}
	}
	#endregion

	public void IncrementDailyChallenge(string challengeType, int value){
		// Acts only when challengeType equals the current challenge text exactly, so callers can
		// offer several challenges for one event and only the matching one moves.
		if(dailychallenge.GetCurrentChallenge() == challengeType){
			// Comparing missionComplete before and after IncreaseValue catches the call that
			// finishes the challenge, so the banner and save happen only on the call where the
			// flag flips.
			bool wasComplete = dailychallenge.missionComplete;
			dailychallenge.IncreaseValue (value);
			if(wasComplete != dailychallenge.missionComplete){
				this.ShowDailyChallenge(dailychallenge.GetCurrentChallenge());
				PlayerPrefs.Save();
			}
		}
	}
	
	/// <summary>
	/// Mission definition.
	/// </summary>
	[System.Serializable]
	public class MissionDefinition
	{
		/// <summary>
		/// Serializable, so the definition arrays can be filled in the Unity Inspector; missionType
		/// decides which counting method can advance the slot.
		/// </summary>
		public MissionType missionType;
		/// <summary>
		/// Target count, metres or points; counting methods divide by it only while the count is
		/// below it, and a target of 0 completes on the first matching event.
		/// </summary>
		public int missionAmount;
	}
	
	/// <summary>
	/// Mission type.
	/// </summary>
	public enum MissionType
	{
		/// <summary>
		/// Unity stores serialized enum fields as their integer values, so inserting or reordering
		/// members here changes the missions already assigned in the Inspector.
		/// </summary>
		Travel,
		DodgeCars,
		Score,
		Coin,
		Lolly,
		Burger,
		Tuna,
		ShootCars,
		ShootTimmy,
		ShootFrancis,
		ShootHarrison,
		CollectPowerup,
		ShootPigeon,
		ShootCrow,
		DodgeMissile,
		ShootBalloon
	};
}
