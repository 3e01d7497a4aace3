using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guard state machine. Each frame it checks the player and any undiscovered bodies, moves along a
/// patrol route or holds a post, and shoots once reactionTimer runs out. Start must run before
/// Reset, Die or Alert, because they use the agent, animator and cone images that Start fetches.
/// </summary>
public class EnemyGuard : MonoBehaviour
{
    /// <summary>
    /// Found by the name "Player" in Start, so the scene needs exactly that object name.
    /// </summary>
    private GameObject player;

    // elite guards are stronger because they can detect nearby dead bodies and their mere presence alone will cause alerts
    public bool elite;

    // The states the finite state machine can be in
    public enum State {StandGuard, Patrolling, SeeingPlayer, AfterPlayer, CheckingDead, DeadReported, Returning}
    /// <summary>
    /// Start overwrites this with Patrolling or StandGuard, depending on whether patrolRoute has
    /// entries.
    /// </summary>
    public State state;

    // The effective spotting range (used for cone collision vision)
    float fieldOfVision;

    // the spotting range when alerted
    public float readyVision;

    // the spotting range in lazy mode
    public float lazyVision;

    // The distance the enemy guard can see normally
    public float normalVisionRange;

    // the distance that the enemy can see when hidden
    public float bushVisionRange;

    // Whether the guard is hidden currently or noot
    bool inBush;

    // The reaction time when seeing the player
    public float reactionTime;

    // The reaction time when already alerted and seeing the player. Can be read
    public float readyTime;

    // The current timer
    public float reactionTimer;

    // The enemy guard's peek width
    public float peekWidth;

    //whether or not the enemy is alive
    public bool alive;

    // The waypoints of the guard
    public Vector3[] patrolRoute;

    // the guards original post when he does not have patrol routes
    Vector3 guardPosition;

    // the guards original rotation when they do not have a patrol route
    Quaternion guardRotation;

    // the turn rate of the guard when returning
    public float returnGuardTurnRate;

    // The current waypoint index
    public int patrolCounter;

    // The distance in which the guy will attempt to approach the next waypoint in the queue
    public float patrolChangeDistance;

    // The delay between arriving at a waypoint and setting off to the next one
    public float patrolPause;

    // The timer that handles the delay between waypoints
    private float patrolPauseTimer;

    // The delay the guard will wait after seeing a dead friend or after returning to his post before he starts patrolling
    public float pauseDelay;

    // the timer of the pause after seeing a dead guard
    private float pauseTimer;

    // The visual indicator of the guards gun being shot
    public ParticleSystem muzzleFlash;

    // The visual indicator of the guard firing the gun
    public ParticleSystem bulletTracer;

    // the mask of the things that block lines of sight
    int obstacleMask;

    //The Navmesh Agent attached
    NavMeshAgent agent;

    //The player's status
    PlayerStatus playerStatus;

    //The player's controls (dashing)
    PlayerControls playerDash;

    //The Level manager
    LevelManager levelManager;

    // The distance at which the guard stops next to a dead enemy
    public float foundDeadStopDistance;

    // Time it takes for the guards to alert their friends
    [Tooltip("The time it takes to alert all other guards after stopping next to a dead guard")] 
    public float alertTime;

    // the timer handling this wait
    private float alertTimer;

    // whether all the other guards need to be alerted or not
    bool alertAll;

    // whether the guard has been alerted or not
    bool alerted;

    // the list of dead guards this guard has seen
    List<GameObject> seenDead;

    // the current dead guard being checked by this guard
    GameObject checkingDead;

    // the current destination of the agent
    Vector3 destination;

    // the current remaining distance to the destination of this agent
    float remainingDistance;

    // the position the player was at when the elite guard heard him in a bush
    Vector3 heardBushPosition;

    // if the elite guard heard the player
    bool eliteHeardBush;

    // conf the enemy starts the game at
    private struct StartConf
    {
        // The starting position
        public Vector3 position;

        // The starting rotaion
        public Quaternion rotation;

        // The starting FOV
        public float fieldOfVision;

        // The starting state
        public State state;

        // The starting index in the list of waypoints
        public int patrolCounter;

        // autobraking settings
        public bool autobraking;

    };

    // the starting configuration
    private StartConf startConf;
    
    #region indicators

    // Indicates when the enemy was alerted
    public EnemyIndicator alertIndicator;

    // indicates when the enemy is using his radio
    public EnemyIndicator radioIndicator;

    // the particles emitted out of the radio indicator
    public ParticleSystem radioParticles;

    // indicates when the enemy goes to check out a dead enemy
    public EnemyIndicator checkDeadIndicator;

    #endregion 


    #region vison sprite stuff

    // The slice of Pizza that will be his field of vision sprite
    public GameObject leftVision;

    // The right pizza slice
    public GameObject rightVision;

    // The border indicating the fov
    public GameObject visionBorder;

    // the distance of the border from the main sprite, adjust per sprite, 170 is the limit before the fov gets thin
    public float borderOffset;

    // the borders of the field of vision
    GameObject[] visionBorders;

    // left side vision sprite
    GameObject leftCone;

    // right side vision sprite
    GameObject rightCone;

    // The image renderer for the vision border
    Image[] visionBorderImages;

    // The image renderer for the left pizza slice
    Image leftVisionImage;

    // the other image renderer
    Image rightVisionImage;

    // The canvas the vision indicator gets rendered on
    public GameObject worldUICanvas;

    // color of the vision in lazy mode
    public Color lazyColor;

    // color of the vision in alert mode
    public Color alertColor;

    // color of combat mode vison
    public Color hostileColor;

    // stronger when elite
    public Color eliteColor;

    // the alpha of the border image
    public float borderAlpha;

    // the vision range in a bush
    public float visionBushScale;

    #endregion

    // The lift off the ground for the laser sight
    Vector3 lift;

    // The line renderer that is the laser
    public LineRenderer render;

    // the dot indicating the target the guard will shoot at when detecting the player
    GameObject targetIndicator;

    // the animator of the guard
    Animator animator;

    // IS moving
    public float minMoving;

    #region blood particles
    // the blood pulsing out of him
    public ParticleSystem bloodSpray;

    // The pool when he has hit ground
    public ParticleSystem bloodPool;
    #endregion

    #region audio
    /// <summary>
    /// Every sound below is played through HandleMute.PlaySound rather than played directly.
    /// </summary>
    public AudioSource gunshot;

    public AudioSource alertSound;

    public AudioSource splatter;

    public AudioSource fall;

    public AudioSource questionSound;

    public AudioSource radioSound;
    #endregion

    /// <summary>
    /// Started and stopped each frame according to the agent's speed compared with minMoving.
    /// </summary>
    FootStepPlayer footsteps;

    void Start()
    {
        // the mask of the things that block lines of sight
        obstacleMask = LayerMask.GetMask("LOS Blocker", "Bush");

        // initialize the reaction timer
        reactionTimer = reactionTime;

        // initalize the nav mesh agent
        agent = GetComponent<NavMeshAgent>();

        // the vision the guard starts with
        fieldOfVision = lazyVision;

        // the pause timer
        pauseTimer = pauseDelay;

        // determine whether the this guard gets a patrol route given the patrol route array;
        if (patrolRoute.Length > 0) //so if there is a patrol route
        {
            // set the first waypoint as the current 
            SetDestination(patrolRoute[patrolCounter]);

            // set the starting state as Patrol, as it will patrol automatically
            state = State.Patrolling;
        }
        else //if there is no patrol route
        {
            //set the guard's current place to his return Guard post
            guardPosition = transform.position;

            // also set the rotation they are in as the rotation they will return to;
            guardRotation = transform.rotation;

            // set the state as standing guard so they do not go to a destination
            state = State.StandGuard;

            // set the guard destination to their current position
            SetDestination(transform.position);
        }

        // import the player
        player = GameObject.Find("Player");

        // import the player's status
        playerStatus = player.GetComponent<PlayerStatus>();

        // player's movement
        playerDash = player.GetComponent<PlayerControls>();

        // import the level manager
        levelManager = FindObjectOfType<LevelManager>();

        // add myself to the list of monitored enemies in a level
        levelManager.aliveEnemies.Add(gameObject);
        // allEnemies keeps every guard registered, while aliveEnemies loses guards in Die. Alerts
        // only reach entries in aliveEnemies.
        levelManager.allEnemies.Add(gameObject);

        // if the patrol pause value is quite small, then it is suppposed to be disabled in determining the destination, but it has to target the last arget as their target because auto braking is turned on
        if (patrolPause < 0.1f && state == State.Patrolling)
        {
            // turn autobraking off
            agent.autoBraking = false;
        }
        else
        {
            // otherwise, the autobraking is turned on so it does not pass the waypoints arbitrarily
            agent.autoBraking = true;
        }
        
        // redundant, but this entails the timer for the patrol pause initalization
        patrolPauseTimer = patrolPause;

        // instantiate the list of found dead guys
        seenDead = new List<GameObject>();

        // the alert timer gets set as the designated set wait amount
        alertTimer = alertTime;

        // the boolean for whether the enemy has been alerted or not so the set of instructions does not get repeated infinitely
        alerted = false;

        // the starting configuration for the reset function
        startConf.position = transform.position;
        // These values are captured after autoBraking and the starting state are decided above, so
        // Reset restores the same patrol or post behaviour.
        startConf.rotation = transform.rotation;
        startConf.fieldOfVision = fieldOfVision;
        startConf.state = state;
        startConf.patrolCounter = patrolCounter;
        startConf.autobraking = agent.autoBraking;

        // import the world UI
        worldUICanvas = GameObject.FindWithTag("WorldUICanvas");

        // instantiate the slices of Pizza
        leftCone = Instantiate(leftVision);
        // The cones are separate objects on the world canvas, not children, so UpdateVisionCone
        // has to move them onto the guard every frame.
        rightCone = Instantiate(rightVision);

        // parent them to the canvas
        leftCone.transform.SetParent(worldUICanvas.transform);
        // The cones are parented to the canvas; they are only placed over the guard later, in
        // UpdateVisionCone.
        rightCone.transform.SetParent(worldUICanvas.transform);

        // initalize the vision border array
        visionBorders = new GameObject[2];
        // Index 0 is the border rotated by +fieldOfVision and index 1 the border at
        // -fieldOfVision. SetVisionConeColor and Die rely on exactly two entries.
        visionBorderImages = new Image[2];

        // instantiate 2 of the vision borders, which are the same for the guard and parent them to the canvas for now
        for (int i = 0; i < 2; ++i)
        {
            // instantiate
            visionBorders[i] = Instantiate(visionBorder);

            //parent
            visionBorders[i].transform.SetParent(worldUICanvas.transform);

            // set the image renderer
            visionBorderImages[i] = visionBorders[i].GetComponent<Image>();
        }

        // update vision slices
        UpdateVisionCone();

        // get the image renderers of the vision cones so the fov and color can be adjusted
        leftVisionImage = leftCone.GetComponent<Image>();
        // These can be fetched after UpdateVisionCone because that method only touches transforms.
        // SetVisionConeColor and UpdateVisionConeFOV need these images, so neither may be called
        // before this point.
        rightVisionImage = rightCone.GetComponent<Image>();
        
        // set the cone color to lazy
        SetVisionConeColor(lazyColor);

        // lift the laser a little off the gorund
        lift = new Vector3(0, 1.5f, 0);
        
        // set the laser renderer parameters
        render.useWorldSpace = true; //the position of the laser is in world space

        // The dot indicating the enemy's target
        targetIndicator = transform.FindChild("TargetIndicator").gameObject;

        // guard's animator
        animator = GetComponent<Animator>();
        
        // the footstep player class
        footsteps = GetComponent<FootStepPlayer>();
    }

    // every frame
    void Update ()
    {
        // constantly update the remaining distance
        remainingDistance = (transform.position - destination).magnitude;

        // if the enemy is inside a box, its center is a bit up so that it can easily be determined if itis in a bush (since it only needs the reference of the collider box's top half)
        if (Physics.CheckBox(transform.position + Vector3.up, Vector3.one * 0.1f, Quaternion.Euler(Vector3.zero), obstacleMask))
        {
            // determine that it is in a bush and therefore hidden
            inBush = true;
        }
        else
        {
            // otherwise it is out
            inBush = false;
        }
        
        // if the player is alive
        if (playerStatus.alive)
        {
            // vector of the guard to the player
            Vector3 playerDirection = player.transform.position - transform.position;
            // The height difference is dropped so the view-cone angle and the distance checks are
            // measured in the horizontal plane only.
            playerDirection.y = 0;
            
            // whether the player is actually being seen this frame
            bool playerSpotted = false;

            // determine if the player is in the sight range and close to the guard, or very close to the guard
            if (Vector3.Angle(transform.forward, playerDirection) < fieldOfVision || playerDirection.magnitude < 1.1)
            {
                // cast a ray to the player, but it has a screen of width peekwidth, they have to be able to see the middle ray but can include the two parallel rays outside of it, so it casts two rays out of the middle
                if (!Physics.Raycast(transform.position + Vector3.right * peekWidth/2 + Vector3.up, playerDirection, playerDirection.magnitude, obstacleMask) && !Physics.Raycast(transform.position - Vector3.right * peekWidth / 2 + Vector3.up, playerDirection, playerDirection.magnitude, obstacleMask))
                {
                    // if he is seen, and is in the fovrange, then do this (but it has to be that the player is not dashing, otherwise he can dash away from them quickly enough to not be seen)
                    if (!playerDash.dashing || state == State.SeeingPlayer)
                    {
                        // determine whether he is within range
                        if (playerDirection.magnitude < DetermineSightRange())
                        {
                            // set the state to SeeingPlayer if it has not already
                            if (state != State.SeeingPlayer)
                            {
                                // This setup runs only on the frame the guard enters SeeingPlayer.
                                // Later frames only count down the timer and turn the guard.
                                state = State.SeeingPlayer;

                                // set the animator for seeing the player
                                animator.SetBool("seeingPlayer", true);

                                // enable the laser
                                render.enabled = true;

                                // stop the guard
                                agent.Stop();

                                // alert the guard
                                Alert(true);

                                // change the color of the vison cones
                                SetVisionConeColor(hostileColor);

                                // play the alert sound
                                HandleMute.PlaySound(alertSound);
                            }

                            // begin the countdown timer
                            reactionTimer -= Time.deltaTime;

                            // rotate to the player
                            transform.rotation = Quaternion.LookRotation(playerDirection, Vector3.up);

                            // This flag stays false if the player is blocked, out of range, or
                            // dashing while not already seen. Any of these sends a seeing guard
                            // into the lost-sight branch below.
                            playerSpotted = true;
                        }
                    }
                }
            }

            // Sight is lost only for a guard that was seeing the player. This includes the
            // player leaving the cone angle while a ray still passes.
            if (!playerSpotted && state == State.SeeingPlayer)
            {
                // if he is no longer seen, then the player is out of line of sight, and the player cannot see the player
                if (elite)
                {
                    // alert all enemies first
                    alertAll = true;

                    // alert animation
                    animator.SetBool("alertOthers", true);

                    // change the state
                    state = State.AfterPlayer;

                    // set destination to where the player was seen
                    SetDestination(transform.position);
                }
                else
                {
                    // go to the last known position of the player
                    state = State.AfterPlayer;
                    // The guard chases the player's position at the moment sight is lost, not
                    // a stored sighting. Elite guards instead hold their position and radio
                    // the others.
                    SetDestination(player.transform.position);

                    // restart the agent
                    agent.Resume();

                    // resume autobraking
                    agent.autoBraking = true;
                }

                // reset the reaction timer
                reactionTimer = readyTime;

                // reset the field of view
                SetVisionConeColor(alertColor);

                // turn off the laser
                render.enabled = false;
                // The reaction timer was set to readyTime above, so the next sighting fires
                // faster than the first one did.
                animator.SetBool("seeingPlayer", false);
            }
        }

        // an array of the dead enemies this enemy has seen (because all of them need to be removed at the end of this block code, kind of hacky solution but I assume it could not find dead enemies at the time of checking then, with all the dead bodies all over the screen, this will take a while
        GameObject[] foundDead = new GameObject[100];

        // counter so the right amount of dead enemies is removed after this block of code
        int foundCount = 0;

        // go through the list of undiscocvered dead enemies
        foreach (GameObject deadEnemy in levelManager.deadEnemiesUndiscovered)
        {
            // the vector from the guard to the dead enemy
            Vector3 deadDirection = deadEnemy.transform.position - transform.position;            

            // if the dead enemy is in sight, in fov and at sightrange, do this.
            if (Vector3.Angle(transform.forward, deadDirection) < fieldOfVision && !Physics.Raycast(transform.position + Vector3.up, deadDirection, deadDirection.magnitude, obstacleMask) && deadDirection.magnitude < DetermineSightRange())
            {
                // again, depending on whether he is an elite enemy or not, call for the alert when present
                if (elite)
                {
                    // alert all enemies first
                    alertAll = true;

                    // alert animation
                    animator.SetBool("alertOthers", true);
                }
                else 
                {
                    // add the dead enemy to the list of seen dead enemies
                    seenDead.Add(deadEnemy);

                    // debug keks
                    Debug.Log("I see dead people");
                }

                // set the dead enemy as one of the guys in the to be removed from the dead enemies present list
                foundDead[foundCount] = deadEnemy;

                // upgrade the number of dead enemies removed from the present list
                ++foundCount;
            }
        }

        // remove the guys from the list
        foreach (GameObject deadEnemy in foundDead)
        {
            // Bodies are removed after the loop because changing a List while a foreach runs over
            // it throws. Slots in foundDead that were never filled stay null, and Remove(null) finds
            // nothing to remove.
            levelManager.deadEnemiesUndiscovered.Remove(deadEnemy);
        }

        // if the guard is not in any state where they have been alerted lately, and they have seen a dead guard, then they will start checking out the dead guard
        if (state != State.CheckingDead && state != State.SeeingPlayer && state != State.DeadReported && state != State.AfterPlayer && seenDead.Count > 0)
        {
            // set the stopping distance at which the guard stops to check out the body (to be closer i.e. smaller)
            agent.stoppingDistance = foundDeadStopDistance;

            // set the checking dead object as the current head dead enemy in the checking queue list
            checkingDead = seenDead[0];

            // set that enemy's position as the destination
            SetDestination(checkingDead.transform.position);

            // give the state as checking the dead enemy
            state = State.CheckingDead;

            // allow autobraking so the enemy can stop at the right spot
            agent.autoBraking = true;

            Debug.Log("Checking out guard");

            // play the "checking dead" indicator
            checkDeadIndicator.Play();

            // play the question sound
            HandleMute.PlaySound(questionSound);
        }

        // if the guard is after the player, has found a dead enemy or is checking out a dead enemy, then do the following
        if (state == State.AfterPlayer || state == State.CheckingDead || state == State.DeadReported)
        {
            // if less than a meter away, do this
            if (remainingDistance<1)
            {
                // decrease the pause timer, unless the elite guard is turning to face the player
                if (!eliteHeardBush)
                {
                    // decerease the timer
                    pauseTimer -= Time.deltaTime;
                }

                // if the pausetimer is finished, then do the following
                if (pauseTimer < 0)
                {
                    // reset the pause timer
                    pauseTimer = pauseDelay;

                    // reset the stopping distance at which the enemy stops at his destination when walking
                    agent.stoppingDistance = 0;


                    // continue on his original mission of patrolling when the player was lost if he is a regular patrol guard
                    if (patrolRoute.Length>0)
                    {
                        // go to the route
                        SetDestination(patrolRoute[patrolCounter]);

                        // go
                        agent.Resume();

                        // enter the state of patrolling
                        state = State.Patrolling;

                        // if there is a reason for autobraking, turn it on so the enemy does not walk past the waypoints arbitrarily
                        if (patrolPause>0.1f)
                        {
                            // Uses the same 0.1 threshold as Start: with a real pause the guard
                            // brakes to stop at each waypoint.
                            agent.autoBraking = true;
                        }
                        else   // otherwise turn it off so it does not stutter
                        {
                            // With no pause, braking off lets the guard pass through waypoints
                            // without slowing down.
                            agent.autoBraking = false;
                        }
                    }
                    else   // go back to his guard post if he is stationed
                    {
                        // go to his position
                        SetDestination(guardPosition);

                        // enter the state of returning
                        state = State.Returning;
                    }
                }

                // if the guard has finished checking out the dead guard, then alert the rest of the guards if the guard is a normal guard
                if (state == State.CheckingDead && !elite)
                {
                    // notify all enemies first before resuming regular operations
                    alertAll = true;

                    //animate it
                    animator.SetBool("alertOthers", true);

                    // set the state so it does not repeat
                    state = State.DeadReported;

                    // remove the corpse from the list of dead enemies just seen
                    seenDead.Remove(checkingDead);
                }

                // if the elite guard heard the player in a bush, calculate the vector towards the player
                if (state == State.AfterPlayer && eliteHeardBush)
                {
                    // The height is flattened so LookRotation yields only a turn around the
                    // vertical axis.
                    Vector3 lastPlayerPositionVector = heardBushPosition - transform.position;
                    lastPlayerPositionVector.y = 0;

                    // calculate the quaternion
                    Quaternion lastPlayerPositionQuat = Quaternion.LookRotation(lastPlayerPositionVector, Vector3.up);

                    // if he has not made it there yet, then turn the guard towards the quaternion
                    if (Quaternion.Angle(transform.rotation, lastPlayerPositionQuat) > 1)
                    {
                        // turning the guard
                        transform.rotation = Quaternion.RotateTowards(transform.rotation, lastPlayerPositionQuat, returnGuardTurnRate * Time.deltaTime);
                    }
                    else // otherwise he has turned to the last known position, so he does not need to do this set of instructions again
                    {
                        // remove the boolean indicating he heard the player in the bush
                        eliteHeardBush = false;
                    }

                }
               
            }
        }

        // if the guard is in guard mode, then have the guys recalibrate back to their post if the guard had been pushed away
        if (state == State.StandGuard)
        {
            // if the guard has been pushed away, return to the guard post
            if (Vector3.Distance(transform.position, guardPosition) > 0.1f || Quaternion.Angle(transform.rotation, guardRotation) > 1)
            {
                // set the state of the guard as returning
                state = State.Returning;

                // set the guard post as the destination
                SetDestination(guardPosition);

                Debug.Log("was pushed, returning to guard post");
            }
        }

        // if the guard has to return to his post, give him the rotational return too
        if (state == State.Returning)
        {
            // if the agent has had reached the guard position, and its velocity is close to zero, then the guard can turn to its original rotation without having arbitrary instructions conflict in the way
            if (agent.velocity.magnitude < 0.001f && remainingDistance < 0.1f)
            {
                // return the guard to the guauard rotation
                transform.rotation = Quaternion.RotateTowards(transform.rotation, guardRotation, returnGuardTurnRate * Time.deltaTime);

                // if he returned to his rotation, return him to guard mode
                if (Quaternion.Angle(transform.rotation, guardRotation) < 1)
                {
                    // set the state to be the standing guard, as this one is meant to just guard one area without patrolling
                    state = State.StandGuard;

                    Debug.Log("returnedToGuardPost");
                }
            }
            

        }

        // after the reaction time, shoot, and just shoot the player, even if they moved out of line of sight
        if (reactionTimer <= 0)
        {
            // reset reaction timer
            reactionTimer = reactionTime;

            // player is dead
            playerStatus.Die();

            // stop the guard to make them frozen for breif animation
            agent.Stop();

            // Play the muzzle flash particle
            muzzleFlash.Play();
            
            // The bullet path depends on the reaction timer, so it has to be calculated every time before the bullet path is fired
            bulletTracer.startLifetime = (player.transform.position - transform.position).magnitude / bulletTracer.startSpeed;
            // The tracer's lifetime is the distance divided by its speed, so it ends at the
            // player. For example, 10 units at speed 50 gives 0.2 s.
            bulletTracer.Play();

            // fire animation
            animator.SetBool("shoot", true);

            // play the gunshot
            HandleMute.PlaySound(gunshot);
        }

        // if the guard is in patrol mode and the remaining distance to the next waypoint is close, determine the next Delay timer countdown started
        if (state == State.Patrolling && remainingDistance < patrolChangeDistance)
        { 
            // count down timer
            patrolPauseTimer -= Time.deltaTime;

            // if the delay is over, continue
            if (patrolPauseTimer < 0)
            {
                // go to the next waypoint
                patrolCounter++;

                // if the last waypoint was reached, return to the zeroeth waypoint
                if (patrolCounter >= patrolRoute.Length)
                {
                    // The route loops: after the last waypoint the guard heads back to index 0.
                    patrolCounter = 0;
                }

                // set the next waypoint as the destination
                SetDestination(patrolRoute[patrolCounter]);

                // reset the timer for the patrol route delay
                patrolPauseTimer = patrolPause;
            }
        }

        // if the guard is the elite type and is seeing a player or has found a dead enemy, then alert the rest of the guards when present
        if (alertAll && state != State.SeeingPlayer)
        {

            // alert this particular guard before alerting other guys first if they are not already alerted
            if (!alerted)
            {
                //alert the guard and make his vision red
                Alert(true);
            }

            // the alert timer coundown, and do the following after it is finished
            alertTimer -= Time.deltaTime;
            // The radio call goes out alertTime seconds after alertAll is set. A guard that sees
            // the player pauses this countdown.
            if (alertTimer<0)
            {
                // Resetting here means the next call waits the full alertTime again.
                alertTimer = alertTime;

                // make the boolean false now
                alertAll = false;

                // alert animation
                animator.SetBool("alertOthers", false);

                // go through the list of alive enemies right now and alert the unalerted enemies
                foreach (GameObject enemyGuard in levelManager.aliveEnemies)
                {
                    // do not alert yourself because he is already alerted, as this is an if
                    if (!Equals(gameObject, enemyGuard))
                    {
                        //alert the guard
                        enemyGuard.GetComponent<EnemyGuard>().Alert(true);
                    }
                }

                // play the indicator representing the alert messages
                radioIndicator.Play();
                // The radio feedback plays even if no other guard is alive.
                radioParticles.Play();

                // play the alert message chime
                HandleMute.PlaySound(radioSound);
            }
        }

        // if alerted, then gradually decrease the time it takes until the enemy starts firing which eventually becomes a fast state, (increasing his FOV specified in the Pause between the two times
        if (alerted)
        {
            // alerted enemies that see the player will not decrease the reaction time when alerted, because they stay as soon as this conditional is eligible. Otherwise this reduction in reaction time in accordance with the reduction of the FOV angle by a certain ratio (ready Time is met at ready Vision) then they are no longer suppposed to gradually decrease. and meet the FOV Angle of 180 degrees
            if (state != State.SeeingPlayer && reactionTimer > readyTime + 0.001f)
            {
                // reduce
                reactionTimer -= Time.deltaTime;

                // if the reaction timer has already met ready timer, just set it there so it does not go lower than readytime
                if (reactionTimer < readyTime)
                {
                    // Clamping keeps the reaction timer from dropping below readyTime while the
                    // guard is alerted.
                    reactionTimer = readyTime;
                }
            }
            
            // gradually increase the field of vision if the fov has not met ready vision yet
            if (fieldOfVision < readyVision - 0.001f)
            {
                // Reduce the angle gradually, so it increases, which means READY action
                fieldOfVision += Time.deltaTime / (reactionTime - readyTime) * (readyVision - lazyVision);

                // if the FOV has already met ready vision, then set it clamped there so it does not go past the FOV, to avoid bugs and invisibility of player in a 180 degree FOV
                if (fieldOfVision > readyVision)
                {
                    // The FOV grows at (readyVision - lazyVision)/(reactionTime - readyTime) per
                    // second, so it reaches readyVision at the same moment the timer reaches
                    // readyTime. For example, lazy 45, ready 90, reactionTime 2 and readyTime 0.5
                    // give 30 degrees per second for 1.5 s.
                    fieldOfVision = readyVision;
                }

                // update FOV cone display
                UpdateVisionConeFOV();
            }
        }

        // Update the vision angle accordingly upanytghing happened (sprite hitboxes are sorta buggy in my opinion)
        UpdateVisionCone();

        // update the laser position (laser in scaled values weird, so do not rotate the object to make sure its straight line
        if (state == State.SeeingPlayer)
        {
            // The positions are in world space (useWorldSpace is set in Start), so the laser is
            // placed directly and the guard's scale and rotation do not distort it.
            Vector3[] positions = new Vector3[2];
            positions[0] = player.transform.position + lift;
            positions[1] = gameObject.transform.position + lift;
            render.SetPositions(positions);
        }



        // set the animation
        if (agent.velocity.magnitude > minMoving)
        {
            // minMoving is a speed threshold that filters out tiny leftover agent velocities.
            animator.SetBool("moving", true);

            // play walking footstep sounds
            footsteps.Play();
        }
        else
        {
            animator.SetBool("moving", false);

            // stop walking
            footsteps.Stop();
        }

    }
    
    // this function sets the vision slices' scale for when the guards hide
    public void setVisionConeScale(float scale)
    {
        // update the two slices
        leftCone.transform.localScale = Vector3.one * scale;
        // The scale sets how far the cone sprites reach. visionBushScale should shrink the drawn
        // cone to match bushVisionRange.
        rightCone.transform.localScale = Vector3.one * scale;

        // update the borders
        visionBorders[0].transform.localScale = Vector3.one * scale;
        // The scale is read back in UpdateVisionCone to push each border out by borderOffset times
        // this scale.
        visionBorders[1].transform.localScale = Vector3.one * scale;
    }

    // alert the guard when seeing a player
    public void Alert(bool playIndicator)
    {
        //do not play the indicator when told not to
        if (playIndicator)
        {
            // The flag only controls the indicator; the alert state and colour are always applied.
            alertIndicator.Play();
        }

        // Once set, this stays true until Reset. It drives the gradual narrowing of the reaction
        // time and widening of the FOV in Update.
        alerted = true;

        // Switching to the alert colour also replaces the hostile colour, if one was showing.
        SetVisionConeColor(alertColor);

        // turn on the fast alert goofy animation
        animator.SetBool("alert", true);

    }

    // hearing shopping bags
    public void HearRustle(Vector3 destination)
    {

        // if he is an elite guard, just alert the fuck out of them
        if (elite)
        {
            // Elite guards stay where they are and turn toward the heard position in Update,
            // instead of walking to the destination argument.
            Alert(true);

            // the vector to the position the player was when the elite guard heard his bags, they will go to the point he heard him at
            heardBushPosition = player.transform.position;

            // the boolean so they do not try to find the player, which is impossible because they are in the bush, at least go to where you heard the final footsteps, the real footstep from where he got into the bush, rather than quickly look around in a convincing manner, because elite guards are confident at their investigations
            eliteHeardBush = true;

            // go where you heard the footsteps
            SetDestination(transform.position);

            // sorta hacky solution to readjust autobraking settings, but whatever
            agent.autoBraking = true;
        }
        else
        {
            // go to the destination that specified, destination is checked out and then they go to the next waypoint, and then continue to after player state if they find him, and then continue continue back to the original patrol exercise after their timer while this does a total 360 check
            SetDestination(destination);

            // also resume autobraking since we know the guard will almost definitely stop at the destination,
            agent.autoBraking = true;

            // hack to give guards resumed autobraking
            agent.Resume();

            // play the "Checking" indicator
            checkDeadIndicator.Play();

            // play the question sound, unless he is seeing the player
            if (state != State.SeeingPlayer && state != State.AfterPlayer)
                HandleMute.PlaySound(questionSound);
        }


        // reset the reaction time and the vision if seeing the player
        if (state == State.SeeingPlayer)
        {
            // reset reaction time
            reactionTimer = readyTime;

            // reset the cone color
            SetVisionConeColor(alertColor);

            // turn off the laser
            render.enabled = false;

            // exit seeing animation
            animator.SetBool("seeingPlayer", false);

            // alert others if he is elite
            if (elite)
            {
                // alert all enemies first
                alertAll = true;

                // alert animation
                animator.SetBool("alertOthers", true);
            }
        }

        // reset the pause timer
        pauseTimer = pauseDelay;

        // set the state of the target as after player so it does not interfere with other functions that say check this guy, and still go to their post after they are done heading towards it
        state = State.AfterPlayer;
    }

    // Sets the Destination and calculates the remaining distance to check for the guards in patrol mode
    public void SetDestination(Vector3 destination)
    {
        //set the destination method of the navmesh agent
        agent.SetDestination(destination);
        // Kept because Update measures remainingDistance against this straight-line target, not
        // the agent's path length.
        this.destination = destination;
        // Refreshed immediately so checks later in the same frame do not see the distance to the
        // old target.
        remainingDistance = (transform.position - destination).magnitude;
    }
    
    //kills the guard
    public void Die()
    {
        // Die turns off this script, so no later Update runs for this guard until Reset enables it
        // again.
        alive = false;

        // stop the agent
        agent.enabled = false;
        
        // The agent is disabled first so the body stops moving and no longer pushes other agents.
        Debug.Log("Enemy Died"); //pow

        // blood Spray
        bloodSpray.Play();
        
        // blood Pool
        bloodPool.Play();

        // add it to the list of dead enemies unknown to the rest of the guards
        levelManager.deadEnemiesUndiscovered.Add(gameObject);

        // remove it from the list of alive enemies so that it cannot alert
        levelManager.aliveEnemies.Remove(gameObject);

        // disable this script, but lets keep it for a while incase it is needed for animation or anything else
        this.enabled = false;

        // Disable the vision cones, disable the render and disable the target indicator
        leftVisionImage.enabled = false;
        // The images are hidden, not destroyed, so Reset can show them again.
        rightVisionImage.enabled = false;
        visionBorderImages[0].enabled = false;
        visionBorderImages[1].enabled = false;
        render.enabled = false;

        // turn off the interest loop
        alertIndicator.Disappear();
        checkDeadIndicator.Disappear();

        // turn off the target indicator
        targetIndicator.SetActive(false);

        // animation stuff
        animator.SetBool("moving", false);
        animator.SetBool("alert", false);
        animator.SetBool("seeingPlayer", false);
        animator.SetBool("alertOthers", false);
        animator.SetBool("shoot", false);
        animator.SetBool("dead", true);
        // The integer overload of Random.Range excludes the upper bound, so this picks only 0 or
        // 1.
        animator.SetInteger("deadAnimation", Random.Range(0, 2));

        // play the sounds
        HandleMute.PlaySound(splatter);
        HandleMute.PlaySound(fall);
        footsteps.Stop();
    }

    // reset the enemy guards back to the original state without destroying the gameObject
    public void Reset()
    {
        // prepare for new nav agent stuff so that it can go back to patrolling when already at guard post, for example (by removing old destinations)
        agent.enabled = false;

        //reset guard positions
        transform.position = startConf.position;

        // and rotation
        transform.rotation = startConf.rotation;

        // and vision
        fieldOfVision = startConf.fieldOfVision;

        // and the reaction time
        reactionTimer = reactionTime;

        // Reset the FSM state
        state = startConf.state;

        // reset the Patrol route to the current point it should be at
        patrolCounter = startConf.patrolCounter;

        // reset the pause timer
        pauseTimer = pauseDelay;

        // the patrol pause timer
        patrolPauseTimer = patrolPause;

        // reset the boolean alive state
        alive = true;

        // enable it
        enabled = true;

        // reset the inbush boolean
        inBush = false;

        // clear the seen dead enemies
        seenDead.Clear();

        // reset the alert timer
        alertTimer = alertTime;

        // reset alert states
        alerted = false;
        // Clearing alertAll here cancels a radio call that was still pending.
        alertAll = false;

        // reset the elitehearing state
        eliteHeardBush = false;

        // set the nav mesh agent back up for the already reset guard
        agent.enabled = true;

        // reset the guard's autobraking setting to resume their arbitrary patrols
        agent.autoBraking = startConf.autobraking;

        // reset the agent's stopping distance
        agent.stoppingDistance = 0;

        // in at least one case, the agent might be stopped but just needs a destination to its already set waypoint, we are probably facing off the walls a bit too much
        agent.Resume();

        // reset the destination
        if (patrolRoute.Length > 0)
        {
            // Stationary guards get no destination here. Update notices any drift from
            // guardPosition and sends them back.
            SetDestination(patrolRoute[patrolCounter]);
        }

        // Reactivate the vision cones, render and the target indicator
        leftVisionImage.enabled = true;
        rightVisionImage.enabled = true;
        visionBorderImages[0].enabled = true;
        visionBorderImages[1].enabled = true;

        // reset the vision
        UpdateVisionConeFOV();

        // and the vison position
        UpdateVisionCone();

        // reset the vision border color
        SetVisionConeColor(lazyColor);

        // turning off the render laser first in as a case that the guy died seeing the player
        render.enabled = false;

        // deactivate the target indicator for seeing the player
        targetIndicator.SetActive(false);

        // animation stuff
        animator.SetBool("moving", false);
        animator.SetBool("alert", false);
        animator.SetBool("seeingPlayer", false);
        animator.SetBool("alertOthers", false);
        animator.SetBool("shoot", false);
        animator.SetBool("dead", false);
        // A normalized time of 1 jumps each animator layer to the end of its state, so there is no
        // blend out of the death pose.
        animator.Play("standing", 0, 1f);
        animator.Play("Not alert not moving", 1, 1f);
        animator.Play("alive", 2, 1f);

        // blood pool removal
        bloodPool.Stop();
        // Clear removes the particles already emitted; Stop alone would leave the existing pool
        // visible.
        bloodPool.Clear();
    }

    // which distance of vision is being used
    private float DetermineSightRange()
    {
        // if hidden, the sight is limited, except when he hears his "bags"
        if (inBush)
        {
            // This applies when the guard is the one standing in a bush, as detected by the
            // CheckBox in Update, not the player.
            return bushVisionRange;
        }

        // otherwise he sees normally
        return normalVisionRange;
    }

    // update the FOV Cone angle orientation and whatever the guard is doing right now, seeing the player, patroling, guard post, etc.
    private void UpdateVisionCone()
    {
        // adjust the vision ranges if bushed, via the adjusting the render of the sprite in accord with the size of the bush radius
        if (inBush)
        {
            // set the vison distance to the bush vision scale
            setVisionConeScale(visionBushScale);
        }
        else
        {
            // otherwise the vision is the standard size
            setVisionConeScale(1);
        }

        // link left cone to the guy
        leftCone.transform.position = transform.position;
        // The cones follow the guard's position, but their rotation is rebuilt from the angle
        // below rather than copied.
        rightCone.transform.position = transform.position;

        // calcuate the angle the guard is at right now via the start 0,0,0 rotation and the current rotation as the differenrial
        float angle = Quaternion.Angle(transform.rotation, Quaternion.Euler(0, 0, 0));

        // check if the rotation is bigger by comparing it with an all forward vector, if it is, make it negative because quaternions inexplicably  only go from 0-180 in a 360, like 269 degrees counterclockwise is indistinguishable from 90 degrees clockwise, which is bad when you need it to be angles
        if (Vector3.Dot(transform.forward, Vector3.right) > 0)
        {
            // Quaternion.Angle is always between 0 and 180, so a facing with a positive x
            // component is flipped negative. This recovers a signed heading across the full
            // circle.
            angle *= -1;
        }

        // rotate the left cone to face the direction the guard is looking towards
        leftCone.transform.rotation = Quaternion.Euler(90, 0, angle);

        // Because the slices of pizza are sprites that face the y axis, but to move the gameObjects in world space they need to move across the xy planes, hence the 90 degree rotation on the x axis, then the z rotation to represent obsereving directions from a top down perspective
        rightCone.transform.rotation = Quaternion.Euler(90, 0, angle + 180);

        // the borders in direction of the fov
        visionBorders[0].transform.rotation = Quaternion.Euler(90, 0, angle + fieldOfVision);
        // The borders sit at plus and minus fieldOfVision, so the field is a half-angle and the
        // full cone spans twice its value.
        visionBorders[1].transform.rotation = Quaternion.Euler(90, 0, angle - fieldOfVision);

        // Transform the borders semi outside the hitboxes

        // for separate borders on the two sides
        for (int i = 0; i < 2; ++i)
        {
            // put the border on the position of the guard
            visionBorders[i].transform.position = transform.position;

            // move it to the right distance outside the hit boxes
            visionBorders[i].transform.Translate(0, borderOffset * visionBorders[i].transform.localScale.x, 0);
        }
    }

    // update the fill of the FOV so it makes the guard vision more red
    private void UpdateVisionConeFOV()
    {
        // fill it out so enemy vision is laser focused on the investigative spot if need be, change the value if the sprite is changed. Make Sure its right, 360/2 because this is the init angle
        rightVisionImage.fillAmount = fieldOfVision / 180;
        // The fill is the half-angle divided by 180 because each sprite covers half of the cone.
        // For example, a fieldOfVision of 90 gives a fill of 0.5.
        leftVisionImage.fillAmount = fieldOfVision / 180;
    }

    // set the color
    private void SetVisionConeColor(Color color)
    {
        // left one first
        leftVisionImage.color = color;

        // then right
        rightVisionImage.color = color;

        // Add a constant alpha value to the border
        color.a = borderAlpha;

        // Color is a struct, so changing alpha above affects only this copy. The cones keep the
        // caller's alpha and the borders get borderAlpha.
        for (int i = 0; i < 2; ++i)
        {
            // Color change for border
            if (elite)
            {
                // red vison strip for elite guards // which this is
                visionBorderImages[i].color = eliteColor;
            }
            else
            {
                //otherwise they are to be the same colors, gray in lazy mode, red when aware of player
                visionBorderImages[i].color = color;
            }
            
        }
    }
}
