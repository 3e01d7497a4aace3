/*
 * Starts or stops the background music on this object from the saved bgmMuteStatus preference,
 * then each frame copies HandleMute's BGM flag onto the source's mute property so toggles take
 * effect without reloading the scene.
 */
using UnityEngine;

public class MuteBGM : MonoBehaviour
{

    public AudioSource audioSource;

    private bool muteStatus;
        
    // Start is called before the first frame update
    void Start()
    {
        audioSource = transform.GetComponent<AudioSource>();

        // On first run the key is created as 1, meaning music on, so the check below then finds it
        // set.
        if (!PlayerPrefs.HasKey("bgmMuteStatus"))
        {
            muteStatus = false;
            PlayerPrefs.SetInt("bgmMuteStatus", 1);
            HandleMute.SetBgmMuteStatus(muteStatus);
            audioSource.Play();
        }

        if (PlayerPrefs.GetInt("bgmMuteStatus") == 0)
        {
            muteStatus = true;
            HandleMute.SetBgmMuteStatus(muteStatus);
            audioSource.Stop();
        }
        else
        {
            muteStatus = false;
            HandleMute.SetBgmMuteStatus(muteStatus);
            audioSource.Play();
        }

        Debug.Log("bgmMuteStatus = " + PlayerPrefs.GetInt("bgmMuteStatus"));
        Debug.Log("mutestatus = " + muteStatus);
    }

    // Update is called once per frame
    void Update()
    {
        muteStatus = HandleMute.GetBGMMuteStatus();
        if(muteStatus)
            audioSource.mute = true;
        else
            audioSource.mute = false;
    }
}
