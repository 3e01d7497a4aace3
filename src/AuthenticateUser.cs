/*
 * Sets up Google Play Games as the Social platform when the object wakes, then signs the local
 * user in on Start and logs the result. ShowLeaderboard opens the leaderboard UI through the same
 * Social API.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AuthenticateUser : MonoBehaviour {

	private PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

	private void Awake() {
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	private void Start() {
		// Awake sets this flag to true, so sign-in is attempted unless the flag is cleared before
		// Start.
		if (PlayGamesPlatform.DebugLogEnabled){
			Social.localUser.Authenticate((bool success) => {
				if (success){
					Debug.Log("Authentication succesful");
					string userInfo = "Username: "+Social.localUser.userName +
						"\nUser ID: "+Social.localUser.id +
						"\nIsUnderage: " + Social.localUser.underage;
					Debug.Log(userInfo);
				}
				else {
					Debug.Log("Authentication failed");
				}
				return;
			});
		}
	}

	public void ShowLeaderboard(){
		Social.ShowLeaderboardUI();
	}
}
