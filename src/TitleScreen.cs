/*
 * On the first tap it shows the loading object and loads "LevelSelect" asynchronously, and the
 * loading flag blocks repeat loads. The coroutine only waits for completion, and pressing Escape
 * quits the application.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class TitleScreen : MonoBehaviour {

    bool loading;
    public GameObject objLoading;
	void Start () {
        loading = false;
    }
	
	void Update () {
	    if (Input.GetMouseButtonDown(0) && !loading) {
            loading = true;
            objLoading.SetActive(true);
            StartCoroutine(LoadNewScene("LevelSelect"));
        }
        if (Input.GetKeyDown("escape")) {
            Application.Quit();
        }
	}

   
    IEnumerator LoadNewScene(string name) {
        AsyncOperation async = SceneManager.LoadSceneAsync(name);
        while (!async.isDone) {
            yield return null;
        }
    }
}
