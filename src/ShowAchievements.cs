/*
 * Plays the click sound, then opens the platform's achievements screen.
 */
using UnityEngine;

public class ShowAchievements : MonoBehaviour 
{

    public AudioSource clickSound;

	public void showAchievements()
    {
        HandleMute.PlaySound(clickSound);
        Social.ShowAchievementsUI();
    }
}
