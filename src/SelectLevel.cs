/*
 * Drives the level-select screen: unlocks level and leaderboard buttons from saved times, shows
 * the shuriken count and ad status once shurikens are opened, and starts asynchronous scene loads
 * when a level is picked. PlayerPrefs holds the shared state: "N_time" unlocks level N,
 * "OpenShurikens" reveals the shuriken and ad UI, and "blockAds" means ads are off. A loading flag
 * guards both LevelSelection overloads so only one load starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectLevel : MonoBehaviour 
{
    // All level buttons in the scene
    public Button[] levels;
    /// <summary>
    /// Indexed in step with levels, so it must be at least as long, since Start reads both arrays
    /// with the same index.
    /// </summary>
    public Button[] leaderboards;

    private bool loading;          // Is the screen currently loading
    public GameObject objLoading;        // The object responsible for loading

    public Text playerShurikens;
    public Image shurikenImg;

    public GameObject btn;          // Ad Block button appears only once shurikens have been unlocked

    public Text adStatus;          // says whether ads are on or of according to value of "blockAds"

    public Text adText;            // says whether ads are on or off and encourages the player to turn them off if they are on

    bool adsOn;                     // are ads currently on

    public AudioSource click;

    // Use this for initialization
    void Start () 
    {

        // Index 0 is skipped, so the first level and leaderboard buttons keep their scene state;
        // every other pair is locked first and then unlocked below.
        for (int i = 1; i < levels.Length; i++)
        {
            EnableLevelButton(levels[i], false);
            EnableLeaderboardButton(leaderboards[i], false);
        }

        for (int i = 1; i < levels.Length; i++)
        {
            // Level i unlocks when the key "i_time" exists; for example "3_time" unlocks levels[3]
            // and leaderboards[3].
            if (PlayerPrefs.HasKey(i.ToString() + "_time"))
            {
                EnableLevelButton(levels[i], true);
                EnableLeaderboardButton(leaderboards[i], true);
            }
        }

        objLoading.SetActive(false);

        playerShurikens.text = PlayerPrefs.GetInt("shurikens").ToString();

        // Becomes false only when shurikens are opened and "blockAds" already exists.
        adsOn = true;

        if(PlayerPrefs.HasKey("OpenShurikens"))
        {
            playerShurikens.enabled = true;
            shurikenImg.enabled = true;

            btn.SetActive(true);

            adStatus.enabled = true;

            if(!PlayerPrefs.HasKey("blockAds"))
            {
                adStatus.text = "Advertisements: ON";
                adText.text = "Tired of ads? Disable ads forever with any one purchase!";
            }

            else
            {
                adsOn = false;
                adStatus.text = "Advertisements: OFF";
                adText.text = "All ads disabled!";
            }
        }
    }

    void Update()
    {
        // Checked every frame so the text switches to OFF as soon as "blockAds" appears during
        // this scene, for example when CheckAdBlock creates it after a purchase; nothing here
        // switches it back to ON.
        if (adsOn == false || PlayerPrefs.HasKey("blockAds"))
        {
            adStatus.text = "Advertisements: OFF";
            adText.text = "All ads disabled!";
        }

        if (Input.GetKeyDown("escape"))
        {
            Application.Quit();
        }
    }

	/// <summary>
	/// loading is never reset, so after one selection any further call from either overload is
	/// ignored.
	/// </summary>
	public void LevelSelection(int index)
    {

        if (!loading)
        {
            loading = true;

            objLoading.SetActive(true);

            if (!HandleMute.GetMuteStatus())
            {
                click.Play();
            }

            StartCoroutine(LoadNewScene(index));
        }
       
    }

    public void LevelSelection(string name)
    {

        if (!loading)
        {
            loading = true;

            objLoading.SetActive(true);

            if (!HandleMute.GetMuteStatus())
            {
                click.Play();
            }

            StartCoroutine(LoadNewScene(name));
        }
    }

    public void ClearPrefs()
    {
        // Removes every saved key, including shurikens, level times and "blockAds".
        PlayerPrefs.DeleteAll();
    }

    public void UnlockAll()
    {
        // Writes "0_time" through "(n-1)_time" here and "n_time" below, so with 5 buttons keys 0
        // to 5 are set. Only level buttons change now; leaderboard buttons stay hidden until Start
        // runs again.
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].interactable = true;
            PlayerPrefs.SetFloat(i + "_time", 100.0f);
        }

        PlayerPrefs.SetFloat(levels.Length.ToString() + "_time", 100.0f);

        PlayerPrefs.SetInt("OpenShurikens", 1);
    }

    IEnumerator LoadNewScene(int index)
    {

        AsyncOperation async = SceneManager.LoadSceneAsync(index);

        while (!async.isDone)
        {
            yield return null;
        }
    }

    IEnumerator LoadNewScene(string name)
    {

        AsyncOperation async = SceneManager.LoadSceneAsync(name);

        while (!async.isDone)
        {
            yield return null;
        }
    }

    // Change if the level button is enabled or not
    void EnableLevelButton(Button levelButton, bool enable)
    {
        levelButton.interactable =  enable;
    }

    void EnableLeaderboardButton(Button lbButton, bool enable)
    {
        // Hiding the image and the first child Text as well as disabling interaction makes a
        // locked leaderboard button invisible rather than just greyed out.
        if(enable)
        {
            lbButton.image.enabled = true;
            lbButton.GetComponentInChildren<Text>().enabled = true;
        }

        else
        {
            lbButton.image.enabled = false;
            lbButton.GetComponentInChildren<Text>().enabled = false;
        }

        lbButton.interactable = enable;
    }
}
