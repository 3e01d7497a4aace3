/*
 * Plays level 1 through Play: the start prompt and countdown, tap-to-walk with its pointers and
 * following camera, the pinch overview, swipe dashes that kill guards in the way, and what a dash
 * stops at. Near compares only x and z, within 0.1 units by default, and its message gives both
 * the actual and the expected point. Each test starts from Play.Level or Play.Start, so no state
 * carries over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    static string Text(string name) => Play.Find<Text>(name).text;
    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    static void Near(float x, float z, Vector3 p, float within = 0.1f)
    {
        Assert.True(Mathf.Abs(p.x - x) < within && Mathf.Abs(p.z - z) < within, "at " + p.x + ", " + p.z + " not " + x + ", " + z);
    }

    [Fact]
    public void TapAfterThePromptCountsDownThenFreesPlayerGuardsAndTimer()
    {
        // A tap 0.5 s after loading leaves the prompt up and the countdown blank, which is why
        // Play.Enter waits 1.5 s before tapping.
        Play.Start("tap 0 0", "click Level1", "wait 0.5", "tap 0 0", "wait 0.7");
        Assert.Equal("Touch the screen to start", Text("Prompt"));
        Assert.Equal("", Text("Countdown"));
        Assert.False(Play.Find<PlayerControls>("Player").enabled);
        Near(-12, 10, At("Guard2"));
        Play.Do("tap 0 0", "wait 0.5");
        // From the second tap: "3" at 0.5 s, "2" at 1.5, "1" at 2.5 with controls still off, and
        // "GO!" with controls on by 3.1 s, inside Play.Enter's 3.2 s wait.
        Assert.Equal("3", Text("Countdown"));
        Play.Do("wait 1");
        Assert.Equal("2", Text("Countdown"));
        Play.Do("wait 1");
        Assert.Equal("1", Text("Countdown"));
        Assert.False(Play.Find<PlayerControls>("Player").enabled);
        Play.Do("wait 0.6");
        Assert.Equal("GO!", Text("Countdown"));
        Assert.True(Play.Find<PlayerControls>("Player").enabled);
        Assert.Equal("Level 1", Text("Timer"));
        Assert.Equal("5", Text("EnemyCounter"));
        Play.Do("wait 1");
        Assert.True(At("Guard2").z > 12);
        Assert.True(Play.Find<LevelManager>("LevelManager").levelTime > 1);

        // Once the level has a saved time, the timer shows the running time.
        Play.Start();
        PlayerPrefs.SetFloat("1_time", 20);
        Play.Enter(1);
        Play.Do("wait 1");
        Assert.InRange(float.Parse(Text("Timer"), System.Globalization.CultureInfo.InvariantCulture), 1f, 1.5f);
    }

    [Fact]
    public void TapsWalkWithPointersCameraFollowsAndPinchTogglesOverview()
    {
        Play.Level(1);
        PlayerControls controls = Play.Find<PlayerControls>("Player");
        Play.Do("tap 5 0");
        Assert.True(controls.arrowPointer.activeSelf && controls.groundPointer.activeSelf && controls.fadeOut.activeSelf);
        Play.Do("wait 2");
        Near(5, 0, At("Player"));
        Assert.False(controls.arrowPointer.activeSelf || controls.groundPointer.activeSelf || controls.fadeOut.activeSelf);
        Near(5, 0, Camera.main.transform.position, 0.5f);

        // Pinching in 0.3 s into a walk stops the player short of (5, -5) and centres the camera
        // on the origin; taps then leave the player in place until pinching out brings the camera
        // back.
        Play.Do("tap 5 -5", "wait 0.3", "pinch in", "wait 2");
        Vector3 stopped = At("Player");
        Assert.True(stopped.z < -0.5f && stopped.z > -4);
        Near(0, 0, Camera.main.transform.position, 0.5f);
        Play.Do("tap 5 5", "wait 1");
        Near(stopped.x, stopped.z, At("Player"));

        Play.Do("pinch out", "wait 2");
        Near(stopped.x, stopped.z, Camera.main.transform.position, 0.5f);
        Play.Do("tap 5 -5", "wait 1");
        Near(5, -5, At("Player"));
    }

    [Fact]
    public void SwipeDashesThroughGuardsAndShortSwipeWalks()
    {
        Play.Level(1);
        // A swipe dashes 15 units its way, from the origin to (0, -15), killing Guards 4 and 5 on
        // the way and dropping the counter from 5 to 3; the 2-unit swipe after it walks instead.
        Play.Do("swipe 0 0 0 -5", "wait 1");
        Near(0, -15, At("Player"));
        Assert.False(Play.Find<EnemyGuard>("Guard4").alive);
        Assert.False(Play.Find<EnemyGuard>("Guard5").alive);
        Assert.Equal("3", Text("EnemyCounter"));

        Play.Do("swipe 0 -15 2 -15", "wait 1");
        Near(2, -15, At("Player"));
    }

    [Fact]
    public void DashStopsShortOfWallsAndPropsButNotBushes()
    {
        Play.Level(1);
        // North the dash stops at z = 5 before a wall, east at x = 8.5 before a prop, and west it
        // runs the full 15 units through the bush.
        Play.Do("swipe 0 0 0 5", "wait 1");
        Near(0, 5, At("Player"));
        Play.Level(1);
        Play.Do("swipe 0 0 5 0", "wait 1");
        Near(8.5f, 0, At("Player"));
        Play.Level(1);
        Play.Do("swipe 0 0 -5 0", "wait 1");
        Near(-15, 0, At("Player"));
        Play.Level(1);
        // The swipe points along (-3, 3), about (-0.707, 0.707); ending at (4.07, 5.13) means the
        // dash covered about 5.56 units before the wall stopped it.
        Play.Do("tap 8 1.2", "wait 2", "swipe 8 1.2 5 4.2", "wait 1"); // side rays meet the wall's east and south faces
        Near(4.07f, 5.13f, At("Player"));
    }

    [Fact]
    public void EscapeReturnsToLevelSelect()
    {
        Play.Level(1);
        Play.Do("key escape", "wait 0.1");
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
    }
}
