/*
 * Opens leaderboard screens: all of them through Social, or one chosen by id through the Google
 * Play Games platform after a click sound unless muted.
 */
using UnityEngine;


using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class ShowLeaderboards : MonoBehaviour 
{

    public AudioSource click;

	public void ShowAllLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowSpecificLeaderBoard(string lbid)
    {

        if (!HandleMute.GetMuteStatus())
        {
            click.Play();
        }

        PlayGamesPlatform.Instance.ShowLeaderboardUI(lbid);
    }
}
