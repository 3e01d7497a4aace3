using UnityEngine;

public class SoundWave : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    bool appearing;

    public float appearTime;        // How long it resizes for
    public float disappearTime;     // How long it disappears for

    public float colorAppearTime;  // How long it fade ins the opacity of the sprite

    float timer;                    // Keeps track of time

    public float moveSpeed;         // The speed at whihc the object moves

	// Use this for initialization
	void Start () 
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        appearing = false;
        timer = 0;

        // Stays inactive until Play is called.
        this.enabled = false;

	}
	
	// Update is called once per frame
	void Update () 
    {
        timer += Time.deltaTime;

        if(appearing)
        {
            if(spriteRenderer.color.a < 0.49f)
            {
                // e.g. colorAppearTime 0.25 raises alpha by 4 per second until the 0.5 cap.
                spriteRenderer.color = new Color(1, 1, 1, spriteRenderer.color.a + Time.deltaTime/colorAppearTime);
            }

            else
            {
                spriteRenderer.color = new Color(1, 1, 1, 0.5f);
            }

            if(timer > appearTime)
            {
                appearing = false;
            }

        }

        else
        {
            // The timer is not reset after appearing, so the fade-out ends at appearTime +
            // disappearTime in total.
            if(timer > disappearTime + appearTime)
            {
                this.enabled = false;
                spriteRenderer.color = Color.clear;
            }

            else
            {
                spriteRenderer.color = new Color(1, 1, 1, spriteRenderer.color.a - Time.deltaTime/disappearTime);
            }
        }

        // Grows for the whole lifetime, e.g. moveSpeed 2 over 1.5 s reaches scale 3.
        transform.localScale += (Vector3.one * moveSpeed * Time.deltaTime);
	}

    /// <summary>
    /// Restarts from zero scale and zero alpha, even while a wave is still running.
    /// </summary>
    public void Play()
    {
        appearing = true;
        spriteRenderer.color = new Color(1, 1, 1, 0);
        transform.localScale = Vector3.zero;
        this.enabled = true;
        timer = 0;
    }

    public void Stop()
    {
        this.enabled = false;
        spriteRenderer.color = Color.clear;
    }
}
