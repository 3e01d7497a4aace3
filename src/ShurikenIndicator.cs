using UnityEngine;

public class ShurikenIndicator : MonoBehaviour 
{
	SpriteRenderer spriteRenderer;
	
	bool appearing;			// The indicator is appearing
    bool disappearing;      // The indicator is disappearing

	public float appearTime;        // The amount of time it takes for the indicator to fully appear
    public float disappearTime;     // The amount of time it takes for the indicator to fully disappear

    float timer;

    Color shurikenColor;

	// Use this for initialization
	void Start () 
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
        // The starting color is cached as the full-visibility target that Appear restores.
        shurikenColor = spriteRenderer.color;

		appearing = false;
		disappearing = false;

        timer = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Faces the camera every frame.
		transform.rotation = Camera.main.transform.rotation;

        timer += Time.deltaTime;

		if(appearing)
		{
			// Fade in until fully visible
			if(spriteRenderer.color.a < 0.999f)
			{
				// Alpha rises by deltaTime/appearTime per frame, e.g. a 0.02 s frame with
				// appearTime 0.5 adds 0.04.
				spriteRenderer.color = new Color(shurikenColor.r, shurikenColor.g, shurikenColor.b, 
                                                 spriteRenderer.color.a + Time.deltaTime/appearTime);
			}

            // Appearing ends on time alone, whatever the alpha has reached.
            if(timer > appearTime)
            {
                appearing = false;
            }
		}

        else if(disappearing)
        {
            // Disabling the component stops Update until Appear enables it again.
            if(timer > disappearTime)
            {
                this.enabled = false;
                disappearing = false;
                spriteRenderer.color = Color.clear;
            }

            // Fade away
            else
            {
                // Fades from the current alpha, so starting at 1 it reaches about 0 after
                // disappearTime.
                spriteRenderer.color = new Color(shurikenColor.r, shurikenColor.g, shurikenColor.b,
                                                 spriteRenderer.color.a - Time.deltaTime / disappearTime);
            }
        }
	}

	public void Appear()
    {
        // Cancels any fade-out in progress so the two states never run together.
        disappearing = false;

		appearing = true;
		spriteRenderer.color = shurikenColor;

		// Needed because a finished fade-out disables the component.
		this.enabled = true;

		timer = 0;

		transform.rotation = Camera.main.transform.rotation;
    }

	public void Disappear()
	{
        appearing = false;

		// Does not enable the component. If it is already disabled, nothing fades.
		disappearing = true;

        timer = 0;
	}
}
