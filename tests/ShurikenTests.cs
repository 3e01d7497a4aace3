/*
 * Tests cover throwing shurikens with a double tap on a guard's position. Stage shurikens are
 * spent first, then the open reserve saved in prefs, and the player walks toward a guard that is
 * out of sight. Each test checks which guards are still alive, the remaining counts, the icons and
 * the flying shuriken object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShurikenTests
{
    static bool Alive(string guard) => Play.Find<EnemyGuard>(guard).alive;
    /// <summary>
    /// Returns the first object whose name starts with ThrownShuriken, or null when none is in
    /// flight.
    /// </summary>
    static GameObject Thrown() => Engine.Objects().FirstOrDefault(g => g.name.StartsWith("ThrownShuriken"));

    [Fact]
    public void DoubleTapThrowsStageShurikensAtGuardsInSight()
    {
        // Level 6 starts with shurikens open and 2 in the saved reserve.
        Play.Level(6, ("OpenShurikens", 1), ("shurikens", 2));
        PlayerStatus player = Play.Find<PlayerStatus>("Player");
        Image[] icons = Play.Find<StartScreen>("LevelManager").shurikensToShow;
        // Two taps at the same point form one double tap on Guard4's position at 0,-10.
        Play.Do("tap 0 -10", "tap 0 -10", "wait 0.1");
        Assert.False(Alive("Guard4"));
        // After the throw the player faces negative z, toward the target, to 2 decimal places.
        Assert.Equal(-1, player.transform.forward.z, 2);
        ThrownShuriken flying = Thrown().GetComponent<ThrownShuriken>();
        Assert.True(flying.enabled && flying.target.z == -10);
        // The 0.3 s wait keeps the second double tap separate from the first.
        Play.Do("wait 0.3", "tap 0 -13", "tap 0 -13", "wait 0.1");
        Assert.False(Alive("Guard5"));
        // Two throws from a stage stock of three icons leave 1, so only the first icon stays lit.
        Assert.Equal(1, player.shurikensStage);
        Assert.Equal(new[] { true, false, false }, icons.Select(i => i.enabled));
        Play.Do("wait 1");
        // One second later the thrown shuriken object is gone.
        Assert.Null(Thrown());
        // The last stage shuriken shows the open reserve in its place.
        Play.Do("tap 10 12", "tap 10 12", "wait 0.5");
        Assert.False(Alive("Guard3"));
        Assert.False(icons[0].enabled);
        Assert.True(Play.Find<Image>("ShurikenGold").enabled);
        Assert.Equal("2", Play.Find<Text>("PlayerShurikens").text);
        // A double tap on a dead guard throws nothing.
        Play.Log();
        // Guard4 is already dead, so the double tap is logged but spends nothing and launches
        // nothing.
        Play.Do("tap 0 -10", "tap 0 -10", "wait 0.2");
        Assert.Contains("Doubleclicked", Play.Log());
        Assert.Equal(2, PlayerPrefs.GetInt("shurikens"));
        Assert.Null(Thrown());
    }

    [Fact]
    public void WithoutStageStockTheOpenReserveIsSpentAndSaved()
    {
        // Level 1 has no stage stock here, so the single shuriken comes from the reserve.
        Play.Level(1, ("OpenShurikens", 1), ("shurikens", 1));
        Play.Do("tap 0 -10", "tap 0 -10", "wait 0.1");
        Assert.False(Alive("Guard4"));
        // 1 - 1 = 0, written back to prefs and shown on screen.
        Assert.Equal(0, PlayerPrefs.GetInt("shurikens"));
        Assert.Equal("0", Play.Find<Text>("PlayerShurikens").text);
        Assert.True(Play.Find<Image>("ShurikenGold").enabled);
        // The reserve is out, or it is not open: nothing is thrown.
        Play.Do("wait 0.3", "tap 0 -13", "tap 0 -13", "wait 0.1");
        Assert.True(Alive("Guard5"));
        // The level is reloaded with 5 in reserve but without OpenShurikens, so no throw may
        // happen.
        Play.Level(1, ("shurikens", 5));
        Play.Do("tap 0 -10", "tap 0 -10", "wait 0.1");
        Assert.True(Alive("Guard4"));
        Assert.Equal(5, PlayerPrefs.GetInt("shurikens"));
        Assert.DoesNotContain("Throwing", Play.Log());
    }

    [Fact]
    public void OutOfSightThePlayerWalksToTheGuardThenThrows()
    {
        Play.Level(6);
        // Guard1 at 0,12 is out of sight, so at first the player only moves toward it, with
        // positive z velocity.
        Play.Do("tap 0 12", "tap 0 12", "wait 0.3");
        Assert.True(Alive("Guard1"));
        Assert.True(Play.Find<NavMeshAgent>("Player").velocity.z > 0);
        Play.Do("wait 1");
        Assert.False(Alive("Guard1"));
        // The kill after walking spends one stage shuriken, leaving 2.
        Assert.Equal(2, Play.Find<PlayerStatus>("Player").shurikensStage);
    }

    [Fact]
    public void OlderThrowShurikenKillsInSight()
    {
        Play.Level(1);
        // A ThrowShuriken component is added at runtime next to PlayerControls, with a delay of
        // 0.4.
        Play.Find<PlayerControls>("Player").gameObject.AddComponent<ThrowShuriken>().delay = 0.4f;
        Play.Do("tap 0 -10", "tap 0 -10", "wait 0.1");
        Assert.False(Alive("Guard4"));
    }
}
