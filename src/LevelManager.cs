using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
	public List<GameObject> deadEnemiesUndiscovered;
	public List<GameObject> aliveEnemies;
	public List<GameObject> allEnemies;
	public GameObject player;
	public float resetTime;
	private float resetTimer;
	private bool reset;
	public float checkTime;
	private float checkTimer;
	public float levelTime;
	public Text text;
	public Text EnemyCounter;
	private StartScreen start;
	private WinScreen win;
	public GameObject levelCamera;
	private FollowCamera follow;
	private PlayerControls controls;
	public float timeToShow;
	public float cameraResetTime;
	private float cameraResetTimer;
	private bool resetCamera;
	public bool rollTimer;
	public int shurikenCheck;
	private PlayerStatus status;

	private float timeLeftSaved;

	public float retryResetTime;
	public float retryCameraResetTime;

	public GameObject bTextObj;
	private BlowUpText bTextScript;

	public Text textToErase;

	public GameObject shopHint;

	public bool isLevelComplete;

	public int levelNumber;

	public string leaderboardId;



	void Awake()
	{
		Debug.Log("LevelManager Initialize...");
		// Lists are replaced here, so anything assigned in the Inspector is discarded.
		aliveEnemies = new List<GameObject>();     			//Create list to store all enemies that are alive
		deadEnemiesUndiscovered = new List<GameObject>(); 	//Create list to store all enemies that are dead, but unfound
		allEnemies = new List<GameObject>();            	//Create list to store all enemies

		// These lookups depend on the exact object names. A rename leaves them null and the
		// GetComponent calls below throw.
		player = GameObject.Find("Player");                	//Find player object
		levelCamera = GameObject.Find("Main Camera");      	//Find main camera object

		resetTimer = resetTime;                        		//Set reset timer
		checkTimer = checkTime;                        		//Set check timer

		//Set level timer
		levelTime = 0;
		// Reset restores levelTime from this, so every retry restarts the run clock at zero.
		timeLeftSaved = levelTime;

		//Get components
		start = GetComponent<StartScreen>();
		win = GetComponent<WinScreen>();
		follow = levelCamera.GetComponent<FollowCamera>();
		controls = player.GetComponent<PlayerControls>();
		status = player.GetComponent<PlayerStatus>();

		//Set timers
		rollTimer = true;
		resetCamera = false;
		cameraResetTimer = cameraResetTime;

		//Check if shurikens are locked
		if (PlayerPrefs.HasKey("OpenShurikens"))
		{
			// Without the key, shurikenCheck keeps its Inspector value.
			shurikenCheck = PlayerPrefs.GetInt("OpenShurikens", 0);
		}
		UpdatePlayerShurikenText();		//Update text

		Debug.Log("LevelManager Initialized");

		//Blow up Text
		bTextScript = bTextObj.GetComponent<BlowUpText>();

		//Update text
		text.text = "Level " + SceneManager.GetActiveScene().buildIndex.ToString();
	}

	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{

		// Check win
		checkTimer -= Time.deltaTime;
		// Win is polled every checkTime seconds rather than every frame.
		if (checkTimer < 0)
		{
			CheckWin();
			checkTimer = checkTime;
		}

		// Set by Lose. The camera and scene countdowns run side by side, so with cameraResetTime
		// below resetTime the camera returns first.
		if (reset)
		{		// Check if game was lost and needs to be reset
			//Reset camera
			if (resetCamera)
			{
				cameraResetTimer -= Time.deltaTime;
				if (cameraResetTimer < 0)
				{
					cameraResetTimer = cameraResetTime;
					follow.ResetCamera();
					resetCamera = false;
				}
			}

			//Reset game scene
			resetTimer -= Time.deltaTime;
			if (resetTimer < 0)
			{
				resetTimer = resetTime;
				Reset();
			}
		}

		if (start.timer)
		{		// Update Level timer
			if (rollTimer && !win.win)
			{		// Check player status
				levelTime += Time.deltaTime;

				//Check if player should see timer
				if (!PlayerPrefs.HasKey(SceneManager.GetActiveScene().buildIndex.ToString() + "_time"))
				{
					text.text = "Level " + SceneManager.GetActiveScene().buildIndex.ToString();
				}
				else
				{
					text.text = levelTime.ToString("0.00");
				}
			}
		}

		// Update Enemy counter
		EnemyCounter.text = aliveEnemies.Count.ToString();
	}

	public void CheckWin()
	{     // Check if there are enemies left
		// An empty alive list counts as a win, even before any enemy has been added. The win.win
		// check makes Win run only once.
		if (aliveEnemies.Count == 0 && !win.win)
		{
			win.win = true;
			isLevelComplete = true;
			Win();
		}
	}

	public void Lose()
	{        // Player has lost
		start.timer = false;

		timeToShow = levelTime;

		if (!PlayerPrefs.HasKey(SceneManager.GetActiveScene().buildIndex.ToString() + "_time"))
		{
			text.text = string.Empty;
		}
		else
		{
			text.text = timeToShow.ToString("0.00");
		}

		reset = true;
		resetCamera = true;
	}

	private void Win()
	{       //Player has won the game
		//Disable player controls
		controls.enabled = false;
		controls.disableInputIndicators();
		// Stopping the agent and zeroing the animator speed keeps the player from moving or
		// walking behind the win screen.
		controls.GetComponent<NavMeshAgent>().enabled = false;
		controls.dashing = false;
		player.GetComponent<Animator>().SetFloat("speed", 0);

		start.timer = false;

		timeToShow = levelTime;  //save timer

		text.text = timeToShow.ToString("0.00");

		//Show win screen
		win.Win();
	}

	public void UpdatePlayerShurikenText()
	{
		// Display number of shurikens
		if (status.shurikensStage == 0 && shurikenCheck == 1)
		{
			start.shurikenGold.enabled = true;
			start.playerShurikens.text = PlayerPrefs.GetInt("shurikens", 0).ToString();
		}
	}

	private void Reset()
	{      // Reset the game

		// Clear lists
		deadEnemiesUndiscovered.Clear();
		// Only enemies in allEnemies are revived, and the alive list is rebuilt from it.
		aliveEnemies.Clear();

		// Revive all enemies
		foreach (GameObject enemy in allEnemies)
		{
			enemy.GetComponent<EnemyGuard>().Reset();
			aliveEnemies.Add(enemy);
		}

		// Reset player
		player.GetComponent<PlayerStatus>().Reset();

		//Reset Internal
		reset = false;
		resetTimer = resetTime;
		levelTime = timeLeftSaved;

		//Save timer
		text.text = timeToShow.ToString("0.00");

		//disable controls
		start.timer = false;
		controls.enabled = false;
		start.gameRunning = false;
		start.enablePlayerControls = true;
		start.timerToStart = start.timerSaved;

		//Update text
		text.text = "Level " + SceneManager.GetActiveScene().buildIndex.ToString();

		//Enable shurikens
		for(int i = player.GetComponent<PlayerStatus>().shurikensStage; i > 0; i--)
		{
			start.shurikensToShow[i-1].enabled = true;
		}
		if (status.shurikensStage > 0)
		{
			start.shurikenGold.enabled = false;
			start.playerShurikens.text = string.Empty;
		}

		//Show tutorial text
		if (!PlayerPrefs.HasKey(SceneManager.GetActiveScene().buildIndex.ToString() + "_time"))
		{
			start.tutorialText.enabled = true;
		}

		// This is read before win.win is cleared below, to tell whether this reset follows a win.
		if (win.win)
		{
			bTextScript.boolChecker();
			textToErase.text = string.Empty;
		}

		Debug.Log("Deathcount = " + status.deathCount.ToString());
		// GetInt returns 0 when "shurikens" is missing, so a player who never had any also gets
		// the hint.
		if (status.deathCount >= 5 && PlayerPrefs.HasKey("OpenShurikens") && PlayerPrefs.GetInt("shurikens") == 0)
		{
			shopHint.SetActive(true);
		}

		start.newTimer = start.saveNewTimer;

		win.win = false;

		//If player has goal times then make them show automatically
		if (PlayerPrefs.HasKey(levelNumber.ToString() + "_score"))
		{
			win.ShowGoalsAndPreviousBestNoWait();
		}
	}

	public void ResetLevel()
	{
		Lose();

		// Lose leaves the countdowns as they were, so these override them and a retry uses its own
		// delays.
		resetTimer = retryResetTime;

		cameraResetTimer = retryCameraResetTime;

		win.button.GetComponent<FadeBtn>().Reset();
		win.buttonNextLvl.GetComponent<FadeBtn>().Reset();
		win.buttonRetry.GetComponent<FadeBtn>().Reset();

		win.bronzeImage.GetComponent<FadeImg>().Reset();
		win.silverImage.GetComponent<FadeImg>().Reset();
		win.goldImage.GetComponent<FadeImg>().Reset();

		bTextScript.Reset();

		win.button.SetActive(false);
		win.buttonNextLvl.SetActive(false);
		win.buttonRetry.SetActive(false);

		win.bronzeImage.SetActive(false);
		win.silverImage.SetActive(false);
		win.goldImage.SetActive(false);

		win.levelComplete.SetActive(false);

		win.bronzeParticles.Stop();
		win.silverParticles.Stop();
		win.goldParticles.Stop();

		// Stop only halts emission; Clear also removes particles already on screen.
		win.bronzeParticles.Clear();
		win.silverParticles.Clear();
		win.goldParticles.Clear();

		bTextObj.SetActive(false);

		Debug.Log("reset");
	}
}
