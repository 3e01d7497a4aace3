using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text fade-in, optionally followed by a wait, a fade-out and self-deactivation for objects tagged
/// "Text".
/// </summary>
public class FadeText : MonoBehaviour
{
    // actual color
    Color textColor;

    // the color to lerp to
    public Color textSaved;

    // special time to let this take days and days for a 1 minute animation (jk it goes to hell the next frame because deltaTime)
    public float fadeTime;

    // fadetimer
    public float fadeTimer;

    // saved opacity strength
    public float fadeStrengthSaved;

    // how fast the fade should work
    private float fadeStrength;

    // the text to fade
    public Text textToFade;

    // waiting until fulfillment
    public float wait;

    // the actual waiter
    public float waiter;

    // should it wait? dontwait means it should not, true meaning that it should not wait
    public bool dontwait;

    // used for tutorial text boxes
    public bool timerBool;

    // the time needed to fade out
    public float outFadeTime;

    // the timer for the fade
    public float outFadeTimer;

    // the waiting time for the fadeout
    public float outWait;

    // counter for the above
    public float outWaiter;

    void Awake()
    {
        // get the color from the textToFade
        textColor = textToFade.color;

        // fadetimer
        fadeTimer = 0;

        // waiting until original fulfillment
        waiter = 0;

        // fade strength
        if (fadeStrength < 0.01f)
        {
            // Same rule as FadeImg: the inspector strength is used unless MakeTransparent has
            // already set one.
            fadeStrength = fadeStrengthSaved;
        }
    }

    void Update()
    {
        // if the waiter is up or not required to wait, start the timer
        if (waiter >= wait || dontwait)
        {
            // if the timer is not done yet, keep adding opacity to this fellow
            if (fadeTimer <= fadeTime)
            {
                // add to the opacity color
                textColor.a += fadeStrength * Time.deltaTime;

                //update the text color
                textToFade.color = textColor;

                // increase the fade timer
                fadeTimer += Time.deltaTime;
            }
            else
            {
                // the fade in is done, so the fade out can start
                timerBool = true;
            }

        }
        else
        {
            // waited for 1 s
            waiter += Time.deltaTime;
        }

        // fade out after its set amount
        if (timerBool && gameObject.CompareTag("Text"))
        {
            // if the waiter is up, do the thing
            if (outWaiter >= outWait)
            {
                // timer of the fade is not up, continue
                if (outFadeTimer <= outFadeTime)
                {
                    // count down the color
                    textColor.a -= fadeStrength * Time.deltaTime;

                    //update the text color
                    textToFade.color = textColor;

                    // increase the fade timer
                    outFadeTimer += Time.deltaTime;
                }
                else
                {
                    // end
                    timerBool = false;
                    // Everything is reset before SetActive(false) so that reactivating the object
                    // replays the full fade-in and fade-out.
                    outWaiter = 0;
                    outFadeTimer = 0;
                    // reset the textcolor
                    textToFade.color = textSaved;

                    // reset the color settings
                    textColor = textSaved;

                    // reset the waiter
                    waiter = 0;

                    // fade asap
                    fadeTimer = 0;

                    // deactivate the text
                    gameObject.SetActive(false);
                }
            }
            else
            {
                // wait for the next seen set amount of time
                outWaiter += Time.deltaTime;
            }

        }


    }

    // returns the text to the unloaded color with the savedpoints set ( easier than two variables)
    public void Reset()
    {
        // fade asap
        fadeTimer = 0;

        // reset the textcolor
        textToFade.color = textSaved;

        // reset the color settings
        textColor = textSaved;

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
        // The rate drops to one fifth. For example, 1 per second becomes 0.2.
        fadeStrength = fadeStrengthSaved / 5;
    }
}
