using UnityEngine;

/// <summary>
/// Lowers the sprite's alpha every frame while fadeTimer is positive.
/// </summary>
public class FadeOut : MonoBehaviour
{

    private Color colorToFade;
    private SpriteRenderer rendFader;
    public int fadeTimer;

    // Use this for initialization
    void Start()
    {
        rendFader = GetComponent<SpriteRenderer>();
        colorToFade = rendFader.color;

    }

    // Update is called once per frame
    void Update()
    {
        if (fadeTimer > 0)
        {
            // Color alpha runs from 0 to 1, so each frame takes 5/255 off it, a byte alpha of 5.
            // A fadeTimer of 0 or less leaves the color unchanged.
            colorToFade.a = colorToFade.a - 5 / 255f;

            rendFader.color = colorToFade;
            fadeTimer--;
        }
    }
}
