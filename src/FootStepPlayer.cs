/*
 * Alternates two footstep sounds on a repeating timer while enabled, playing them through
 * HandleMute.PlaySound so the global mute applies; Play and Stop start and halt it by toggling
 * enabled.
 */
using UnityEngine;

public class FootStepPlayer : MonoBehaviour
{

    public AudioSource step1;
    public AudioSource step2;
    public float startDelay;
    public float cycleSpeed;

    private bool stepCounter;
    private float timer;


    // Start is called before the first frame update
    void Start()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // stepCounter starts false, so step2 sounds first; for example startDelay 0.1 and
        // cycleSpeed 0.3 give step2 once the timer passes 0.4, a wrap at 0.6, then step1 once it
        // passes 0.1 again.
        if (timer > startDelay && timer < (startDelay + cycleSpeed) && stepCounter)
        {
            HandleMute.PlaySound(step1);
            stepCounter = false;
        }
        else if (timer > (startDelay + cycleSpeed) && !stepCounter)
        {
            HandleMute.PlaySound(step2);
            stepCounter = true;
        }
        if (timer > 2 * cycleSpeed)
        {
            timer -= 2 * cycleSpeed;
        }
    }

    public void Play()
    {
        if (!enabled)
        {
            timer = 0;
            enabled = true;
        }
    }

    public void Stop()
    {
        if (enabled)
        {
            enabled = false;
        }
    }
}
