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
        for (int i = 0; i < fadeTimer; i++)
        {
            // Color alpha runs from 0 to 1, so subtracting 5 drops it below zero in a single pass.
            // A fadeTimer of 0 or less leaves the color unchanged.
            colorToFade.a = colorToFade.a - 5;

            rendFader.color = colorToFade;

        }
    }
}
