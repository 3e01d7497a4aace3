/*
 * Moves a sprite toward target at speed units per second while spinning 60 × speed degrees per
 * second. On arrival it snaps to the target, hides the sprite, then waits for the TrailRenderer's
 * time so the trail fades out before the object is destroyed.
 */
using UnityEngine;

public class ThrownShuriken : MonoBehaviour {

    public float  speed;
    public Vector3 target;
    float timer;
    bool hit;
	void Start () {
        hit = false;
        timer = GetComponent<TrailRenderer>().time;
	}
	
	void Update () {
        if (hit) {
            timer -= Time.deltaTime;
            if (timer < 0)
                Destroy(gameObject);
        } else {
            Vector3 lookAtVel = target - transform.position;
            // Moves a full step only while the remaining distance is larger than one frame's
            // travel, which prevents overshooting. For example, speed 10 at 0.02 s per frame
            // covers 0.2 units a frame, and anything closer than that snaps.
            if (lookAtVel.magnitude > speed * Time.deltaTime) {
                transform.position = transform.position + lookAtVel.normalized * speed * Time.deltaTime;
                transform.Rotate(0, 0, 60 * speed * Time.deltaTime);
            } else {
                transform.position = target;
                hit = true;
                GetComponent<SpriteRenderer>().enabled = false;

                
            }
        }
        
	}
    public void SetTarget(Vector3 position) {
        target = position;
    }
}
