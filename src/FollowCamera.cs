/*
 * Moves the camera toward a point behind the player once a start delay runs out, and lets a
 * two-finger pinch switch between that follow view and the position saved in Start. Pinching in
 * stops the player and disables its controls, and pinching out re-enables them. Start must run
 * before Update, which relies on the player and controls it looks up.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {
	private GameObject    player;
	public Transform      listener;
	public float          listenerDistance;
	public float          cameraDistance;
	public float          followSharpness;
	public float          startdelay;
	public bool           countDown;
	public Vector3        cameraPos;
	public bool camReset;
	private bool camIn;
	private PlayerControls controls;


	void Start () {
		player = GameObject.Find("Player");
		cameraPos = transform.position;
		camIn = true;
		controls = player.GetComponent<PlayerControls>();
		// Places the listener along the camera's local z axis, so with cameraDistance 10 and
		// listenerDistance 0.5 it sits 5 units ahead.
		listener.localPosition = new Vector3 (0.0f, 0.0f, cameraDistance * listenerDistance);
	}
	
	void Update () {

		if (!countDown) {
			if (startdelay > 0) {
				startdelay -= Time.deltaTime;
			} else {
				countDown = true;
			}
		}

		if (Input.touchCount == 2) {

			Touch touchZero = Input.GetTouch (0);
			Touch touchOne = Input.GetTouch (1);

			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

			// Positive when the fingers move closer; the 2-pixel margin and the camIn checks stop
			// one pinch from toggling back and forth.
			float diff = prevMagnitude - currentMagnitude;
			Debug.Log(diff);
			if(diff>2 && camIn){
				camIn = false;
				controls.enabled = false;
				player.GetComponent<NavMeshAgent>().Stop();
				player.GetComponent<Animator>().SetFloat("speed",0);
				controls.disableInputIndicators();
				controls.isDown = false;
				controls.Throwing(false);
			}
			if(diff<-2 && !camIn){
				camIn = true;
				controls.enabled = true;
			}
		}


		if (camReset) {
			transform.position = Vector3.Lerp (transform.position, cameraPos, followSharpness * Time.deltaTime);		
		}

		if (countDown && !camReset) {
			if (camIn) {
				// Targets cameraDistance units back from the player along the camera's forward
				// axis; a Lerp factor above 1 is clamped, so the camera snaps to the target.
				transform.position = Vector3.Lerp (transform.position, player.transform.position - transform.forward * cameraDistance, followSharpness * Time.deltaTime);		
			} else {
				transform.position = Vector3.Lerp (transform.position, cameraPos, followSharpness * Time.deltaTime);		
			}
		}
	}
	public void ResetCamera(){
		camReset = true;
		camIn = true;
	}

}
