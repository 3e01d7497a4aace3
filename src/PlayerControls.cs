/*
 * Turns mouse or single-touch input into player actions. A short press and release sends the
 * NavMeshAgent to the ground point. A drag longer than actualDragDistance starts a dash. A second
 * click on the same enemy within delay starts a shuriken throw. Each frame, Update reads input,
 * places the drag, dash and destination markers, resolves a pending throw once line of sight is
 * clear, then moves an active dash one step with wall and kill raycasts. PlayerStatus shares
 * dashing, throwingShuriken, isDown and currentShuriken with this class and clears them on death
 * or reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControls : MonoBehaviour {

	public bool isDoubleClick;
	/// <summary>
	/// Counts seconds since the first click on an enemy while isDoubleClick is set; reaching delay
	/// closes the window and resets both.
	/// </summary>
	private float timerForDoubleClick;
	public float delay;
	PlayerStatus player;
	public bool throwingShuriken;
	int enemyTouchMask;
	EnemyGuard guard;
	GameObject target;
	public Vector3 firstPoint;
	public Vector3 lastPoint;
	Vector3 currentSwipe;
	Vector3 vectorToTravel;
	public float vectorDistance;
	public bool dashing;
	public float dragDistance;
	float actualDragDistance;
	int groundMask;
	int rayDistance;
	Quaternion lookRotation;
	public float travelDistance;
	/// <summary>
	/// Remaining length of the current dash, refilled to travelDistance when a dash starts or
	/// finishes its full length.
	/// </summary>
	float distanceCounter;
	NavMeshAgent agent;
    Vector3 dashVector;
    int obstacleMask;
	Vector3 touchDown;
	int enemyMask;
	public float killRadius;
	public float wallHitRadius;
	public float minKillDistance;
	public float minWallHitDistance;
	public bool isDown;
	GameObject dashIndicator;
	GameObject touchAreaIndicator;

	// Shuriken Gold
	public int shurikenCheck;
	public ShurikenIndicator shurikenIndicator;
	public ShurikenIndicator goldShurikenIndicator;
	/// <summary>
	/// Set by Throwing(true): true when no stage shurikens remain, so the throw spends saved
	/// shurikens and uses the gold prefab and indicator.
	/// </summary>
	bool throwingGold;
	public GameObject thrownShuriken;
	public GameObject thrownGoldShuriken;
	/// <summary>
	/// Shuriken held in shurikenHand while a throw is pending; unparented and launched when the
	/// throw resolves, destroyed when a ground release cancels it.
	/// </summary>
	public ThrownShuriken currentShuriken;
	public Transform shurikenHand;
	GameObject levelManager;
	StartScreen start;

	// Arrow Pointer
	public GameObject arrowPointer;
	public GameObject groundPointer;
	public float pointerDistance;
	public float rotSpeed;
	public float arrowOffset;
	public float scaleOffset;
	public float arrowMultiplier;
	public float scaleMultiplier;
	public float frequency;
	public float amplitude;
	public float phase;
	Color colorToFade;
	Color colorToKeep;
	SpriteRenderer rendFader;
	public float fadeTime;
	public GameObject fadeOut;
	float fadeTimer;
	Vector3 fadeOutOriginalScale;
	/// <summary>
	/// Time since the last move order; drives the sine bob of the arrow and the pulse of the ground
	/// marker, and is reset so each order starts at the same phase.
	/// </summary>
	float inputWobblyTimer;
	public float fadeStrength;
	public float sizeStrength;
	GameObject targetingEnemy;
	Animator animator;
	EnemyIndicator soundIndicatorIcon;
	SoundWave soundWaveIndicator;
	GameObject arrowHead;
	public ParticleSystem slash;
    int dashMask;
    public AudioSource dashSound;
    public AudioSource shurikenSound;
    public AudioSource bushSound;

    // Use this for initialization
    void Start () {
		Debug.Log("PlayerControls starting");

		player = GetComponent<PlayerStatus>();
		enemyTouchMask = LayerMask.GetMask("EnemyTouch");
		groundMask = LayerMask.GetMask("Ground");
		obstacleMask = LayerMask.GetMask("LOS Blocker", "Bush");
        dashMask = LayerMask.GetMask("LOS Blocker", "Prop");
		enemyMask = LayerMask.GetMask("Enemy");
		rayDistance = 200;
		distanceCounter = travelDistance;
		dashing = false;

		agent = GetComponent<NavMeshAgent>();

		isDown = false;

		dashIndicator = transform.FindChild("DashIndicator").gameObject;
		touchAreaIndicator = transform.FindChild("Swipe Area").gameObject;

		// The drag threshold scales with camera distance relative to 35, e.g. dragDistance 2 at
		// cameraDistance 70 gives 2 * 70 / 35 = 4 world units.
		actualDragDistance = (dragDistance * Camera.main.GetComponent<FollowCamera>().cameraDistance)/35f;
		// The swipe-area circle is drawn with the threshold as its radius, so its diameter is
		// twice actualDragDistance.
		touchAreaIndicator.transform.localScale = Vector3.one * 2 * actualDragDistance;

		arrowPointer = transform.FindChild("ArrowPointer").gameObject;
		// Detaching the markers keeps them at the destination in world space instead of following
		// the player.
		arrowPointer.transform.parent = null;
		groundPointer = transform.FindChild("GroundPointer").gameObject;
		groundPointer.transform.parent = null;
		inputWobblyTimer = 0;
		fadeOut = transform.FindChild("FadeOutPulse").gameObject;
		fadeOut.transform.parent = null;
		rendFader = fadeOut.GetComponent<SpriteRenderer>();
		colorToFade = rendFader.color;
		colorToKeep = rendFader.color;
		fadeTimer = 0;
		// Each move order restarts the fade pulse from this tiny scale.
		fadeOutOriginalScale = new Vector3(.01f, .01f, .01f);

		levelManager = GameObject.Find("LevelManager");
		start = levelManager.GetComponent<StartScreen>();

		// shurikenCheck keeps its inspector value unless OpenShurikens is saved; a value of 1 lets
		// throws use the saved shuriken count.
		if (PlayerPrefs.HasKey("OpenShurikens")) {
			shurikenCheck = PlayerPrefs.GetInt("OpenShurikens", 0);
		}
		animator = GetComponent<Animator>();
		soundIndicatorIcon = transform.FindChild("SoundIcon").GetComponent<EnemyIndicator>();
		soundWaveIndicator = transform.FindChild("SoundPulse").GetComponent<SoundWave>();

		arrowHead = dashIndicator.transform.FindChild("ArrowHead").gameObject;
		Debug.Log("PlayerControls started");
	}
	
	// Update is called once per frame
	void Update () {

		// Touch Area Drag
		if (Input.GetMouseButtonDown(0)) {
			// The press position is kept until the next press, so initRay is recast from it every
			// frame during a drag.
			touchDown = Input.mousePosition;
			isDown = true;
		}
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		Ray initRay = Camera.main.ScreenPointToRay(touchDown);

		RaycastHit hit;
		RaycastHit initialHit;

		// A drag or release counts only when both the press point and the current pointer land on
		// the Ground layer.
		bool isHit = Physics.Raycast(initRay, out initialHit, rayDistance, groundMask);
		bool isMoving = Physics.Raycast(ray, out hit, rayDistance, groundMask);

		// Dragging and showing area indicator
		if (Input.GetMouseButton(0) && isHit && isMoving && isDown && Input.touchCount <= 1) {
			touchAreaIndicator.transform.position = initialHit.point;
			if (!touchAreaIndicator.activeSelf) {
				touchAreaIndicator.SetActive(true);
			}
			// Once the drag exceeds the threshold, the dash arrow appears and is turned to point
			// along the drag on the ground plane.
			Vector3 distance = hit.point - initialHit.point;
			if (distance.magnitude > actualDragDistance) {
				if (!dashIndicator.activeSelf) {
					dashIndicator.SetActive(true);
				}
				dashIndicator.transform.rotation = Quaternion.LookRotation(Vector3.down, distance);
				dashIndicator.transform.Rotate(0, 0, -90);
				RaycastHit hitInfo;
                // The arrow head is pulled back toward a wall or prop the dash would meet: a hit
                // at 2.5 gives a local offset of 0.5 instead of 1.
                if (Physics.Raycast(transform.position + Vector3.up, distance, out hitInfo, travelDistance, dashMask)) {
					Debug.DrawLine(transform.position, transform.position + distance.normalized * travelDistance, Color.green);
					arrowHead.transform.localPosition = Vector3.right * hitInfo.distance / 5;

				} else {
					arrowHead.transform.localPosition = Vector3.right;
				}
			}  else if (dashIndicator.activeSelf) {
				dashIndicator.SetActive(false);
			}

			
		}
		// Touch Released 
		if (Input.GetMouseButtonUp(0) && isMoving && isHit && GetComponent<PlayerStatus>().alive && isDown && Input.touchCount <= 1) {
			lastPoint = hit.point;
			firstPoint = initialHit.point;
			isDown = false;

			dashIndicator.SetActive(false);
			touchAreaIndicator.SetActive(false);


			Debug.Log(actualDragDistance + " " + Mathf.Abs(lastPoint.x - firstPoint.x) + " " + Mathf.Abs(lastPoint.z - firstPoint.z));
			// Full 3D distance is compared, so a height gap between the two ground points also
			// counts toward the threshold.
			if (Vector3.Distance(lastPoint, firstPoint) > actualDragDistance) {
				// Dash
                    dashing = true;
					animator.SetTrigger("dash");
					slash.Play();
					// The swipe is flattened onto the XZ plane and the agent is stopped, so the
					// dash moves the transform directly.
					distanceCounter = travelDistance;
					currentSwipe = new Vector3(lastPoint.x - firstPoint.x, 0, lastPoint.z - firstPoint.z);
					agent.Stop();
                    HandleMute.PlaySound(dashSound);
                    arrowPointer.SetActive(false);
					groundPointer.SetActive(false);
			} else {
				// Move
                    agent.SetDestination(lastPoint);
					agent.Resume();
					arrowPointer.transform.position = agent.destination + new Vector3(0, Mathf.Sin(inputWobblyTimer * frequency + phase) * amplitude * arrowMultiplier + arrowOffset, 0);
					if (!arrowPointer.activeSelf) {
						arrowPointer.SetActive(true);
					}

					groundPointer.transform.position = agent.destination + new Vector3(0, .01f, 0);
					if (!groundPointer.activeSelf) {
						groundPointer.SetActive(true);
					}

					fadeOut.transform.position = agent.destination + new Vector3(0, .01f, 0);
					if (!fadeOut.activeSelf) {
						fadeOut.SetActive(true);
					}

					fadeOut.transform.localScale = fadeOutOriginalScale;
					colorToFade = colorToKeep;
					fadeTimer = 0;
					inputWobblyTimer = 0;
					arrowPointer.transform.rotation = Quaternion.Euler(0, 90, 180);
			}

			// Either branch discards a pending shuriken and leaves throw mode.
			if (currentShuriken != null) {
				Destroy(currentShuriken.gameObject);
			}

			Throwing(false);
		}

		// Arrow Pointer Animation
		arrowPointer.transform.position = agent.destination + new Vector3(0, Mathf.Sin(inputWobblyTimer * frequency + phase) * amplitude * arrowMultiplier + arrowOffset, 0);
		arrowPointer.transform.Rotate(0, Time.deltaTime * rotSpeed, 0);


		Vector3 pointerScale = Vector3.one * (Mathf.Sin(inputWobblyTimer * frequency + phase) * amplitude * scaleMultiplier + scaleOffset);
		groundPointer.transform.localScale = pointerScale;

		inputWobblyTimer += Time.deltaTime;

		// Fade Out Pulse
		if (fadeOut.activeSelf) {
			// For fadeTime seconds the pulse grows by sizeStrength and loses fadeStrength alpha
			// per second, then it is hidden.
			if (fadeTimer < fadeTime) {
				fadeOut.transform.localScale += Vector3.one * sizeStrength * Time.deltaTime;
				colorToFade.a -= fadeStrength * Time.deltaTime;
				rendFader.color = colorToFade;

				fadeTimer += Time.deltaTime;
			}
			else {
				fadeOut.SetActive(false);
			}
		}

		// Within 0.5 units of the ground marker the player counts as arrived and both markers are
		// hidden.
		pointerDistance = Vector3.Distance(transform.position, groundPointer.transform.position);
		if (pointerDistance <= .5f) {
			arrowPointer.SetActive(false);
			groundPointer.SetActive(false);
		}

		if (isDoubleClick) {
			timerForDoubleClick += Time.deltaTime;
		}

		if (timerForDoubleClick >= delay) {
			timerForDoubleClick = 0f; isDoubleClick = false; 
		}

		RaycastHit enemyClickHit;

		// Throwing Shurikens
		if (throwingShuriken && player.alive) {
			// Rotate to target
			Vector3 targetDistance = target.transform.position - transform.position;

			if (!Physics.Raycast(transform.position + Vector3.up, targetDistance, targetDistance.magnitude, obstacleMask) && player.alive) {
				transform.rotation = Quaternion.LookRotation(targetDistance);
				// guard.Die() is called at the moment of release, before the shuriken starts to
				// fly.
				guard.Die();
				agent.Stop();
				Debug.Log("Enemy dead.");
				// Stage shurikens are spent first. Icons are hidden from the new count upward,
				// e.g. going from 3 to 2 disables shurikensToShow[2] onward.
				if (player.shurikensStage > 0) {
					player.shurikensStage--;

					for (int i = player.shurikensStage; i < start.shurikensToShow.Length; i++) {
						start.shurikensToShow[i].enabled = false;
					}

					// When the stage supply hits 0 and saved shurikens are enabled, the gold icon
					// and the saved count are shown.
					if (player.shurikensStage == 0 && shurikenCheck == 1) {
						start.shurikenGold.enabled = true;
						start.playerShurikens.text = PlayerPrefs.GetInt("shurikens", 0).ToString();
					}
				}
				else {
					// Otherwise one saved shuriken is spent, both in memory and in the PlayerPrefs
					// key.
					player.shurikenPlayer -= 1;

					PlayerPrefs.SetInt("shurikens", PlayerPrefs.GetInt("shurikens", 0) - 1);
					PlayerPrefs.Save();
					start.playerShurikens.text = PlayerPrefs.GetInt("shurikens", 0).ToString();
				}

				// Clearing throw mode first stops this block from running again next frame.
				Throwing(false);
				currentShuriken.SetTarget(guard.transform.position + Vector3.up);
				currentShuriken.enabled = true;
				currentShuriken.transform.parent = null;
				animator.SetTrigger("shuriken");
                HandleMute.PlaySound(shurikenSound);
            } else {
				agent.SetDestination(target.transform.position);
			}
		}

		// Button released - clicks on enemies
		if (Input.GetMouseButtonUp(0) && Input.touchCount <= 1) {

			// A second click on an enemy
			if (isDoubleClick && timerForDoubleClick < delay) {
				Ray enemyRay = Camera.main.ScreenPointToRay(Input.mousePosition);

				
				if (Physics.Raycast(enemyRay, out enemyClickHit, 100, enemyTouchMask) && System.Object.Equals(enemyClickHit.collider.gameObject, target)) {
					Debug.Log("Doubleclicked the enemy.");

					// The EnemyGuard sits on the parent of the touch collider.
					guard = target.transform.parent.GetComponent<EnemyGuard>();
					if (guard.alive) {
						// A throw needs a stage shuriken, or a saved one when shurikenCheck is 1.
						if (player.shurikensStage > 0 || (player.shurikenPlayer > 0 && shurikenCheck == 1 )) {
							targetingEnemy = guard.transform.FindChild("TargetIndicator").gameObject;
							// Throwing(true) sets throwingGold, so it must run before the prefab
							// is chosen below.
							Throwing(true);

							if (throwingGold) {
								currentShuriken = Instantiate(thrownGoldShuriken).GetComponent<ThrownShuriken>();
							}
							else {
								currentShuriken = Instantiate(thrownShuriken).GetComponent<ThrownShuriken>();
							}
							 
							currentShuriken.transform.parent = shurikenHand;
							currentShuriken.transform.localPosition = Vector3.zero;
						}
					}
				}
			}
			
			// The double-click branch leaves isDoubleClick set, so a release inside an open window
			// never replaces target.
			if (!isDoubleClick) {
				Ray enemyRay = Camera.main.ScreenPointToRay(Input.mousePosition);

			
				if (Physics.Raycast(enemyRay, out enemyClickHit, 100, enemyTouchMask)) {
					Debug.Log("Clicked enemy once.");
					isDoubleClick = true;
					target = enemyClickHit.collider.gameObject;
				}
			}

		}

		


		// Dashing
		if (dashing) {
			// Each frame moves vectorDistance * deltaTime, clipped to what remains. With
			// travelDistance 6 and speed 20 at 60 fps, steps are about 0.33 and the dash lasts
			// about 18 frames.
			float distanceTraveled = vectorDistance * Time.deltaTime;
			
			if (distanceTraveled > distanceCounter) {
				distanceTraveled = distanceCounter;
				dashing = false;
				distanceCounter = travelDistance;
			} else {
				distanceCounter -= distanceTraveled;
			}
			

			lookRotation = Quaternion.LookRotation(currentSwipe, Vector3.up);
			

			transform.rotation = lookRotation;
			dashVector = currentSwipe.normalized * distanceTraveled;

			// Check for possible wall hit
			RaycastHit wallHit;
			// The wall check reaches at least minWallHitDistance, so walls just ahead are caught
			// even when the step is short.
			float wallCheckLength = GetWallHitRange(dashVector.magnitude);

			// Two parallel rays offset by wallHitRadius cover the player's width. On a hit, the
			// step is cut to stop agent.radius short of the wall. dashMask holds walls and props, so
			// bushes neither stop a dash nor hide a wall behind them.
			if (Physics.Raycast(transform.position + transform.right * wallHitRadius + Vector3.up, dashVector, out wallHit, wallCheckLength, dashMask) && wallHit.transform.tag != "Bush") {
				dashVector = currentSwipe.normalized * (wallHit.distance - agent.radius);
				dashing = false;
				// The second ray then only counts a nearer wall.
				wallCheckLength = wallHit.distance;
			}
			if (Physics.Raycast(transform.position - transform.right * wallHitRadius + Vector3.up, dashVector, out wallHit, wallCheckLength, dashMask) && wallHit.transform.tag != "Bush") {
				dashVector = currentSwipe.normalized * (wallHit.distance - agent.radius);
				dashing = false;
			}

			// Left kill vector
			float killCheckLength = GetKillRange(dashVector.magnitude);
			RaycastHit killWallHit;
			// An enemy counts only when it is nearer than the first non-Bush obstacle on the same
			// ray; 100 is used when no obstacle is hit.
			float killWallDistance = 100f;
			if (Physics.Raycast(transform.position + transform.right * killRadius + Vector3.up, dashVector, out killWallHit, killCheckLength, obstacleMask) && killWallHit.transform.tag != "Bush") {
				killWallDistance = killWallHit.distance;
			}

			RaycastHit[] hits = Physics.RaycastAll(transform.position + transform.right * killRadius + Vector3.up, dashVector, killCheckLength, enemyMask);
			foreach (RaycastHit enemyRayHit in hits) {
				EnemyGuard enemyHit = enemyRayHit.collider.GetComponent<EnemyGuard>();
				// Dead guards are skipped, so Die is reached only for living guards.
				if (enemyHit.alive && enemyRayHit.distance < killWallDistance) {
					enemyHit.Die();
				}

			}

			// Right kill vector
			killWallDistance = 100f;
			if (Physics.Raycast(transform.position - transform.right * killRadius + Vector3.up, dashVector, out killWallHit, killCheckLength, obstacleMask) && killWallHit.transform.tag != "Bush") {
				killWallDistance = killWallHit.distance;
			}

			hits = Physics.RaycastAll(transform.position - transform.right * killRadius + Vector3.up, dashVector, killCheckLength, enemyMask);
			foreach (RaycastHit enemyRayHit in hits) {
				EnemyGuard enemyHit = enemyRayHit.collider.GetComponent<EnemyGuard>();
				if (enemyHit.alive && enemyRayHit.distance < killWallDistance) {
					enemyHit.Die();
				}
			}







			// The step is applied to the transform directly, not through the agent.
			transform.position += dashVector;
		}

		animator.SetFloat("speed", agent.velocity.magnitude);

		// A second touch cancels the drag, any pending throw and every marker.
		if (Input.touchCount > 1) {
			isDown = false;
			Throwing(false);
			disableInputIndicators();
		}
	}

	/// <summary>
	/// Turns throw mode on or off. Turning it on hides the move markers and shows targetingEnemy,
	/// which must already be set. It then shows the normal indicator while stage shurikens remain
	/// and the gold one otherwise, and records the choice in throwingGold. Turning it off acts only
	/// if a throw was active and hides the indicator chosen when it turned on.
	/// </summary>
	public void Throwing(bool throwing) {
		if (throwing) {
			throwingShuriken = true;
			arrowPointer.SetActive(false);
			groundPointer.SetActive(false);

			if (!targetingEnemy.activeSelf) {
				targetingEnemy.SetActive(true);
			}


			if (player.shurikensStage > 0) {
				throwingGold = false;
				shurikenIndicator.Appear();
				Debug.Log("Throwing shuriken");
			}
			else {
				throwingGold = true;
				goldShurikenIndicator.Appear();
				Debug.Log("Throwing gold");
			}
		} else if(throwingShuriken) {
			throwingShuriken = false;
			if (throwingGold) {
				goldShurikenIndicator.Disappear();
				Debug.Log("stopping gold");
			} else {
				shurikenIndicator.Disappear();
				Debug.Log("stopping shuriken");
			}

			if (targetingEnemy != null && targetingEnemy.activeSelf) {
				targetingEnemy.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the larger of the step length and minKillDistance, e.g. a 0.3 step with minimum 1
	/// gives 1.
	/// </summary>
	private float GetKillRange(float dashLength) {
		if (dashLength > minKillDistance) {
			return dashLength;
		} else {
			return minKillDistance;
		}
	}

	private float GetWallHitRange(float dashLength) {
		if (dashLength > minWallHitDistance) {
			return dashLength;
		} else {
			return minWallHitDistance;
		}
	}

	/// <summary>
	/// Draws the wall rays in green and the kill rays in red from the last dashVector, at the ray
	/// origins without the upward offset.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position + transform.right * wallHitRadius, transform.position + transform.right * wallHitRadius + dashVector.normalized * GetWallHitRange(dashVector.magnitude));
		Gizmos.DrawLine(transform.position - transform.right * wallHitRadius, transform.position - transform.right * wallHitRadius + dashVector.normalized * GetWallHitRange(dashVector.magnitude));
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position + transform.right * killRadius, transform.position + transform.right * killRadius + dashVector.normalized * GetKillRange(dashVector.magnitude));
		Gizmos.DrawLine(transform.position - transform.right * killRadius, transform.position - transform.right * killRadius + dashVector.normalized * GetKillRange(dashVector.magnitude));
	}

	/// <summary>
	/// Hides every input marker and stops the sound indicators; used on multi-touch and by
	/// PlayerStatus.Die.
	/// </summary>
	public void disableInputIndicators() {
		groundPointer.SetActive(false);
		arrowPointer.SetActive(false);
		touchAreaIndicator.SetActive(false);
		dashIndicator.SetActive(false);
		fadeOut.SetActive(false);
		soundIndicatorIcon.Stop();
		soundWaveIndicator.Stop();
	}

	public void playSoundIndicators() {
		soundIndicatorIcon.Play();
		soundWaveIndicator.Play();
		// bushSound restarts only when it is not already playing, so repeated calls do not restart
		// it mid-play.
		if(!bushSound.isPlaying)
            HandleMute.PlaySound(bushSound);
	}
}
