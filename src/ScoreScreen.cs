using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreScreen : MonoBehaviour  {
    
    public UILabel coins;
    
    public string coinsFormat = "0,000,000";
    public string scoreFormat = "0,000,000";
    
    private Scores scoreKeeper;
    private AudioController audioController;
    private List<Scores.Score> scores;
    public GameObject fbScores;
    public GameObject localScores;
    public Transform localScoreGrid;    
    public UIScrollView[] theScrollView = new UIScrollView[2];
    
    public GameObject leaderBoardElementPrefab;
    
    public GameObject localButton;
    public GameObject freindsButton;
    public GameObject inviteButton;
    public GameObject signInButton;
    
    // Use this for initialization
    void Start () {
        UpdateCoins();
        audioController = AudioController.instance; 
        RefreshPage();
    }
    
    void OnEnable()
    {
        RefreshPage();
    }
    
    public void RefreshPage()
    {
        Invoke("RefreshDelay", 0.5f);
    }
    
    public void RefreshDelay()
    {
        for (int x = 0; x < theScrollView.Length; x++  )
        {
            theScrollView[x].SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
            theScrollView[x].SendMessage("MoveAbsolute", new Vector3(0f, -0.01f, 0f), SendMessageOptions.DontRequireReceiver);
        }
    }
    
    void Awake(){
        scoreKeeper = GameObject.Find("ScoreKeeper").GetComponent<Scores>();
        scores = scoreKeeper.highScores;
        localButton.SetActive(false);
        freindsButton.SetActive(false);
        inviteButton.SetActive(false);
        signInButton.SetActive(false);
        
        int i;
        int score = 0;
        string playerName = "GTS";
        for (i=0; i<scores.Count; ++i)
        {
            GameObject scoreObj = (GameObject)GameObject.Instantiate (leaderBoardElementPrefab, new Vector3(1000.0f, 1000.0f, 0.0f), Quaternion.identity);
            LeaderboardElementScript scriptObj = scoreObj.GetComponent<LeaderboardElementScript>();
            if (scores[i].playerName == string.Empty && scores[i].points == 0)
            {
                scriptObj.SetInfoUp( (i+1).ToString(), playerName, score.ToString(scoreFormat));
            }
            else
            {
                scriptObj.SetInfoUp( (i+1).ToString(), scores[i].playerName, scores[i].points.ToString(scoreFormat));
            }
            scoreObj.transform.parent = localScoreGrid.transform;
            scoreObj.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
            localScoreGrid.GetComponent<UIGrid>().repositionNow = true; 
        }   
        
         StartCoroutine(CheckConnectionToMasterServer());
        
#if UNITY_IOS
        localButton.SetActive(true);
        freindsButton.SetActive(true);
        inviteButton.SetActive(true);
        signInButton.SetActive(true);
#else
        localButton.SetActive(false);
        freindsButton.SetActive(false);
        inviteButton.SetActive(false);
        signInButton.SetActive(false);
#endif
    }
    
    IEnumerator CheckConnectionToMasterServer()
    {
        Ping pingMasterServer = new Ping("203.0.113.24");
        Debug.Log(pingMasterServer.ip);
 
        float startTime = Time.time;
        while( !pingMasterServer.isDone && Time.time < (startTime + 5.0f))
        {
            yield return new WaitForSeconds(0.1f);
        }
 
        if (pingMasterServer.isDone)
        {            
            localButton.SetActive(true);
            freindsButton.SetActive(true);
            inviteButton.SetActive(true);
            signInButton.SetActive(true);
        }
    }
    
    public void LocalScoresClicked()
    {
        localScores.SetActive(true);
        fbScores.SetActive(false);
    }
    
    public void FBScoresClicked()
    {
        localScores.SetActive(false);
        fbScores.SetActive(true);
    }
    
    public void UpdateCoins(){
         coins.text = PlayerPrefs.GetInt("TotalCoins").ToString(coinsFormat);
    }
    
    // Update is called once per frame
    void Update () {
    }
    
    public void Initialise()
    {
        scores = scoreKeeper.highScores;
        
        int i;
        int score = 0;
        string playerName = "GTS";
        for (i=0; i<scores.Count; ++i)
        {
            GameObject scoreObj = (GameObject)GameObject.Instantiate (leaderBoardElementPrefab, new Vector3(1000.0f, 1000.0f, 0.0f), Quaternion.identity);
            LeaderboardElementScript scriptObj = scoreObj.GetComponent<LeaderboardElementScript>();
            if (scores[i].playerName == string.Empty && scores[i].points == 0)
            {
                scriptObj.SetInfoUp( (i+1).ToString(), playerName, score.ToString(scoreFormat));
            }
            else
            {
                scriptObj.SetInfoUp( (i+1).ToString(), scores[i].playerName, scores[i].points.ToString(scoreFormat));
            }
            scoreObj.transform.parent = localScoreGrid.transform;
            scoreObj.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
            localScoreGrid.GetComponent<UIGrid>().repositionNow = true; 
        }   
    }
    
    void ClearScoreBoard()
    {        
        foreach (Transform child in localScoreGrid)
        {
            Destroy (child.gameObject);
        }
    }
    
    public void Reset()
    {
        ClearScoreBoard();
        scoreKeeper.ResetScores();
        Initialise();
        audioController.playSoundEffect( SoundEffects.ResetButtonSound );
    }
}
