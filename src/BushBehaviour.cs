/*
 * Marks the player as hidden while inside this trigger. When the player dashes inside it, it plays
 * the player's rustle sound and calls HearRustle with the player's position on each living
 * EnemyGuard within sphereRadius.
 */
using UnityEngine;

public class BushBehaviour : MonoBehaviour {

	public bool hiddenInBush;
	public GameObject player;
	public PlayerControls checkDash;
	public float sphereRadius;
	public EnemyGuard guard;
	private int enemyMask;

	void Start(){
		player = GameObject.Find("Player");
		checkDash = player.GetComponent<PlayerControls>();
		// The mask restricts the OverlapSphere check to colliders on the Enemy layer.
		enemyMask = LayerMask.GetMask("Enemy");
	}

	void Update () {
	}

	void OnTriggerStay(Collider coll){
		if (coll.gameObject == player){
			hiddenInBush = true;
			if (checkDash.dashing){ //dash rustle
				checkDash.playSoundIndicators(); 
				//alert nearby enemies to rustle
				Collider[] hitColliders = Physics.OverlapSphere(player.transform.position,sphereRadius,enemyMask);
				foreach(Collider curr in hitColliders){
					guard = curr.GetComponent<EnemyGuard>();
					if (guard.alive)
					guard.HearRustle(player.transform.position);
				}
			}
		}
	}

	void OnTriggerExit(Collider coll){
		if (coll.gameObject == player){
			hiddenInBush = false;
			Debug.Log("Left the bush.");
		}
	}


}
