using UnityEngine;

/// <summary>
/// Billboard icon that fades in while rising for appearTime, then fades out over disappearTime and
/// disables itself.
/// </summary>
public class EnemyIndicator : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Play turns this on; Update turns it off once timer passes appearTime.
    /// </summary>
    private bool appearing;

    public float appearTime;
    public float colorAppearTime;
    public float disappearTime;
    private float timer;

    public float moveLerpFactor;
    public float travelDistance;

    private Vector3 lerpTarget;
    private Vector3 startPos;

	// Use this for initialization
	void Start ()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        startPos = transform.localPosition;
        // The target is relative to localPosition, so the rise follows the parent guard.
        lerpTarget = startPos + Vector3.up * travelDistance;
        appearing = false;
        timer = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // make it fance by turning towards the camera
        transform.rotation = Camera.main.transform.rotation;

        timer += Time.deltaTime;

        if (appearing)
        {
            // Color update
            if (spriteRenderer.color.a < 0.999f)
                spriteRenderer.color = new Color(1, 1, 1, spriteRenderer.color.a + Time.deltaTime / colorAppearTime);
            else
                spriteRenderer.color = Color.white;

            // Lerp upwards
            transform.localPosition = Vector3.Lerp(transform.localPosition, lerpTarget, moveLerpFactor * Time.deltaTime);

            if (timer > appearTime)
                appearing = false;
        }
        else
        {
            // The fade-out window starts at appearTime, so the icon is fully hidden at appearTime
            // + disappearTime.
            if (timer > disappearTime + appearTime)
            {
                // The color is set to clear before disabling so a partly faded icon does not stay
                // visible.
                enabled = false;
                spriteRenderer.color = Color.clear;
            }
            else
            {
                // Fade to invisible
                spriteRenderer.color = new Color(1, 1, 1, spriteRenderer.color.a - Time.deltaTime / disappearTime);
            }
        }
	}

    public void Play()
    {
        // Restarting from alpha 0 at startPos makes a replay look the same as the first play.
        appearing = true;

        // Reset color
        spriteRenderer.color = new Color(1, 1, 1, 0);

        // Reset position
        transform.localPosition = startPos;

        // activate the script again if need be
        enabled = true;

        // reset timer
        timer = 0;

        // turn to cam
        transform.rotation = Camera.main.transform.rotation;
    }

    // instantly fade it out
    public void Disappear()
    {
        // Jumping timer to appearTime skips the rest of the appear phase and starts the fade-out
        // right away. The fade still runs over disappearTime.
        timer = appearTime;
    }

    public void Stop()
    {
        enabled = false;
        // Unlike Disappear, this hides the icon at once with no fade.
        spriteRenderer.color = Color.clear;
    }

}
