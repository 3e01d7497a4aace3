/*
 * Shows a level-end text that grows and fades for blowTime seconds, then hides itself. Start hides
 * the object and preloads "LEVEL COMPLETE!" when the scene has no saved "<buildIndex>_time" key.
 * Once the object is activated, Update fills empty text with LevelManager.timeToShow, or
 * overwrites it after boolChecker once a time is saved. Reset restores the colour, scale and timer
 * so the effect can run again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BlowUpText : MonoBehaviour {

	public Text text;
	public float blowTimer;
	public float blowTime;
	public float sizeStrength;
	public float fadeStrength;

	private GameObject textObj;
	public GameObject managerObj;
	private LevelManager manager;

	private Color colorToFade;
	public Color colorSaved;

	public bool isLevelComplete;

	void Start(){
		// Working copy of the colour whose alpha is lowered each frame.
		colorToFade = text.color;
		blowTimer = 0f;
		text.text = string.Empty;
		manager = managerObj.GetComponent<LevelManager>();
		textObj = gameObject;
		textObj.SetActive(false);
		isLevelComplete = false;
		//If it is a new level, show LEVEL COMPLETE!
		if (!PlayerPrefs.HasKey(SceneManager.GetActiveScene().buildIndex + "_time")){
			text.text = "LEVEL COMPLETE!";
			Debug.Log("It should say Level Complete");
		}
	}
	
	void Update () {
		if (textObj.activeSelf){
			//After the level time manager stops, show the time
			if (text.text == string.Empty || (isLevelComplete && PlayerPrefs.HasKey(SceneManager.GetActiveScene().buildIndex + "_time"))){
				text.text = manager.timeToShow.ToString("0.00");
			}
			//Code to have the text blow up as it fades away
			if (blowTimer <= blowTime){
				// For example, with sizeStrength 2 at 60 fps, the scale grows by about 0.033 per
				// frame.
				textObj.transform.localScale += Vector3.one*sizeStrength*Time.deltaTime;
				colorToFade.a -= fadeStrength*Time.deltaTime;
				text.color = colorToFade;
				blowTimer += Time.deltaTime;
			}
			else
				textObj.SetActive(false);
		}
	}

	public void Reset(){
		text.text = string.Empty;
		colorToFade = colorSaved;
		text.color = colorSaved;
		transform.localScale = new Vector3(1,1,1);
		blowTimer = 0f;
	}

	public void boolChecker(){
		isLevelComplete = true;
	}



	
}
