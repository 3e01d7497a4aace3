/*
 * Keeps a static play-time counter that survives scene loads and arms after 150 seconds. ShowAd
 * plays a Unity ad only when the counter is armed, a "3_time" record exists, "blockAds" is not set
 * and an ad is ready, then starts counting again.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


public class StaticTimeForAds : MonoBehaviour{

    public static float timeSaved;
    public static bool timeLimit;

    void Start() {
        DontDestroyOnLoad(this.transform.gameObject);
        timeSaved = 0;
        timeLimit = false;
    }
    void Update () {
        if (!timeLimit) {
            timeSaved += Time.deltaTime;
            if (timeSaved >= 150) {
                timeLimit = true;
            }
        }
	}

   public static void ShowAd() {
        if (timeLimit && PlayerPrefs.HasKey("3_time") && !PlayerPrefs.HasKey("blockAds") && Advertisement.IsReady()) {
            Advertisement.Show();
            timeSaved = 0;
            timeLimit = false;
        }
    }
}
