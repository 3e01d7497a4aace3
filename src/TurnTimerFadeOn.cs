/*
 * TurnTimerOn drops the text's alpha to zero and enables the FadeText that Start disabled, while
 * Reset restores colorSaved. Start must have run first because it caches both components.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnTimerFadeOn : MonoBehaviour{

    FadeText timerFade;
    Text text;
    public Color colorSaved;
    Color colorToUse;
    void Start() {
        timerFade = gameObject.GetComponent<FadeText>();
        timerFade.enabled = false;
        colorToUse = colorSaved;
        text = GetComponent<Text>();
    }

    public void TurnTimerOn() {
        colorToUse.a = 0f;
        text.color = colorToUse;
        timerFade.enabled = true;
    }

    public void Reset() {
        colorToUse = colorSaved;
        text.color = colorSaved;
    }
}
