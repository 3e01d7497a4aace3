/*
 * Keeps the sound button's sprite in step with HandleMute's mute flag. On first run, Start seeds
 * the "muteStatus" PlayerPrefs key with 1. It reads 1 as unmuted and any other value as muted,
 * then pushes that into HandleMute. SetMute plays a click and toggles the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckMute : MonoBehaviour {
	//attached to shuriken and eye
	private bool muteStatus;
	public Sprite muteImg;
	public Sprite muteOffImg;
	public AudioSource click;

	void Start(){
		if (!PlayerPrefs.HasKey("muteStatus")){
			muteStatus = HandleMute.GetMuteStatus();
			PlayerPrefs.SetInt("muteStatus",1);
			Debug.Log("Mutestatus = "+ muteStatus.ToString());
		}

		if (PlayerPrefs.GetInt("muteStatus") == 1)
			muteStatus = false;
		else
			muteStatus = true;
		
		if (muteStatus){
			this.gameObject.GetComponent<Button>().image.sprite = muteImg;
		}
		else {
			this.gameObject.GetComponent<Button>().image.sprite = muteOffImg;
		}
		HandleMute.SetMuteStatus(muteStatus);
	}

	void Update(){
		if (muteStatus){
			this.gameObject.GetComponent<Button>().image.sprite = muteImg;
		}
		else {
			this.gameObject.GetComponent<Button>().image.sprite = muteOffImg;
		}	
	}

	public void SetMute(){
		click.Play();
		HandleMute.ToggleMute();
		muteStatus = HandleMute.GetMuteStatus();
	}

}
