/*
 * Runs the end-of-level results. WinScreen starts with its buttons and medals hidden, and shows
 * goal times and the previous best only when a score is already stored. Win reads the level time,
 * then DisplayScores picks a medal, SaveScores stores the best time and medal and reports the
 * score, and UpdateAchievementProgress pushes achievement progress through Play Games. Per-level
 * state lives in PlayerPrefs under "<levelNumber>_time" and "<levelNumber>_score", plus a global
 * "shurikens" count. DisplayScores must run before SaveScores, since the later steps read
 * playerScore and the transparency check compares it with the score stored before the overwrite.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the leaderboard and achievement id strings passed to Social and PlayGamesPlatform.
/// </summary>
public static class Ninja {
    public const string leaderboard_level1 = "YOUR_LEADERBOARD_LEVEL1_ID";
    public const string leaderboard_level2 = "YOUR_LEADERBOARD_LEVEL2_ID";
    public const string leaderboard_level3 = "YOUR_LEADERBOARD_LEVEL3_ID";
    public const string leaderboard_level4 = "YOUR_LEADERBOARD_LEVEL4_ID";
    public const string leaderboard_level5 = "YOUR_LEADERBOARD_LEVEL5_ID";
    public const string leaderboard_level6 = "YOUR_LEADERBOARD_LEVEL6_ID";
    public const string leaderboard_level7 = "YOUR_LEADERBOARD_LEVEL7_ID";
    public const string leaderboard_level8 = "YOUR_LEADERBOARD_LEVEL8_ID";
    public const string leaderboard_level9 = "YOUR_LEADERBOARD_LEVEL9_ID";
    public const string achievement_chunin = "YOUR_ACHIEVEMENT_CHUNIN_ID";
    public const string leaderboard_level20 = "YOUR_LEADERBOARD_LEVEL20_ID";
    public const string leaderboard_level10 = "YOUR_LEADERBOARD_LEVEL10_ID";
    public const string leaderboard_level11 = "YOUR_LEADERBOARD_LEVEL11_ID";
    public const string achievement_jonin = "YOUR_ACHIEVEMENT_JONIN_ID";
    public const string leaderboard_level12 = "YOUR_LEADERBOARD_LEVEL12_ID";
    public const string leaderboard_level13 = "YOUR_LEADERBOARD_LEVEL13_ID";
    public const string leaderboard_level14 = "YOUR_LEADERBOARD_LEVEL14_ID";
    public const string leaderboard_level15 = "YOUR_LEADERBOARD_LEVEL15_ID";
    public const string achievement_ansatsu = "YOUR_ACHIEVEMENT_ANSATSU_ID";
    public const string leaderboard_level16 = "YOUR_LEADERBOARD_LEVEL16_ID";
    public const string leaderboard_level17 = "YOUR_LEADERBOARD_LEVEL17_ID";
    public const string leaderboard_level18 = "YOUR_LEADERBOARD_LEVEL18_ID";
    public const string leaderboard_level19 = "YOUR_LEADERBOARD_LEVEL19_ID";
    public const string achievement_kishu = "YOUR_ACHIEVEMENT_KISHU_ID";
    public const string achievement_genin = "YOUR_ACHIEVEMENT_GENIN_ID";
}


public class WinScreen : MonoBehaviour {

    public bool win;
    public GameObject button;
    public GameObject buttonNextLvl;
    public GameObject buttonRetry;

    /// <summary>
    /// Time limits in seconds; a time at or under goldPrize earns gold, and a time at or under
    /// silverPrize earns silver.
    /// </summary>
    public float  goldPrize, silverPrize;
    public GameObject bronzeImage, silverImage, goldImage;
    public ParticleSystem bronzeParticles, silverParticles, goldParticles, burstParticles;
    LevelManager level;
    public float timeFromLevel;
    EarnShurikenEffect earnShurikenEffect;
    /// <summary>
    /// Medal earned on this run: 1 is bronze, 2 silver, 3 gold, and it stays 0 until DisplayScores
    /// runs.
    /// </summary>
    int playerScore;
    int shurikens;
    public Text bronzeSideText, silverSideText, goldSideText, previousBest;

    public GameObject bronzeSide, silverSide, goldSide, levelComplete;
    public BlowUpText textB;

    FadeText fadeSilver, fadeGold;
    FadeImg fadeSilverImg, fadeGoldImg;

    public GameObject timerTurnOn;
    TurnTimerFadeOn timerFade;

    CheckIfLevelComplete checker;

    public GameObject effectsBtn;
    public GameObject bgmBtn;

    public AudioSource winBoom;
    public AudioSource shurikenMedalSound;

    void Start() {

        enabled = false;
        button.SetActive(false);
        buttonNextLvl.SetActive(false);
        buttonRetry.SetActive(false);
        bronzeImage.SetActive(false);
        silverImage.SetActive(false);
        goldImage.SetActive(false);
        
        level = GetComponent<LevelManager>();
        playerScore = 0;
        earnShurikenEffect = GetComponent<EarnShurikenEffect>();
        bronzeSideText.text = "-.--";
        silverSideText.text = silverPrize.ToString("0.00");
        goldSideText.text = goldPrize.ToString("0.00");

        // GetFloat returns 0 when no time is stored, but in that case the label is hidden just
        // below.
        previousBest.text = "Previous best: \n" + PlayerPrefs.GetFloat(level.levelNumber.ToString() + "_time").ToString("0.00");
        fadeSilver = silverSideText.GetComponent<FadeText>();
        fadeGold = goldSideText.GetComponent<FadeText>();
        fadeSilverImg = silverSide.GetComponent<FadeImg>();
        fadeGoldImg = goldSide.GetComponent<FadeImg>();

        // With no stored score, every goal and previous-best element is hidden, so a first attempt
        // shows no targets.
        if (!PlayerPrefs.HasKey(level.levelNumber.ToString() + "_score")) {
            bronzeSideText.gameObject.SetActive(false);
            silverSideText.gameObject.SetActive(false);
            goldSideText.gameObject.SetActive(false);
            bronzeSide.SetActive(false);
            silverSide.SetActive(false);
            goldSide.SetActive(false);
            previousBest.gameObject.SetActive(false);
        } else {          
            ShowGoalsAndPreviousBestNoWait();
        }

        
        timerFade = timerTurnOn.GetComponent<TurnTimerFadeOn>();

        checker = levelComplete.GetComponent<CheckIfLevelComplete>();

        levelComplete.SetActive(false);

    }

    public void Win() {
        button.SetActive(true);
        buttonNextLvl.SetActive(true);
        buttonRetry.SetActive(true);
        timeFromLevel = level.timeToShow;
        levelComplete.SetActive(true);
        effectsBtn.SetActive(true);
        bgmBtn.SetActive(true);
        // Order matters here. DisplayScores sets playerScore and shows the old best, then
        // SaveScores overwrites the stored values, and the achievement update reads the new ones.
        checker.DetermineText();

        DisplayScores();
        SaveScores();
        Debug.Log("shurikens = " + PlayerPrefs.GetInt("shurikens", 0));
        Debug.Log("best time = " + PlayerPrefs.GetFloat(level.levelNumber.ToString() + "_time", 0));
        HandleMute.PlaySound(winBoom);
        UpdateAchievementProgress();
    }

    public void DisplayScores() {
        // Subtracting 0.005 lets a time that shows as the goal on screen still earn that medal.
        // For example, gold 10.00 and time 10.004 gives 9.999, so gold; 10.006 gives 10.001, so
        // silver.
        float tempTime = timeFromLevel - 0.005f;
            if (tempTime <= goldPrize) {
                goldImage.SetActive(true);
                goldParticles.Play();
                playerScore = 3;
            } 
            else if (goldPrize < tempTime && tempTime <= silverPrize) {
                silverImage.SetActive(true);
                silverParticles.Play();
                playerScore = 2;
            }
            else if(silverPrize < tempTime) {
                bronzeImage.SetActive(true);
                bronzeParticles.Play();
                playerScore = 1;
            }
            MakeGoalTimesTransparent();
            bronzeSide.SetActive(true);
            silverSide.SetActive(true);
            goldSide.SetActive(true);
            bronzeSideText.gameObject.SetActive(true);
            silverSideText.gameObject.SetActive(true);
            goldSideText.gameObject.SetActive(true);
            // A first clear with no stored time turns on the timer fade; SaveScores then writes
            // the time.
            if (!PlayerPrefs.HasKey(level.levelNumber.ToString() + "_time"))
                timerFade.TurnTimerOn();

            // Shows the stored best as it was before this run, because SaveScores has not run yet.
            if (PlayerPrefs.HasKey(level.levelNumber.ToString() + "_time")) {
                previousBest.gameObject.SetActive(true);
                previousBest.text = "Previous best: \n" + PlayerPrefs.GetFloat(level.levelNumber.ToString() + "_time").ToString("0.00");
            }
            textB.gameObject.SetActive(true);
        
    }
    public void SaveScores() {

        // The HasKey test is needed because the default of 0 would never be greater than a real
        // time, so a first clear would otherwise never be saved.
        if (PlayerPrefs.GetFloat(level.levelNumber.ToString() + "_time", 0f) > timeFromLevel || !PlayerPrefs.HasKey(level.levelNumber.ToString() + "_time")) {
            PlayerPrefs.SetFloat(level.levelNumber.ToString() + "_time", timeFromLevel);
            // Leaderboard scores are in hundredths of a second. For example, 12.347 s becomes
            // 1235.
            long convertedScore = Mathf.RoundToInt(timeFromLevel * 100F);
            Social.ReportScore(convertedScore, level.leaderboardId, (bool success) => {
                Debug.Log(success ? "Reported score succesfully" : "Failed to report score");
            });
        }
        // Runs only when this medal beats the stored one or none is stored.
        if (PlayerPrefs.GetInt(level.levelNumber.ToString() + "_score", 0) < playerScore || !PlayerPrefs.HasKey(level.levelNumber.ToString() + "_score")) {
            // Only the first gold on a level adds a shuriken, because a repeat gold no longer
            // beats a stored score of 3.
            if (playerScore == 3) {
                int shurikenCount = PlayerPrefs.GetInt("shurikens", 0) + 1;
                PlayerPrefs.SetInt("shurikens", shurikenCount);
                // Keeps the player's PlayerStatus in step with the saved count.
                level.player.GetComponent<PlayerStatus>().shurikenPlayer = shurikenCount;
                if (PlayerPrefs.HasKey("OpenShurikens") && PlayerPrefs.GetInt("OpenShurikens") == 1) {
                    earnShurikenEffect.UpdateShurikensEffect(shurikenCount);
                }
            }
            PlayerPrefs.SetInt(level.levelNumber.ToString() + "_score", playerScore);
            burstParticles.Play();
            HandleMute.PlaySound(shurikenMedalSound, 1);
            
            
        }
                // Flushes PlayerPrefs to disk on every call, even when nothing changed.
                PlayerPrefs.Save();
    }

    public void UpdateAchievementProgress() {
        int fullyComplete = 0;
        // Counts the levels from 1 to 20 whose stored medal is gold.
        for(int i = 1; i <= 20; i++) {
            if (PlayerPrefs.HasKey(i + "_score") && PlayerPrefs.GetInt(i + "_score") == 3)
                fullyComplete++;
        }
        int currentChunin = PlayGamesPlatform.Instance.GetAchievement(Ninja.achievement_chunin).CurrentSteps;
        int currentJonin = PlayGamesPlatform.Instance.GetAchievement(Ninja.achievement_jonin).CurrentSteps;

        // Only the gap between the local count and the steps already on the server is added. For
        // example, 5 golds with 3 steps recorded adds 2, and a negative gap is clamped to 0.
        int chuninToUse = fullyComplete - currentChunin;
        if (chuninToUse < 0)
            chuninToUse = 0;
        int joninToUse = fullyComplete - currentJonin;
        if (joninToUse < 0)
            joninToUse = 0;
        if (chuninToUse > 0) {
            PlayGamesPlatform.Instance.IncrementAchievement(Ninja.achievement_chunin, chuninToUse, (bool success) => {
                Debug.Log(success ? "Chunin updated successfully" : "Chunin update failed");
            });
        }

        if (joninToUse > 0) {
            PlayGamesPlatform.Instance.IncrementAchievement(Ninja.achievement_jonin, joninToUse, (bool success) => {
                Debug.Log(success ? "Jonin updated successfully" : "Jonin update failed");
            });
        }

        // Any gold completes genin.
        if (playerScore == 3) {
            Social.ReportProgress(Ninja.achievement_genin, 100f, (bool success) => {
                Debug.Log(success ? "Reported progress successfully" : "Failed to report progress");
            });
        }

        // Finishing level 20 with any medal completes ansatsu.
        if (level.levelNumber == 20) {
            Social.ReportProgress(Ninja.achievement_ansatsu, 100f, (bool success) => {
                Debug.Log(success ? "All stages complete, report successful" : "Report unsuccessful");
            });
        }

        // Uses level.levelTime rather than timeFromLevel. With goldPrize 20, the level must take
        // under 10 s.
        if (level.levelTime * 2f < goldPrize) {
            Social.ReportProgress(Ninja.achievement_kishu, 100f, (bool success) => {
                Debug.Log(success ? "Stage completed in under half the gold time!" : "Half time report unsuccessful");
            });
        }
    }
    /// <summary>
    /// Each fade is reset before its object is hidden. StartScreen calls this when a run begins.
    /// </summary>
    public void DisableGoalsAndPreviousBest() {
        bronzeSide.GetComponent<FadeImg>().Reset();
        silverSide.GetComponent<FadeImg>().Reset();
        goldSide.GetComponent<FadeImg>().Reset();
        bronzeSideText.GetComponent<FadeText>().Reset();
        silverSideText.GetComponent<FadeText>().Reset();
        goldSideText.GetComponent<FadeText>().Reset();
        previousBest.GetComponent<FadeText>().Reset(); 

        bronzeSide.SetActive(false);
        silverSide.SetActive(false);
        goldSide.SetActive(false);
        bronzeSideText.gameObject.SetActive(false);
        silverSideText.gameObject.SetActive(false);
        goldSideText.gameObject.SetActive(false);
        previousBest.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets dontwait on every fade component before activating the objects, then refreshes the
    /// previous-best text.
    /// </summary>
    public void ShowGoalsAndPreviousBestNoWait() {
        fadeGold.dontwait = true;
        fadeGoldImg.dontwait = true;
        fadeSilver.dontwait = true;
        fadeSilverImg.dontwait = true;
        previousBest.GetComponent<FadeText>().dontwait = true;
        bronzeSide.GetComponent<FadeImg>().dontwait = true;
        bronzeSideText.GetComponent<FadeText>().dontwait = true;
        MakeGoalTimesTransparent();
        bronzeSide.SetActive(true);
        silverSide.SetActive(true);
        goldSide.SetActive(true);
        bronzeSideText.gameObject.SetActive(true);
        silverSideText.gameObject.SetActive(true);
        goldSideText.gameObject.SetActive(true);
        previousBest.gameObject.SetActive(true);
        previousBest.text = "Previous best: \n" + PlayerPrefs.GetFloat(level.levelNumber.ToString() + "_time").ToString("0.00");
    }

    /// <summary>
    /// Uses the better of the stored medal and this run's medal. For example, stored 2 and current
    /// 1 gives 2, so only the gold goal turns transparent, and a best of 1 fades both gold and
    /// silver.
    /// </summary>
    void MakeGoalTimesTransparent() {
        int saved = PlayerPrefs.GetInt(level.levelNumber.ToString() + "_score", 0);
        int bestScore;
        if (saved > playerScore)
            bestScore = saved;
        else
            bestScore = playerScore;
        if (bestScore < 3) {
            fadeGold.MakeTransparent();
            fadeGoldImg.MakeTransparent();
        }
        if (bestScore < 2) {
            fadeSilver.MakeTransparent();
            fadeSilverImg.MakeTransparent();
        }
    }
}
