/*
 * Scripted taps and clicks drive the shop, and the tests check the saved shuriken count, the
 * ad-block flag and the texts on screen. Purchases are unpaid by default and must fail without
 * changing prefs. BuyPaid makes the store answer as paid for exactly one click. The second test
 * checks that a shop opened inside a level updates that level's display.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Returns the current string of the named Text component, so displayed counts can be compared
    /// with the saved prefs.
    /// </summary>
    static string Text(string name) => Play.Find<Text>(name).text;

    [Fact]
    public void LevelSelectShopRefusesUnpaidAndUnknownThenAddsPaidPacks()
    {
        Play.Start();
        PlayerPrefs.SetInt("OpenShurikens", 1);
        PlayerPrefs.SetInt("shurikens", 5);
        // The first tap leaves the title for the level select, where the shop button lives.
        Play.Do("tap 0 0", "click OpenShop");
        Assert.Equal("5", Text("ShopShurikens"));
        // Log is read once here so that the read after the purchases is checked against those
        // purchase attempts.
        Play.Log();
        Play.Do("click BuyTen", "click BuySixty");
        // A direct call with no button click is also expected to fail, and it produces the
        // "BuyProductID FAIL" line.
        Play.Find<Purchaser>("Shop").BuyConsumable();
        string log = Play.Log();
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + Purchaser.kProductIDGooglePlayConsumableTen, log);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + Purchaser.kProductIDGooglePlayConsumableSixty, log);
        Assert.Contains("BuyProductID FAIL", log);
        // The failed attempts must leave the count at its starting 5 and must not set blockAds at
        // all.
        Assert.Equal(5, PlayerPrefs.GetInt("shurikens"));
        Assert.False(PlayerPrefs.HasKey("blockAds"));

        // Two paid packs: 5 + 10 + 150 = 165. The test expects blockAds set and the particles
        // played once per pack, so 2 plays.
        BuyPaid("BuyTen");
        BuyPaid("BuyOneFifty");
        Play.Do("wait 0.1");
        Assert.Equal(165, PlayerPrefs.GetInt("shurikens"));
        Assert.Equal("165", Text("ShopShurikens"));
        Assert.Equal("165", Text("PlayerShurikens"));
        Assert.Equal(1, PlayerPrefs.GetInt("blockAds"));
        Assert.Equal(2, Play.Find<ParticleSystem>("BuyParticles").plays);
        Assert.Equal("Advertisements: OFF", Text("AdStatus"));
        // Assert.All walks every object, but only those named AdText are checked for the
        // disabled-ads message.
        Assert.All(Engine.Objects(), g => { if (g.name == "AdText") Assert.Equal("All ads disabled!", g.GetComponent<Text>().text); });

        // Both are looked up before closing, because GameObject.Find returns only active objects.
        GameObject shop = GameObject.Find("Shop"), dim = GameObject.Find("Dim");
        Play.Do("click CloseShop");
        Assert.False(shop.activeSelf);
        Assert.False(dim.activeSelf);
    }

    static void BuyPaid(string button)
    {
        // The flag is cleared in finally, so a click that throws cannot leave later purchases
        // answered as paid.
        StoreController.answerPaid = true;
        try { Play.Do("click " + button); }
        finally { StoreController.answerPaid = false; }
    }

    // Each scene's shop connects itself to the store, so a later scene's purchase updates that scene.
    [Fact]
    public void LevelShopsAfterTheLevelSelectShopUpdateTheOpenLevel()
    {
        Play.Start();
        PlayerPrefs.SetInt("OpenShurikens", 1);
        PlayerPrefs.SetInt("shurikens", 5);
        PlayerPrefs.SetFloat("6_time", 20);
        Play.Do("tap 0 0", "click OpenShop", "click CloseShop", "click Level1", "wait 1.5", "click OpenShop");
        Assert.Equal("5", Text("ShopShurikens"));
        BuyPaid("BuySixty");
        // 5 + 60 = 65, shown in both the shop and the level's own count.
        Assert.Equal("65", Text("ShopShurikens"));
        Assert.Equal("65", Text("PlayerShurikens"));
        Assert.Equal(1, Play.Find<ParticleSystem>("BuyParticles").plays);

        Play.Do("key escape", "wait 0.5", "click Level7", "wait 1.5", "click OpenShop");
        BuyPaid("BuyTen");
        // 65 + 10 = 75. The text is empty, but the player's shurikenPlayer field still holds the
        // full 75.
        Assert.Equal("75", Text("ShopShurikens"));
        Assert.Equal("", Text("PlayerShurikens")); // the stage's own stock is shown instead
        Assert.Equal(75, Play.Find<PlayerStatus>("Player").shurikenPlayer);
    }
}
