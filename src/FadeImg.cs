using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image version of the delayed fade-in; dontwait skips the initial delay.
/// </summary>
public class FadeImg : MonoBehaviour
{
    // actual color
    Color imgColor;

    // the color to lerp to
    public Color imgSaved;

    // special time to let this take days and days for a 1 minute animation (jk it goes to hell the next frame because deltaTime)
    public float fadeTime;

    // fadetimer
    public float fadeTimer;

    // saved opacity strength
    public float fadeStrengthSaved;

    // how fast the fade should work
    private float fadeStrength;

    // the image to fade
    public RawImage imgToFade;

    // waiting until fulfillment
    public float wait;

    // should it wait? dontwait means it should not, true meaning that it should not wait
    public bool dontwait;

    // the actual waiter
    public float waiter;

    void Awake()
    {
        // get the color from the imgToFade
        imgColor = imgToFade.color;

        // fadetimer
        fadeTimer = 0;

        // waiting until original fulfillment
        waiter = 0;

        // fade strength
        if (fadeStrength < 0.01f)
        {
            // fadeStrength is private and starts at 0, so on the first Awake it takes the
            // inspector value. A value already set by MakeTransparent before a later Awake is
            // kept.
            fadeStrength = fadeStrengthSaved;
        }
    }

    void Update()
    {
        // if the waiter is up or waiting is not required, start the timer
        if (waiter >= wait || dontwait)
        {
            // if the timer is not done yet, keep adding opacity to this fellow
            if (fadeTimer <= fadeTime)
            {
                // add to the opacity color
                imgColor.a += fadeStrength * Time.deltaTime;

                //update the text color
                imgToFade.color = imgColor;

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

    // returns the image to the unloaded color with the savedpoints set ( easier than two variables)
    public void Reset()
    {
        // fade asap
        fadeTimer = 0;

        // reset the color settings
        imgColor = imgSaved;

        // reset the textcolor
        imgToFade.color = imgSaved;

        // reset the waiter
        waiter = 0;

        // reset the fade strength
        fadeStrength = fadeStrengthSaved;

        // waiting would be in necesarry anymore if the waiter is not going to be reached, so just fade
        dontwait = false;
    }

    // make it transparent
    public void MakeTransparent()
    {
        // The fade runs at one fifth of the saved rate. For example, 1 per second becomes 0.2, so
        // the image ends about five times fainter over the same fadeTime.
        fadeStrength = fadeStrengthSaved / 5;
    }
}
