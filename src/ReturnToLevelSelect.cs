/*
 * Leaves a level, either back to the LevelSelect scene (escape key or button) or on to the next
 * build index, showing a loading object while the scene loads asynchronously. A shared
 * currentlyLoading flag stops repeated presses from starting a second load. Escape skips
 * StaticTimeForAds.ShowAd only when the level has run 300 seconds or less and is not complete;
 * every other exit path calls it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ReturnToLevelSelect : MonoBehaviour 
{
    /// <summary>
    /// Set when a load starts and never reset here, so only the first request in this scene takes
    /// effect.
    /// </summary>
    bool currentlyLoading;

    public GameObject loading;

    /// <summary>
    /// Seconds since Start, accumulated every frame and compared against 300 when escape is
    /// released.
    /// </summary>
    public float timer;

    GameObject manager;

    LevelManager mngrScript;

	// Use this for initialization
	void Start () 
    {
        loading.SetActive(false);
        timer = 0;

        manager = GameObject.Find("LevelManager");
        mngrScript = manager.GetComponent<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () 
    {
		if(Input.GetKeyUp("escape"))
        {

            // Example: escape at 120 s in an unfinished level loads without an ad; at 301 s, or
            // once the level is complete, the else branch also shows an ad.
            if (timer <= 300 && !mngrScript.isLevelComplete)
            {
                if (!currentlyLoading)
                {
                    currentlyLoading = true;
                    loading.SetActive(true);
                    StartCoroutine(LoadNewScene("LevelSelect"));
                }
            }

            else
            {
                if (!currentlyLoading)
                {
                    currentlyLoading = true;
                    loading.SetActive(true);
                    StartCoroutine(LoadNewScene("LevelSelect"));
                    StaticTimeForAds.ShowAd();
                }
            }
        }

        timer += Time.deltaTime;
	}

    public void BackToLevelSelect()
    {
        Debug.Log("It works");
        if(!currentlyLoading)
        {
            currentlyLoading = true;
            loading.SetActive(true);
            StartCoroutine(LoadNewScene("LevelSelect"));
            StaticTimeForAds.ShowAd();
        }
    }
    public void NextLevel()
    {
        Debug.Log("It works 2");
        // The next level is loaded by build index, so the scene at index levelNumber + 1 must be
        // the following level.
        int index = mngrScript.levelNumber + 1;

        Debug.Log("timesaved = " + StaticTimeForAds.timeSaved + " bool = " + StaticTimeForAds.timeLimit);

        if(!currentlyLoading)
        {
            currentlyLoading = true;
            loading.SetActive(true);
            StartCoroutine(LoadNewScene(index));
            StaticTimeForAds.ShowAd();
        }
    }

    IEnumerator LoadNewScene(int index)
    {

        AsyncOperation async = SceneManager.LoadSceneAsync(index);

        // Polls once per frame until the load finishes; nothing runs after the loop.
        while(!async.isDone)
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
}
