/*
 * Tests cover the level-complete flow. Win kills every guard and waits, and the tests then check
 * the medal, the saved best time and score, the shuriken reward, Play Games scores and
 * achievements, and when ads show. They also check the level 6 tutorial, which blocks the win
 * buttons until it is closed.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WinTests
{
    // Guards 1-3 die directly; a dash south kills 4 and 5, and the next check wins.
    static void Win(float time = -1)
    {
        // Die is called directly on the first three guards, with no throw or dash.
        foreach (string g in new[] { "Guard1", "Guard2", "Guard3" }) Play.Find<EnemyGuard>(g).Die();
        LevelManager level = Play.Find<LevelManager>("LevelManager");
        // A non-negative time stops the timer at that value so medal thresholds can be hit
        // exactly; the default -1 keeps the real elapsed time.
        if (time >= 0) { level.rollTimer = false; level.levelTime = time; }
        Play.Do("swipe 0 0 0 -8", "wait 1");
    }

    /// <summary>
    /// True only for active objects, since GameObject.Find skips inactive ones.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void LastGuardWinsAndASlowerRetryKeepsTheBest()
    {
        Play.Level(1);
        Win();
        LevelManager level = Play.Find<LevelManager>("LevelManager");
        float first = level.timeToShow;
        // A win right after loading takes real time between 0.5 and 2 s.
        Assert.InRange(first, 0.5f, 2);
        Assert.False(Play.Find<PlayerControls>("Player").enabled);
        // The time is shown with two decimals, for example 1.234 becomes "1.23".
        Assert.Equal(first.ToString("0.00"), level.text.text);
        Assert.True(Shown("GoldMedal") && Shown("RetryButton") && Shown("NextLevelButton") && Shown("LevelSelectButton"));
        Assert.Equal("LEVEL COMPLETE!", Play.Find<Text>("LevelComplete").text);
        Assert.Equal(first, PlayerPrefs.GetFloat("1_time"));
        // The gold win saves score 3 and a reserve of 1 shuriken.
        Assert.Equal(3, PlayerPrefs.GetInt("1_score"));
        Assert.Equal(1, PlayerPrefs.GetInt("shurikens"));
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        // The leaderboard receives hundredths of a second: 1.234 s becomes 123.
        Assert.Equal(new long[] { Mathf.RoundToInt(first * 100) }, games.scores[Ninja.leaderboard_level1]);
        Assert.Equal(1, games.steps[Ninja.achievement_chunin]);
        Assert.True(games.progress.ContainsKey(Ninja.achievement_genin) && games.progress.ContainsKey(Ninja.achievement_kishu));
        Play.Do("wait 1");
        // A second later the text still shows the final time, so it has stopped counting.
        Assert.Equal(first.ToString("0.00"), level.text.text);

        // Retry shows the goals; a slower silver win (22.004 rounds to the 22 silver time) keeps the best.
        Play.Do("click RetryButton", "wait 0.6");
        Assert.True(Play.Find<EnemyGuard>("Guard4").alive);
        Assert.False(Shown("RetryButton"));
        // After a retry the saved best is shown below a line break.
        Assert.Equal("Previous best: \n" + first.ToString("0.00"), Play.Find<Text>("PreviousBest").text);
        Assert.True(Shown("GoldTime"));
        Play.Do("wait 1", "tap 0 0", "wait 3.2");
        Win(22.004f);
        Assert.True(Shown("SilverMedal") && !Shown("GoldMedal"));
        Assert.Equal("", Play.Find<Text>("LevelComplete").text);
        // The slower win changes nothing: best time, score, reserve, the single leaderboard entry
        // and the chunin steps all stay the same.
        Assert.Equal(first, PlayerPrefs.GetFloat("1_time"));
        Assert.Equal(3, PlayerPrefs.GetInt("1_score"));
        Assert.Equal(1, PlayerPrefs.GetInt("shurikens"));
        Assert.Single(games.scores[Ninja.leaderboard_level1]);
        Assert.Equal(1, games.steps[Ninja.achievement_chunin]);
    }

    [Fact]
    public void FirstGoldWithShurikensOpenEarnsOneWithItsEffect()
    {
        // Level 20 with shurikens open: a first gold adds 1 to both the reserve and the player's
        // count.
        Play.Level(20, ("OpenShurikens", 1));
        Win();
        Assert.Equal(1, PlayerPrefs.GetInt("shurikens"));
        Assert.Equal(1, Play.Find<PlayerStatus>("Player").shurikenPlayer);
        Play.Do("wait 1");
        Assert.Equal("1", Play.Find<Text>("PlayerShurikens").text);
        Assert.True(Play.Find<Image>("ShurikenGold").enabled);
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        Assert.True(games.progress.ContainsKey(Ninja.achievement_ansatsu) && games.progress.ContainsKey(Ninja.achievement_kishu));
    }

    // Clicks a win button once 150 s have passed since the last ad; tells whether an ad showed.
    static bool AdOn(string button)
    {
        StaticTimeForAds.timeSaved = 150;
        // Shows are counted before and after the click; a larger count means an ad appeared.
        int ads = Advertisement.showCount;
        Play.Do("wait 0.1", "click " + button, "wait 0.1");
        return Advertisement.showCount > ads;
    }

    [Fact]
    public void NextAndBackLoadAndShowAnAdOnlyWhenDue()
    {
        Play.Level(2);
        Win();
        Assert.False(AdOn("NextLevelButton")); // level 3 has no time yet
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        Play.Do("wait 1.5", "tap 0 0", "wait 3.2");
        Win();
        // Level 3 now had a time when the button was pressed, and 150 s had passed, so the ad
        // shows and level 4 loads.
        Assert.True(AdOn("NextLevelButton"));
        Assert.Equal("Level4", SceneManager.GetActiveScene().name);
        Play.Do("wait 1.5", "tap 0 0", "wait 3.2");
        Win();
        int ads = Advertisement.showCount;
        // AdOn is not used here, so the 150 s are not set and the click only loads the level
        // select.
        Play.Do("click LevelSelectButton", "wait 0.1");
        Assert.Equal(ads, Advertisement.showCount); // too soon after the last
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
        Play.Do("click Level4", "wait 1.5", "tap 0 0", "wait 3.2");
        Win();
        // With blockAds at 1, no ad shows even though one is due.
        PlayerPrefs.SetInt("blockAds", 1);
        Assert.False(AdOn("LevelSelectButton"));
    }

    [Fact]
    public void Level6OpensShurikensWithATutorialThatHoldsTheWinButtons()
    {
        Play.Start();
        PlayerPrefs.SetFloat("5_time", 100);
        Play.Do("tap 0 0", "click Level6", "wait 1.5");
        Image arrow = Play.Find<Image>("ShurikenArrow");
        Transform icon = Play.Find<Transform>("Shuriken1");
        // Before the first tap the arrow and the third icon are shown, and the icon is scaled away
        // from 1.
        Assert.True(arrow.enabled && Play.Find<Image>("Shuriken3").enabled);
        Assert.NotEqual(1, icon.localScale.x);
        Play.Do("tap 0 0", "wait 3.2");
        Assert.False(arrow.enabled);
        Assert.Equal(1, icon.localScale.x);
        Win();
        Play.Do("wait 1");
        // The win opens shurikens for good by saving OpenShurikens as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("OpenShurikens"));
        OpenShurikens tutorial = Object.FindObjectOfType<OpenShurikens>();
        Assert.Equal("Shurikens are open!\n\nDouble tap a guard to throw one at it.", tutorial.tutorialText.text);
        Play.Log();
        Play.Do("click NextLevelButton", "click RetryButton", "click LevelSelectButton", "wait 0.2");
        // Each of the three clicks is refused while the tutorial is open; Split gives one more
        // part than there are matches, so 4 parts mean 3 refusals.
        Assert.Equal(3, Play.Log().Split("No active button").Length - 1);
        Play.Do("click TutorialNext");
        Assert.Equal("Gold medals earn shurikens you keep.", tutorial.tutorialText.text);
        Play.Do("click TutorialNext");
        Assert.Equal("Buy more in the shop.", tutorial.tutorialText.text);
        Assert.Equal("Close", tutorial.btnText.text);
        // The third click closes the panel and enables all three win buttons again.
        Play.Do("click TutorialNext");
        Assert.False(Shown("TutorialPanel"));
        Assert.True(tutorial.nextLevel.enabled && tutorial.retry.enabled && tutorial.levelSelect.enabled);
    }
}
