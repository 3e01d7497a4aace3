/*
 * Shows a one-time multi-page tutorial after a wait once every enemy is dead, and records in
 * PlayerPrefs that shurikens are unlocked. Update polls the LevelManager's alive list, ClickButton
 * steps through the pages, and CloseTutorial hides the panel and restores the end-of-level
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenShurikens : MonoBehaviour
{

    private GameObject level;
    private LevelManager manager;
    private bool level6Complete = false;

    public GameObject tutorial;
    private int pageNumber;
    public Text tutorialText;
    public Button closeBtn;
    public Text btnText;

    public Button nextLevel;
    public Button retry;
    public Button levelSelect;

    public GameObject dimPanel;

    [TextArea]
    public string[] tutorialTexts;

    public float wait;

    private float waiter;

    // Start is called before the first frame update
    void Start()
    {
        level = GameObject.Find("LevelManager");
        manager = level.GetComponent<LevelManager>();
        pageNumber = 0;

        waiter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (manager.aliveEnemies.Count == 0 && !level6Complete)
        {
            // waiter only counts up while no enemies are alive, so the delay measures time spent
            // with the enemy count at zero.
            if (waiter >= wait)
            {
                if (!PlayerPrefs.HasKey("OpenShurikens"))
                {
                    // LevelManager reads this key in Awake to decide whether the shuriken count is
                    // shown.
                    PlayerPrefs.SetInt("OpenShurikens", 1);
                    Debug.Log("Level 6 complete, set shurikens open");
                    tutorial.SetActive(true);
                    tutorialText.text = tutorialTexts[0] + "\n\n" + tutorialTexts[1];

                    if (tutorial.activeSelf)
                    {
                        nextLevel.enabled = false;
                        retry.enabled = false;
                        levelSelect.enabled = false;
                        dimPanel.SetActive(true);
                    }

                    // The flag is set only in this branch, so when the key already exists the
                    // check keeps running every frame without effect.
                    level6Complete = true;
                }
                
            }
            else
            {
                waiter += Time.deltaTime;

            }
            
        }
    }

    public void ClickButton()
    {
        // tutorialTexts needs at least four entries: pages 0 and 1 are shown together first, then
        // 2, then 3 with the button relabelled Close.
        if(pageNumber == 0)
        {
            tutorialText.text = tutorialTexts[2];
            pageNumber++;
        }else if(pageNumber == 1)
        {
            tutorialText.text = tutorialTexts[3];
            btnText.text = "Close";
            pageNumber++;
        }else if(pageNumber == 2)
        {
            CloseTutorial();
        }
        
    }

    public void CloseTutorial()
    {
        tutorial.SetActive(false);
        nextLevel.enabled = true;
        retry.enabled = true;
        levelSelect.enabled = true;
        dimPanel.SetActive(false);
    }
}
