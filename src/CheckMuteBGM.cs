/*
 * Shows HandleMute's background-music mute flag on the button sprite. When SetMute toggles it, the
 * music AudioSource held by the MuteBGM component under the "AdCounter" object is started or
 * stopped.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckMuteBGM : MonoBehaviour {
	//attached to speaker
	private bool muteStatus;
	public Sprite muteImg;
	public Sprite muteOffImg;
	private MuteBGM muteBgm;
	public AudioSource click;

	void Start(){
		muteBgm = GameObject.Find("AdCounter").GetComponentInChildren<MuteBGM>();
		muteStatus = HandleMute.GetBGMMuteStatus();
		if (muteStatus){
			this.gameObject.GetComponent<Button>().image.sprite = muteImg;
		}
		else {
			this.gameObject.GetComponent<Button>().image.sprite = muteOffImg;
		}
		Debug.Log("bgm mute: " + muteStatus.ToString());
	}

	/// <summary>
	/// Reapplies the sprite each frame.
	/// </summary>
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
		HandleMute.ToggleMuteBGM();
		muteStatus = HandleMute.GetBGMMuteStatus();
		if (muteStatus == false)
			muteBgm.audioSource.Play();
		else
			muteBgm.audioSource.Stop();
	}

}
