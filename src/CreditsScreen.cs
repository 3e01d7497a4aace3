/*
 * Returns to the LevelSelect scene on Escape or through LoadScene, showing a loading object while
 * the scene loads asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class CreditsScreen : MonoBehaviour {

	bool loading; //to prevent reloading the load
	public GameObject objLoading;

	void Start () {
		loading = false;
	}
	
	void Update () {
		if (Input.GetKeyUp("escape")){
			LoadScene("LevelSelect");
		}
	}

	public void LoadScene(string name){
		// The flag ensures that repeated presses start only one load.
		if (!loading){
			loading = true;
			objLoading.SetActive(true);
			StartCoroutine(LoadNewScene("LevelSelect"));
		}
	}

	IEnumerator LoadNewScene(string name){
		AsyncOperation async = SceneManager.LoadSceneAsync(name);
		while(!async.isDone){
			yield return null;
		}
	}
}
