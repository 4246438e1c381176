/*
 * Rewards the seagull for flying through the ring. The ring parents itself to the gull, plays its
 * shrink animation, adds score, boosts the gull and chimes. It then hides itself once its local x
 * scale reaches 0.6 or below.
 */
using UnityEngine;

public class Ring : MonoBehaviour {

	private Scores scoreKeeper;
    private GullBehaviour gull;
    
    private Transform myTransform;
    protected Animator animator;

    private AudioController audioController;
    private GameController gameController;

    public int pointsWorth = 200;

    void Awake()
    {
        myTransform = transform;
        animator = GetComponent<Animator>();

        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    void Start()
    {
        scoreKeeper = GameObject.FindGameObjectWithTag("scoreKeeper").GetComponent<Scores>();
        audioController = AudioController.instance;
    }

    // Update is called once per frame
	void Update () {
	    if (myTransform.localScale.x <= 0.6f)
        {
            gameObject.SetActive(false);
        }
	}

	// Set this up for checking the player trigger
	void OnTriggerEnter (Collider other){
        
        // The gull is looked up on the first trigger, through the game controller's player.
        if (gull == null)
        {
            if (gameController != null)
            {
                gull = gameController.player.GetComponent<GullBehaviour>();
            }
            
        }
        
		
		if (other.gameObject.CompareTag("seagull")) {
            myTransform.parent = other.gameObject.transform;
            animation.Play("RingShrink");
            
			// The award is a literal 200 Shot points, and it also sets ringthrough on the score
			// keeper.
			scoreKeeper.AddToCurrentScore(200,Scores.PointType.Shot);
			scoreKeeper.ringthrough = true;
			gull.KickupSpeed(0.5f, 2.0f);
            audioController.playSoundEffect(SoundEffects.RingChimeSound);
		}
		

	}
}
