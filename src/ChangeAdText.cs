/*
 * Shows either the ad-removal offer or an ads-disabled notice, based on the "blockAds" PlayerPrefs
 * key. The key is rechecked each frame so a purchase made on this screen updates the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeAdText : MonoBehaviour {

	public Text adText;
	private bool adsOn;

	void Start () {
		adsOn = true;
		if (!PlayerPrefs.HasKey("blockAds")){
			adText.text = "Tired of ads? Disable ads forever with any one purchase!";
		}
		else {
			adsOn = false;
			adText.text = "All ads disabled!";
		}
	}
	
	void Update () {
		if (!adsOn || PlayerPrefs.HasKey("blockAds")){
			adText.text = "All ads disabled!";
		}
	}
}
