/*
 * Tests cover the effects and music mute buttons. Each click flips the button sprite and the saved
 * pref, and the BGM source follows. Restart copies the prefs into a fresh world to stand for the
 * next launch. A muted level must then play no sound while guards still react, and a patrolling
 * guard must alternate its two footsteps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests
{
    /// <summary>
    /// Returns the sprite name on the button: "mute" when off, "sound" or "music" when on.
    /// </summary>
    static string Sprite(string button) => Play.Find<Image>(button).sprite.name;

    static AudioSource Bgm() => Play.Find<AudioSource>("BGM");

    // The next app start: a fresh world with the saved prefs, as the start loads them.
    static void Restart()
    {
        // Prefs are copied before the reset and written back after it, so only saved values
        // survive into the new start.
        var saved = new Dictionary<string, object>(PlayerPrefs.values);
        Engine.Reset();
        foreach (var kv in saved) PlayerPrefs.values[kv.Key] = kv.Value;
        // The static mute flags are set back to unmuted, so anything muted after Start can only
        // come from the restored prefs.
        HandleMute.SetMuteStatus(false);
        HandleMute.SetBgmMuteStatus(false);
        Program.Start();
    }

    [Fact]
    public void EffectsAndMusicButtonsToggleAndAreReadBackOnTheNextStart()
    {
        Play.Start("tap 0 0", "click Level1", "wait 1.5", "click EffectsButton", "click MusicButton", "wait 0.1");
        // The tuple checks the sprite and the pref together: "mute" goes with 0.
        Assert.Equal(("mute", 0), (Sprite("EffectsButton"), PlayerPrefs.GetInt("muteStatus")));
        Assert.Equal(("mute", 0), (Sprite("MusicButton"), PlayerPrefs.GetInt("bgmMuteStatus")));
        Assert.False(Bgm().isPlaying);
        Assert.True(Bgm().mute);

        Play.Do("click EffectsButton", "click MusicButton", "wait 0.1");
        Assert.Equal(("sound", 1), (Sprite("EffectsButton"), PlayerPrefs.GetInt("muteStatus")));
        Assert.Equal(("music", 1), (Sprite("MusicButton"), PlayerPrefs.GetInt("bgmMuteStatus")));
        Assert.True(Bgm().isPlaying);
        Assert.False(Bgm().mute);

        // A third click mutes both again before the restart, so the restored prefs hold 0 for
        // each.
        Play.Do("click EffectsButton", "click MusicButton");
        Restart();
        Assert.False(Bgm().isPlaying);
        Play.Do("tap 0 0", "click Level1", "wait 1.5");
        Assert.Equal("mute", Sprite("EffectsButton"));
        Assert.Equal("mute", Sprite("MusicButton"));
        // Muted: a dash wakes the guards, they run and shoot, and nothing sounds.
        Play.Do("tap 0 0", "wait 3.2", "swipe 0 0 -6 0", "wait 1", "tap 0 -3", "wait 5");
        // The player's particles played once, Guard1 left its spot at 0,0,12 and the player died.
        Assert.Equal(1, Play.Find<ParticleSystem>("Player").plays);
        Assert.NotEqual(new Vector3(0, 0, 12), GameObject.Find("Guard1").transform.position);
        Assert.False(Play.Find<PlayerStatus>("Player").alive);
        PlayerControls player = Play.Find<PlayerControls>("Player");
        var guards = Engine.Objects().Select(g => g.GetComponent<EnemyGuard>()).Where(g => g != null).ToList();
        Assert.Contains(guards, g => g.muzzleFlash.plays > 0);
        // Each guard contributes its gunshot, alert and two step sources, and the player's dash,
        // bush and fall sounds are added; every one must have zero plays.
        var sounds = guards.SelectMany(g => new[] { g.gunshot, g.alertSound, g.GetComponent<FootStepPlayer>().step1, g.GetComponent<FootStepPlayer>().step2 })
            .Concat(new[] { player.dashSound, player.bushSound, Play.Find<PlayerStatus>("Player").fallSound });
        Assert.All(sounds, a => Assert.Equal(0, a.plays));
    }

    [Fact]
    public void MovingGuardPlaysItsTwoStepsInTurnAndAStillOneStops()
    {
        Play.Level(1);
        FootStepPlayer patrol = Play.Find<FootStepPlayer>("Guard2"), post = Play.Find<FootStepPlayer>("Guard1");
        string order = "";
        // There are 45 waits of 0.034 s, about 1.53 s. Each wait adds "1" and/or "2" for the step
        // sources that played during it, so "2121" means four alternating steps starting with
        // step2.
        for (int i = 0; i < 45; i++)
        {
            int one = patrol.step1.plays, two = patrol.step2.plays;
            Play.Do("wait 0.034");
            order += (patrol.step1.plays - one > 0 ? "1" : "") + (patrol.step2.plays - two > 0 ? "2" : "");
        }
        Assert.Equal("2121", order);
        // Guard1 stands still, so its FootStepPlayer is disabled and has played nothing.
        Assert.False(post.enabled);
        Assert.Equal(0, post.step1.plays + post.step2.plays);
    }
}
