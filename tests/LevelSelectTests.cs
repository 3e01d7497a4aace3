/*
 * Drives the title and level-select screens from saved prefs: a level's saved time (key "N_time")
 * opens the next level, and the "show" command prints the active buttons and the time under each
 * prize. Play.Log returns only what was printed since the previous call, so each assertion sees
 * just the commands run after the last Log. Besides unlocking, the tests cover the shop, the
 * loading screen, unlock-all and clear, escape, and the Play Games sign-in, achievement and
 * leaderboard screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests
{
    [Fact]
    public void SavedTimesOpenNextLevelsShowMedalsAndTheOpenLevelLoads()
    {
        Play.Start();
        PlayerPrefs.SetFloat("1_time", 12.5f); PlayerPrefs.SetInt("1_score", 3);
        PlayerPrefs.SetFloat("2_time", 30); PlayerPrefs.SetInt("2_score", 1);
        PlayerPrefs.SetInt("shurikens", 4); PlayerPrefs.SetInt("OpenShurikens", 1);
        Play.Do("tap 0 0", "show");
        string log = Play.Log();
        // Levels 1 and 2 have saved times, so Level1 to Level3 and their leaderboards are active
        // and Level4 is not.
        Assert.Contains("buttons: Level1, Leaderboard1, Level2, Leaderboard2, Level3, Leaderboard3, OpenShop, ", log);
        Assert.Contains("Prize1/Time: 12.50\n", log);
        Assert.Contains("Prize2/Time: 30.00\n", log);
        Assert.Contains("Prize3/Time: -.--\n", log);
        Assert.Contains("PlayerShurikens: 4\n  text AdStatus: Advertisements: ON\n  text AdText: Tired of ads?", log);
        // Level 1, saved with score 3, shows gold and level 2, saved with score 1, bronze; level 3
        // has no time, so its prize is dimmed to alpha 0.3.
        Assert.Equal("gold", Play.Find<Image>("Prize1").sprite.name);
        Assert.Equal("bronze", Play.Find<Image>("Prize2").sprite.name);
        Assert.Equal(0.3f, Play.Find<Image>("Prize3").color.a);
        Button board4 = Play.Find<Button>("Leaderboard4");
        Assert.False(board4.image.enabled || board4.GetComponentInChildren<Text>().enabled);
        // A purchase made while the shop is open: ads go off, the shop's count follows.
        Play.Do("click OpenShop");
        // Prefs are changed while the shop is open; after 0.1 s both the main screen and the shop
        // show the new values.
        PlayerPrefs.SetInt("blockAds", 1); PlayerPrefs.SetInt("shurikens", 5);
        Play.Do("wait 0.1", "show");
        log = Play.Log();
        Assert.Contains("AdStatus: Advertisements: OFF\n  text AdText: All ads disabled!", log);
        Assert.Contains("Shop/ShopShurikens: 5\n  text Shop/AdText: All ads disabled!", log);
        Play.Do("click CloseShop");

        GameObject loading = Play.Find<SelectLevel>("LevelSelect").objLoading;
        Play.Do("click Level4");
        // Clicking an inactive button only prints this line; the loading screen stays hidden.
        Assert.Equal("No active button Level4.\n", Play.Log());
        Assert.False(loading.activeSelf);
        Play.Do("click Level3");
        Assert.True(loading.activeSelf);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        LevelManager level = Play.Find<LevelManager>("LevelManager");
        Play.Do("wait 0.5");
        // Level3 loads at once, and 0.5 s later the same LevelManager is still there, so the scene
        // was not loaded a second time.
        Assert.Same(level, Play.Find<LevelManager>("LevelManager"));
    }

    [Fact]
    public void UnlockAllAndClearPrefsHoldAfterCreditsAndEscapeQuits()
    {
        // UnlockAll opens all 20 levels, each showing a time of 100.00, and this holds after a
        // trip to Credits and back.
        Play.Start("tap 0 0", "click UnlockAll", "click Credits", "click Back", "show");
        string log = Play.Log();
        Assert.Contains("Level20, Leaderboard20, OpenShop, ", log);
        Assert.Contains("Prize20/Time: 100.00", log);
        // ClearPrefs leaves only level 1 open; escape from Credits returns to the select screen,
        // and a second escape requests quit without leaving the scene.
        Play.Do("click ClearPrefs", "click Credits", "key escape", "show");
        log = Play.Log();
        Assert.Contains("Prize1/Time: -.--", log);
        Assert.Contains("buttons: Level1, Leaderboard1, Achievements, ", log);
        Play.Do("key escape");
        Assert.True(Application.quitRequested);
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayGamesSignsInAndShowsAchievementsAndBoards()
    {
        Play.Start();
        // Play.Start alone signs the local user in and prints its name, id and age flag.
        Assert.Contains("Username: Player\nUser ID: local\nIsUnderage: False\n", Play.Log());
        Social.ReportScore(12500, Ninja.leaderboard_level1, null);
        Social.ReportScore(11000, Ninja.leaderboard_level1, null);
        Social.ReportScore(30000, Ninja.leaderboard_level2, null);
        Social.ReportProgress(Ninja.achievement_genin, 100, null);
        // A time for level 1 opens level 2, so Leaderboard2 responds and Leaderboard3 does not;
        // each board click prints that board's scores.
        PlayerPrefs.SetFloat("1_time", 11);
        Play.Do("tap 0 0", "click Achievements", "click Leaderboards", "click Leaderboard2", "click Leaderboard3");
        Assert.Contains("Achievements: 1\nAchievement YOUR_ACHIEVEMENT_GENIN_ID: progress 100\n"
            + "Leaderboards: 2\nLeaderboard YOUR_LEADERBOARD_LEVEL1_ID: 12500, 11000\nLeaderboard YOUR_LEADERBOARD_LEVEL2_ID: 30000\n"
            + "Leaderboard YOUR_LEADERBOARD_LEVEL2_ID: 30000\nNo active button Leaderboard3.\n", Play.Log());
    }
}
