using UnityEngine;

public class Spintest : MonoBehaviour 
{
    float strength;
    Vector3 offset;

	// Use this for initialization
	void Start () 
    {
        strength = 5;
        offset = new Vector3(2, 2, 2);
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Turns 1 degree per frame on each axis.
        transform.Rotate(1, 1, 1);
        // Scale swings between 1.5 and 2.5 (2 ± 0.5), with a period of 2π/5 ≈ 1.26 s.
        transform.localScale = new Vector3(Mathf.Sin(Time.time * strength) * 0.5f, Mathf.Sin(Time.time * strength) * 0.5f,
                                           Mathf.Sin(Time.time * strength) * 0.5f) + offset;
	}
}
