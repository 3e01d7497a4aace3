/*
 * DetermineText sets the pause text to "LEVEL COMPLETE!" when the active scene's build index has
 * no saved time, and clears it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CheckIfLevelComplete : MonoBehaviour {

	public Text levelComplete;
	public GameObject bTextObj;
	private BlowUpText bTextScript;

	void Start () {
		bTextScript = bTextObj.GetComponent<BlowUpText>();
	}

	void Update () {
	
	}

	public void DetermineText(){
		// Refetches the reference in case this is called before Start has run.
		if (bTextScript == null){
			bTextScript = bTextObj.GetComponent<BlowUpText>();
		}
		//check if level complete for pausing
		if (!PlayerPrefs.HasKey((SceneManager.GetActiveScene().buildIndex + "_time"))){
			levelComplete.text = "LEVEL COMPLETE!";
			
		}
		else {
			levelComplete.text = string.Empty;
		}
	}
}
