/*
 * Checks how level 1's guards see, chase, patrol, find bodies and radio alerts, by driving the
 * game through Play's text commands (tap, swipe, wait) and reading positions, guard states and
 * recorded animator parameters. Each test begins with Play.Level, so prefs and scene start fresh,
 * but the steps inside a test run in order on one game clock: every wait carries on from the one
 * before, so changing an earlier wait shifts every later assertion. G, At and Alerted look objects
 * up by name on every call.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using S = EnemyGuard.State;

public class GuardTests
{
    static EnemyGuard G(int n) => Play.Find<EnemyGuard>("Guard" + n);
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    /// <summary>
    /// Only an "alert" parameter recorded as true counts; a guard whose animator never got one is
    /// reported as not alerted rather than failing the lookup.
    /// </summary>
    static bool Alerted(EnemyGuard g) => g.GetComponent<Animator>().parameters.TryGetValue("alert", out object a) && (bool)a;

    [Fact]
    public void GuardShootsASeenPlayerAndTheLevelResetsShowingTheShopHintAtTheFifthDeath()
    {
        Play.Level(1, ("OpenShurikens", 1));
        PlayerStatus player = Play.Find<PlayerStatus>("Player");
        LevelManager level = Play.Find<LevelManager>("LevelManager");
        for (int death = 1; death <= 5; death++)
        {
            // Guard2 is killed only in the first round; each reset, the first included, must bring
            // it back alive at its post (-12, 0, 10).
            if (death == 1) G(2).Die();
            Play.Do("tap 1 -2", "wait 0.5");
            Assert.Equal(S.SeeingPlayer, G(5).state);
            // The player walks to (1, -2), east of Guard5's post at (0, -13), so a guard turned
            // toward it has forward.x above zero; its render is on while it sees the player and
            // off again after the reset.
            Assert.True(G(5).render.enabled && G(5).transform.forward.x > 0.05f);
            Assert.Equal(S.StandGuard, G(4).state); // faces away
            Play.Do("wait 1.5");
            Assert.False(player.alive);
            float time = level.levelTime;
            Play.Do("wait 1");
            // The level clock stays frozen for at least a second while the player is dead.
            Assert.Equal(time, level.levelTime);
            Play.Do("wait 3.3");
            Assert.True(player.alive);
            Assert.Equal(Vector3.zero, At("Player"));
            Assert.Equal(new Vector3(0, 0, -13), At("Guard5"));
            Assert.Equal(S.StandGuard, G(5).state);
            Assert.True(G(2).alive && !G(5).render.enabled);
            Assert.Equal(new Vector3(-12, 0, 10), At("Guard2"));
            // Deaths add up across resets within this test, so the hint shows only after the
            // fifth.
            Assert.Equal(death == 5, level.shopHint.activeSelf);
            // Restarts the countdown as Play.Enter does after loading: a tap, then 3.2 s until the
            // controls are back.
            Play.Do("tap 0 0", "wait 3.2");
        }
    }

    [Fact]
    public void PatrolLoopsWithPausesPastAPlayerInTheBushAndAPushedGuardReturnsToItsPost()
    {
        Play.Level(1);
        // The player taps into the bush at (-10, 0); 3.2 s later Guard2 has walked from z = 10 to
        // the far end of its patrol at z = 20.
        Play.Do("tap -10 0", "wait 3.2");
        Assert.Equal(new Vector3(-12, 0, 20), At("Guard2"));
        Play.Do("wait 0.5");
        Assert.Equal(new Vector3(-12, 0, 20), At("Guard2")); // pausing
        // After the pause it comes back past the bush to z = 10 and, 1.5 s later, is beyond z = 11
        // on the next loop, so the patrol repeats.
        Play.Do("wait 3.9");
        Assert.Equal(new Vector3(-12, 0, 10), At("Guard2")); // back, facing the bush at 10 units
        Play.Do("wait 1.5");
        Assert.True(At("Guard2").z > 11);
        Assert.Equal(S.Patrolling, G(2).state);
        Assert.True(Play.Find<PlayerStatus>("Player").alive);

        // Moving Guard1 about 2.24 units off its post (0, 0, 12) makes it return within 0.2 s and
        // stand guard again, facing -z, within 1.5 s more.
        G(1).transform.position = new Vector3(2, 0, 11);
        Play.Do("wait 0.2");
        Assert.Equal(S.Returning, G(1).state);
        Play.Do("wait 1.5");
        Assert.Equal(S.StandGuard, G(1).state);
        Assert.Equal(new Vector3(0, 0, 12), At("Guard1"));
        Assert.True(G(1).transform.forward.z < -0.99f);
    }

    [Fact]
    public void WallHidesAPlayerInTheConeButAGuardNoticesOneRightBehindIt()
    {
        Play.Level(1);
        // At (0, 4) the player is in front of Guard1 but a wall lies between them, so it keeps
        // standing guard.
        Play.Do("tap 0 4", "wait 2");
        Assert.Equal(S.StandGuard, G(1).state);
        // Waypoints lead around the wall, since the agent walks each leg in a straight line; the
        // last tap stops 0.7 east of Guard3 at (10, 0, 12), and Guard3 turns east toward it.
        Play.Do("tap 9 -2", "wait 2", "tap 9 9", "wait 2", "tap 10.7 12", "wait 0.7");
        Assert.Equal(S.SeeingPlayer, G(3).state);
        Assert.True(G(3).transform.forward.x > 0.9f);
    }

    [Fact]
    public void LostPlayerSendsAGuardToWhereItWasButAnEliteHoldsAndRadios()
    {
        Play.Level(1);
        Play.Do("tap 0 -1.5", "wait 0.3");
        Assert.Equal(S.SeeingPlayer, G(5).state);
        // Once the player walks out of sight, Guard5 heads for about z = -1, near where it last
        // saw the player, and has already left its post at z = -13.
        Play.Do("tap 0 3", "wait 0.5");
        Assert.Equal(S.AfterPlayer, G(5).state);
        Assert.InRange(G(5).GetComponent<NavMeshAgent>().destination.z, -1.2f, -0.8f);
        Assert.True(At("Guard5").z > -12.5f);
        Play.Do("wait 6.5", "tap 0 0", "wait 3.2"); // shot on the way, level reset
        Assert.Equal(Vector3.zero, At("Player"));
        Assert.Equal(S.StandGuard, G(5).state);
        Assert.Equal(new Vector3(0, 0, -13), At("Guard5"));
        Play.Do("tap 0 -1.5", "wait 0.3");
        GameObject.Find("Player").transform.position = new Vector3(4, 0, -12); // out of the cone at once, ray still clear
        Play.Do("wait 0.034");
        Assert.Equal(S.AfterPlayer, G(5).state);
        // A destination x near 4 shows the guard heads for the player's new spot rather than the
        // point where it left the cone.
        Assert.InRange(G(5).GetComponent<NavMeshAgent>().destination.x, 3.8f, 4f);

        Play.Level(1);
        Play.Do("tap 9 -2", "wait 2", "tap 9 9", "wait 2", "tap 5 9", "wait 0.7");
        Assert.Equal(S.SeeingPlayer, G(3).state);
        // The dash from (5, 9) toward (10, 4) breaks sight; Guard3 stays at (10, 0, 12) while the
        // alert reaches Guards 1, 2 and 5 between 0.5 and 2.5 s after the swipe.
        Play.Do("swipe 5 9 10 4", "wait 0.5");
        Assert.Equal(S.AfterPlayer, G(3).state);
        Assert.False(Alerted(G(1)));
        Play.Do("wait 2");
        Assert.True(Alerted(G(1)) && Alerted(G(2)) && Alerted(G(5)));
        Assert.Equal(new Vector3(10, 0, 12), At("Guard3"));
        Assert.True(Play.Find<PlayerStatus>("Player").alive);
    }

    [Fact]
    public void GuardWalksToABodyAndRadiosWhileAnEliteRadiosFromItsPost()
    {
        Play.Level(1);
        Play.Do("tap 0 2", "wait 0.5"); // out of reach from the body
        G(4).Die();
        Play.Do("wait 0.2");
        Assert.Equal(S.CheckingDead, G(5).state);
        Play.Do("wait 2.3");
        // After 2.5 s Guard5 has walked about 2 units from z = -13 toward the body and has not
        // radioed yet; the radio plays once in the next 0.5 s.
        Assert.InRange(At("Guard5").z, -11f, -10.7f);
        Assert.False(Alerted(G(1)));
        Assert.Equal(0, G(5).radioSound.plays);
        Play.Do("wait 0.5");
        Assert.Equal(1, G(5).radioSound.plays);
        Assert.True(Alerted(G(1)) && Alerted(G(2)) && Alerted(G(3)));
        Play.Do("wait 1.1");
        Assert.Equal(G(1).readyTime, G(1).reactionTimer, 3);
        // fieldOfVision is private and read by reflection, so renaming it makes GetField return
        // null and this line throw; both checks expect Guard1 at its ready reaction time and
        // vision 1.1 s after the alert.
        Assert.Equal(G(1).readyVision, (float)typeof(EnemyGuard).GetField("fieldOfVision", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(G(1)), 3);

        Play.Level(1);
        // Here the alert reaches Guards 2, 4 and 5 between 2 and 2.3 s after Guard1 dies, while
        // Guard3 stays at its post (10, 0, 12).
        G(1).Die();
        Play.Do("wait 2");
        Assert.False(Alerted(G(4)));
        Play.Do("wait 0.3");
        Assert.True(Alerted(G(2)) && Alerted(G(4)) && Alerted(G(5)));
        Assert.Equal(new Vector3(10, 0, 12), At("Guard3"));
    }

    [Fact]
    public void BodyBehindTheWallIsNotSeen()
    {
        Play.Level(1);
        // At (0, 0, 3) the body lies behind the same wall that hides a player at (0, 4) from
        // Guard1.
        G(4).transform.position = new Vector3(0, 0, 3);
        G(4).Die();
        Play.Do("wait 3");
        Assert.Equal(S.StandGuard, G(1).state);
        Assert.Contains(G(4).gameObject, Play.Find<LevelManager>("LevelManager").deadEnemiesUndiscovered);
    }

    [Fact]
    public void DashThroughTheBushBringsLivingGuardsNearbyAndTurnsAnElite()
    {
        Play.Level(1);
        G(4).Die();
        PlayerControls controls = Play.Find<PlayerControls>("Player");
        // The dash west runs through the bush, which plays its sound and shows the sound icon;
        // living guards in range head for x between -12.5 and -7.5.
        Play.Do("swipe 0 0 -5 0", "wait 0.3");
        Assert.Equal(1, controls.bushSound.plays);
        Assert.True(Play.Find<EnemyIndicator>("SoundIcon").enabled);
        foreach (int n in new[] { 1, 2, 5 })
        {
            Assert.Equal(S.AfterPlayer, G(n).state);
            Assert.InRange(G(n).GetComponent<NavMeshAgent>().destination.x, -12.5f, -7.5f);
        }
        Assert.Equal(S.StandGuard, G(3).state); // beyond 20
        Assert.Equal(S.StandGuard, G(4).state); // dead
        Play.Do("wait 1", "swipe -15 0 -10 0", "wait 0.3"); // back through
        // Each pass through the bush counts one play, whichever way it goes.
        Assert.Equal(2, controls.bushSound.plays);

        Play.Level(1);
        // Guard3 does not walk toward the sound: it turns south, forward.z below -0.4, and keeps
        // its post.
        Play.Do("tap -9 2", "wait 2", "swipe -9 2 -4 2", "wait 0.2");
        Assert.Equal(S.AfterPlayer, G(3).state);
        Assert.True(Alerted(G(3)));
        Assert.True(G(3).transform.forward.z < -0.4f);
        Assert.Equal(new Vector3(10, 0, 12), At("Guard3"));
    }
}
