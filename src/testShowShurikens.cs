/*
 * Shows the stored "shurikens" count every frame, or 0 when unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class testShowShurikens : MonoBehaviour {

    public Text text;
	void Start () {
	
	}
	
	void Update () {
        text.text = PlayerPrefs.GetInt("shurikens").ToString();
	}
}
