/*
 * Runs the pre-game phase of a level. On load it freezes player controls, camera following and
 * enemy navigation, then after a short delay waits for a screen tap that is not on a shop,
 * purchase or audio button. The tap starts a three-step countdown over timerToStart seconds, after
 * which controls are enabled, enemies resume and "GO!" shows until newTimer runs out. The flags
 * gameRunning, timer and enablePlayerControls mark these stages and advance in that order inside
 * Update. On Level6, while the tutorial is visible, the shuriken icons pulse and an arrow bobs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class StartScreen : MonoBehaviour {

    public bool gameRunning;

    /// <summary>
    /// Becomes true once the countdown has ended and "GO!" is shown; nothing here sets it back to
    /// false.
    /// </summary>
    public bool timer;
    PlayerControls controls;
    GameObject player;
    public Text textTimer;
    /// <summary>
    /// Seconds that "GO!" stays on screen after the countdown.
    /// </summary>
    public float newTimer;

    public Text textToDisappear;
    public LevelManager level;

    public Text enemyCounter;
    public Image enemyImage;

    /// <summary>
    /// Delay in seconds before a tap is accepted; the original value is kept in anotherSaved.
    /// </summary>
    public float anotherTimer;
    float anotherSaved;

    /// <summary>
    /// Countdown length; timerSaved keeps the full value so the remaining time can be split into
    /// thirds.
    /// </summary>
    public float timerToStart;
    public float timerSaved;
    FollowCamera follow;
    /// <summary>
    /// One-shot guard so the block that hands control to the player runs only once.
    /// </summary>
    public bool enablePlayerControls;

    PlayerStatus status;
    public Image [] shurikensToShow;
    public Image shurikenGold;
    public Text playerShurikens;
    /// <summary>
    /// Number of shuriken icons shown, taken from status.shurikensStage; it must not exceed
    /// shurikensToShow.Length or the indexing in Awake and Update throws.
    /// </summary>
    int shownShurikens;
    public Text tutorialText;

    public float saveNewTimer;

    public GameObject shopHint;
    public GameObject openShop;
    public GameObject cancelButton;
    public GameObject purchaseBtn;
    public GameObject purchaseBtnOne;
    public GameObject purchaseBtnTwo;

    Vector3 newScale;
    float scaleTimer;

    GameObject shurikenArrowObj;
    Image shurikenArrowImg;

    Vector3 arrowOriginalPos;

    public GameObject effectsBtn;
    public GameObject bgmBtn;

   
	/// <summary>
	/// Requires a scene object named "Player" with PlayerControls and PlayerStatus, a LevelManager,
	/// and a FollowCamera on the main camera; a missing one gives a null reference here.
	/// </summary>
	void Awake () {
        Debug.Log("StartScreen awaking");
        gameRunning = false;
        player = GameObject.Find("Player");
        controls = player.GetComponent<PlayerControls>();
        status = player.GetComponent<PlayerStatus>();
        controls.enabled = false;
        level = FindObjectOfType<LevelManager>();
        level.levelTime = 0;
        // The starting values are saved before any countdown touches them.
        anotherSaved = anotherTimer;
        timerSaved = timerToStart;
        follow = Camera.main.GetComponent<FollowCamera>();
        follow.enabled = false;
        enemyCounter.enabled = true;
        enemyImage.enabled = true;
        effectsBtn.SetActive(true);
        bgmBtn.SetActive(true);
       
        enablePlayerControls = true;
        foreach (Image s in shurikensToShow) {
            s.enabled = false;
        }
        shownShurikens = status.shurikensStage;
        for (int i = 0;  i < shownShurikens; i++) {
            shurikensToShow[i].enabled = true;
        }
        Debug.Log("StartScreen awaked");

        // The tutorial text shows only when PlayerPrefs has no "<buildIndex>_time" entry, which
        // means no time has been stored for this scene yet.
        if (!PlayerPrefs.HasKey(SceneManager.GetActiveScene().buildIndex.ToString() + "_time")) {
            tutorialText.enabled = true;
        }
        else
            tutorialText.enabled = false;

        saveNewTimer = newTimer;
        newScale = new Vector3(1, 1, 1);
        scaleTimer = 0;
        // The arrow exists only on Level6, so shurikenArrowObj and shurikenArrowImg stay null in
        // every other scene and each use is guarded by the same scene-name check.
        if (SceneManager.GetActiveScene().name == "Level6") {
            shurikenArrowObj = level.transform.Find("Canvas/ShurikenArrow").gameObject;
            shurikenArrowImg = shurikenArrowObj.GetComponent<Image>();
            shurikenArrowImg.enabled = false;
        }
    }
	
    void Start() {
        if (SceneManager.GetActiveScene().name == "Level6") {
            // The position is read in Start, after Awake has found the arrow, and the bobbing in
            // Update is measured from it.
            arrowOriginalPos = shurikenArrowObj.transform.position;
        }
    }

	void Update () {
        
        if (SceneManager.GetActiveScene().name == "Level6"  && tutorialText.enabled == true) {
            for (int i = 0;  i <  shownShurikens; i++) {
                // The sine is scaled by 0.125, so the scale swings between 0.875 and 1.125.
                // scaleTimer advances once per icon inside the loop, so each icon gets a slightly
                // later phase and the pulse runs faster when more icons are shown.
                newScale = Vector3.one * (Mathf.Sin(scaleTimer * 3 + 2) * 0.5f * 0.5f * 0.5f + 1);
                shurikensToShow[i].gameObject.transform.localScale = newScale;
                scaleTimer += Time.deltaTime;
            }
            shurikenArrowImg.enabled = true;
            // The arrow moves up and down by at most 0.5 units around its starting position.
            shurikenArrowImg.transform.position = arrowOriginalPos + new Vector3(0, Mathf.Sin(scaleTimer * 3 + 2) * 0.5f, 0);
        }
        if (!gameRunning) {
            // Enemies are stopped again on every frame before the start, so none can move while
            // the player is frozen.
            foreach (GameObject enemy in level.allEnemies) {
                enemy.GetComponent<NavMeshAgent>().Stop();
            }
            effectsBtn.SetActive(true);
            bgmBtn.SetActive(true);
            
            anotherTimer -= Time.deltaTime;
            if (anotherTimer < 0) {
                level.levelTime = 0;
                textToDisappear.text = "Touch the screen to start";
                // The tap counts only if nothing in the listed buttons is selected and the cancel
                // button is hidden, so using the shop or audio toggles never starts the level.
                if (Input.GetMouseButtonDown(0)
                    && EventSystem.current.currentSelectedGameObject != openShop
                    && EventSystem.current.currentSelectedGameObject != cancelButton
                    && EventSystem.current.currentSelectedGameObject != purchaseBtn
                    && EventSystem.current.currentSelectedGameObject != purchaseBtnOne
                    && EventSystem.current.currentSelectedGameObject != purchaseBtnTwo
                    && EventSystem.current.currentSelectedGameObject != effectsBtn
                    && EventSystem.current.currentSelectedGameObject != bgmBtn
                    && !cancelButton.activeInHierarchy) {
                    level.rollTimer = true;
                    follow.camReset = false;
                    follow.enabled = true;
                    textToDisappear.text = string.Empty;
                    // A first attempt at the scene shows "Level N" in the level text; a later
                    // attempt shows a zeroed time instead.
                    if (!PlayerPrefs.HasKey(SceneManager.GetActiveScene().buildIndex.ToString() + "_time")) {
                        level.text.text = "Level " + SceneManager.GetActiveScene().buildIndex.ToString();
                    } else
                        level.text.text = "0.00";

                    gameRunning = true;
                    enemyCounter.enabled = true;
                    enemyImage.enabled = true;
                    shopHint.SetActive(false);
                    effectsBtn.SetActive(false);
                    bgmBtn.SetActive(false);
                    // Needs a WinScreen on the same GameObject; it hides the goal times and
                    // previous best once play begins.
                    GetComponent<WinScreen>().DisableGoalsAndPreviousBest();
                }
            }
        }
        
        if (gameRunning && !timer) {
            
            // With timerSaved = 3, a remaining time above 2 shows "3", above 1 shows "2", and
            // above 0 shows "1".
            if (timerToStart > 0) {
                timerToStart -= Time.deltaTime;
                if (timerToStart > timerSaved * (2f / 3f))
                    textTimer.text = "3";
                else if (timerToStart > timerSaved * (1f / 3f))
                    textTimer.text = "2";
                else if (timerToStart > 0)
                    textTimer.text = "1";
            } else {
                // Runs on the first frame the countdown reaches zero; enablePlayerControls is
                // cleared at the end so later frames skip it.
                if (enablePlayerControls) {
                    timer = true;
                    textTimer.text = "GO!";
                    tutorialText.enabled = false;
                    for (int i = 0; i < shownShurikens; i++) {
                        shurikensToShow[i].gameObject.transform.localScale = Vector3.one;
                    }
                    if (SceneManager.GetActiveScene().name == "Level6") {
                        shurikenArrowImg.enabled = false;
                    }
                    controls.enabled = true;
                    Debug.Log("enabling");
                    enablePlayerControls = false;
                    foreach(GameObject enemy in level.allEnemies) {
                        enemy.GetComponent<NavMeshAgent>().Resume();
                    }
                }
            }
        }

        // newTimer is clamped to zero, so every later frame drops below zero again and clears the
        // text once more; anotherTimer is also held at its saved value for the rest of play.
        if (timer == true) {
            anotherTimer = anotherSaved;
            newTimer -= Time.deltaTime;
            if (newTimer < 0) {
                textTimer.text = string.Empty;
                newTimer = 0;
            }
        }
	}

    

    
}
