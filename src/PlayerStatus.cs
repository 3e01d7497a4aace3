/*
 * Holds the player's alive flag and shuriken counts, and handles death and respawn. Start records
 * the spawn transform and stage shuriken count and loads the saved count. Die stops the agent and
 * PlayerControls and reports the loss to LevelManager. Reset restores the recorded start and
 * clears the dash, drag and throw flags in PlayerControls.
 */
using UnityEngine;

public class PlayerStatus : MonoBehaviour {

    /// <summary>
    /// Per-level supply, spent before saved shurikens and restored to its Start value by Reset.
    /// </summary>
    public int shurikensStage;
    /// <summary>
    /// In-memory copy of the saved "shurikens" count, loaded in Start.
    /// </summary>
    public int shurikenPlayer;
    public bool alive = true;

    private LevelManager levelManager;

    struct StartConf
    {
        public Vector3 position;
        public Quaternion rotation;
        public int shurikens;
    }
    private StartConf startConf;

    NavMeshAgent agent;
    PlayerControls playerMovement;
    Animator animator;

    public int deathCount;
    public AudioSource fallSound;
    public AudioSource swordFall;

	// Use this for initialization
	void Start () {
        Debug.Log("PlayerStatus starting");
        levelManager = Object.FindObjectOfType<LevelManager>();

        startConf.position = transform.position;
        startConf.rotation = transform.rotation;
        
        agent = GetComponent<NavMeshAgent>();
        playerMovement = GetComponent<PlayerControls>();

        shurikenPlayer = PlayerPrefs.GetInt("shurikens", 0);

        startConf.shurikens = shurikensStage;

        animator = GetComponent<Animator>();

        Debug.Log("PlayerStatus started");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Die()
    {
        alive = false;
        // Disabling the agent and PlayerControls halts all movement and input after death.
        agent.enabled = false;
        animator.SetTrigger("die");
        playerMovement.dashing = false;
        playerMovement.enabled = false;
        Debug.Log("Player Died");
        levelManager.rollTimer = false;
        levelManager.Lose();
        playerMovement.disableInputIndicators();

        playerMovement.Throwing(false);
        deathCount++;

        HandleMute.PlaySound(fallSound, 0.5f);
        HandleMute.PlaySound(swordFall, 0.5f);
    }

    public void Reset()
    {
        // The agent is off while the transform moves back to spawn. It is then re-enabled and
        // given its own position as destination, so it stands still there.
        agent.enabled = false;
        transform.position = startConf.position;
        transform.rotation = startConf.rotation;
        shurikensStage = startConf.shurikens;
        agent.enabled = true;

        agent.SetDestination(transform.position);
        agent.Resume();

        alive = true;
        playerMovement.dashing = false;

        playerMovement.throwingShuriken = false;
        playerMovement.isDown = false;

        if (playerMovement.currentShuriken != null) {
            Destroy(playerMovement.currentShuriken.gameObject);
        }


        animator.SetFloat("speed", 0f);
        animator.Play("Idle");
    }
}
