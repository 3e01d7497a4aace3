using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a level's saved medal and best time, read once in Start from levelNumber + "_score" (1
/// bronze, 2 silver, 3 gold) and levelNumber + "_time".
/// </summary>
public class PrizeAppearance : MonoBehaviour
{

    public Sprite bronze, silver, gold;
    public Color noSprite;
    public Image img;

    public string levelNumber;

    public Text txt;

    // Use this for initialization
    void Start()
    {
        img = GetComponent<Image>();

        if (PlayerPrefs.HasKey(levelNumber + "_score"))
        {
            // A stored score outside 1 to 3 leaves the image as it is; a missing key tints it with
            // noSprite instead.
            if (PlayerPrefs.GetInt(levelNumber + "_score", 0) == 1)
            {
                img.sprite = bronze;
            }
            else if (PlayerPrefs.GetInt(levelNumber + "_score", 0) == 2)
            {
                img.sprite = silver;
            }
            else if (PlayerPrefs.GetInt(levelNumber + "_score", 0) == 3)
            {
                img.sprite = gold;
            }
        }
        else
        {
            img.color = noSprite;
        }

        if (PlayerPrefs.HasKey(levelNumber + "_time"))
        {
            // Shown with two decimals, e.g. 7.5 becomes "7.50"; without a saved time, "-.--" is
            // shown.
            txt.text = PlayerPrefs.GetFloat(levelNumber + "_time", 0).ToString("0.00");
        }
        else
        {
            txt.text = "-.--";
        }
    } // end Start();
}
