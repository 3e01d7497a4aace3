/*
 * Holds global mute flags for sound effects and background music in static fields, so every caller
 * shares one state. The toggles also persist the choice to PlayerPrefs, which MuteBGM reads at
 * start, and PlaySound checks only the effects flag before playing a source.
 */
using UnityEngine;

public static class HandleMute
{
    private static bool isMuted = false;
    private static bool isBGMMuted = false;

    // Set mute status
    public static void SetMuteStatus(bool status)
    {
        isMuted = status;
    }

    // Set BGM mute status
    public static void SetBgmMuteStatus(bool status)
    {
        isBGMMuted = status;
    }

    // Get mute status
    public static bool GetMuteStatus()
    {
        return isMuted;
    }

    // Get BGM mute status
    public static bool GetBGMMuteStatus()
    {
        return isBGMMuted;
    }

    // Toggle mute 
    public static void ToggleMute()
    {
        if (isMuted)
        {
            isMuted = false;
            Debug.Log("Mute off");
            // The stored value is inverted relative to the flag: 1 means sound on and 0 means
            // muted.
            PlayerPrefs.SetInt("muteStatus", 1);
        }
        else
        {
            isMuted = true;
            Debug.Log("Mute on");
            PlayerPrefs.SetInt("muteStatus", 0);
        }
    }

    // Toggle BGM mute
    public static void ToggleMuteBGM()
    {
        if (isBGMMuted)
        {
            isBGMMuted = false;
            Debug.Log("BGM Mute off");
            PlayerPrefs.SetInt("bgmMuteStatus", 1);
           
        }
        else
        {
            isBGMMuted = true;
            Debug.Log("BGM Mute on");
            PlayerPrefs.SetInt("bgmMuteStatus", 0);
       
        }
    }

    /// <summary>
    /// Only the effects flag gates playback here; the BGM flag is applied separately by MuteBGM.
    /// </summary>
    public static void PlaySound(AudioSource sound)
    {
        if(!isMuted)
            sound.Play();
    }
    public static void PlaySound(AudioSource sound, float delay)
    {
        if (!isMuted)
            sound.PlayDelayed(delay);
    }
}
