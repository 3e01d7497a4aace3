using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a Text's alpha in and out continuously once startDelay seconds have passed.
/// </summary>
public class PulseText : MonoBehaviour {

    Text text;

    public float pulseSpeed;
    public float startDelay;

    float timer;
	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
        timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        if (timer > startDelay)
        {
            Color c = text.color;
            // -cos / 2 + 0.5 runs from 0 to 1, so the text fades in from transparent and peaks
            // every 2π / pulseSpeed seconds, e.g. a 2-second cycle at pulseSpeed π.
            c.a = -Mathf.Cos((timer - startDelay) * pulseSpeed) / 2 + .5f;
            text.color = c;
        }
	}
}
