/*
 * Lets the player kill an enemy by tapping the same enemy-touch collider twice within delay
 * seconds. The first tap records the target and opens the double-tap window. A second tap on that
 * same collider sets throwingShuriken, provided the parent EnemyGuard is alive. From then on the
 * NavMeshAgent walks toward the target each frame, and as soon as no "LOS Blocker" lies between
 * player and target the guard dies and the agent stops.
 */
using UnityEngine;

public class ThrowShuriken : MonoBehaviour {

    public bool isDoubleClick = false;
    float timerForDoubleClick = 0;
    public float delay;
    EnemyGuard guard;
    GameObject target;
    NavMeshAgent agent;
    int obstacleMask, enemyTouchMask;
    public bool throwingShuriken;

    PlayerStatus player;

    void Start() {
        obstacleMask = LayerMask.GetMask("LOS Blocker");
        enemyTouchMask = LayerMask.GetMask("EnemyTouch");
        agent = GetComponent<NavMeshAgent>();
        player = GetComponent<PlayerStatus>();
    }

	void Update () {
        if (isDoubleClick) {
            timerForDoubleClick += Time.deltaTime;
        }
        // When the window expires it is closed, so the next tap counts as a first tap again. For
        // example, with delay = 0.3 a second tap 0.35 s later starts a new window instead of
        // attacking.
        if (timerForDoubleClick >= delay) {
            timerForDoubleClick = 0;
            isDoubleClick = false;
        }
        RaycastHit shot;
        if (throwingShuriken && player.alive) {
            Vector3 directionToTarget = target.transform.position - transform.position;
            agent.SetDestination(target.transform.position);
            // The ray length is limited to the distance to the target, so obstacles behind the
            // enemy do not block the kill.
            if (!Physics.Raycast(transform.position, directionToTarget, directionToTarget.magnitude, obstacleMask) && player.alive) {
                guard.Die();
                agent.Stop();
                Debug.Log("Enemy dead.");
                throwingShuriken = false;
            }
        }
        if (Input.GetMouseButtonDown(0)) {
            // A second tap inside the window attacks only if it hits the same collider stored as
            // target; a tap on a different enemy does nothing and leaves the window running.
            if(isDoubleClick && timerForDoubleClick < delay) {
                Ray shootRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(shootRay, out shot, 100, enemyTouchMask)) {
                    if (Object.Equals(shot.collider.gameObject, target)) {
                        Debug.Log("Doubleclicked the enemy.");
                        guard = target.transform.parent.GetComponent<EnemyGuard>();
                        if (guard.alive)
                            throwingShuriken = true;
                    }
                }

            }
            // Runs only when no window is open. After a second tap isDoubleClick is still true, so
            // the same click cannot also replace the target.
            if (!isDoubleClick) {
                Ray shootRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(shootRay, out shot, 100, enemyTouchMask)) {
                    Debug.Log("Clicked enemy once.");
                    isDoubleClick = true;
                    target = shot.collider.gameObject;
                }
            }
        }

    }
}
