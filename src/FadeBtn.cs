using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Waits `wait` seconds, then raises the button image's alpha by fadeStrength per second for
/// fadeTime seconds.
/// </summary>
public class FadeBtn : MonoBehaviour
{
    // actual color
    Color btnColor;

    // the color to lerp to
    public Color btnSaved;

    // special time to let this take days and days for a 1 minute animation (jk it goes to hell the next frame because deltaTime)
    public float fadeTime;

    // fadetimer
    public float fadeTimer;

    // saved opacity strength
    public float fadeStrengthSaved;

    // how fast the fade should work
    private float fadeStrength;

    // the btn to fade
    public Button btnToFade;

    // waiting until original fulfillment
    public float wait;

    // the actual waiter
    public float waiter;

    /// <summary>
    /// The image color is copied once here; a later change made directly on the image is
    /// overwritten on the next fade frame.
    /// </summary>
    void Start()
    {
        // get the color from the imgToFade
        btnColor = btnToFade.GetComponent<Image>().color;

        // fadetimer
        fadeTimer = 0;

        // waiting until original fulfillment
        waiter = 0;

        // fade strength saved
        fadeStrength = fadeStrengthSaved;
    }

    void Update()
    {
        // if the waiter is up, start the timer
        if (waiter >= wait)
        {
            // if the timer is not done yet, keep adding opacity to this fellow
            if (fadeTimer <= fadeTime)
            {
                // add to the opacity color
                btnColor.a += fadeStrength * Time.deltaTime;

                //update the btn color
                btnToFade.GetComponent<Image>().color = btnColor;

                // increase the fade timer
                fadeTimer += Time.deltaTime;
            }

        }
        else
        {
            // waited for 1 s
            waiter += Time.deltaTime;
        }
    }

    public void Reset()
    {
        fadeTimer = 0;
        // The image starts again from btnSaved, not from the color read in Start.
        btnToFade.GetComponent<Image>().color = btnSaved;
        btnColor = btnSaved;
        waiter = 0;
        fadeStrength = fadeStrengthSaved;
    }
}
