/*
 * Delays the display of a shuriken reward. UpdateShurikensEffect stores the count, starts a
 * countdown from effectTime and enables the component. When the timer drops below zero, Update
 * shows the count, plays particles and sound, and swaps StartScreen's shuriken images for the gold
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnShurikenEffect : MonoBehaviour {

	private float timer;
	public float effectTime;
	public ParticleSystem shurikenParticles;
	public Text playerShurikenText;
	private int shurikens;
	public AudioSource shurikenSound;
	private StartScreen start;


	void Start(){
		start = GetComponentInParent<StartScreen>();
	}

	void Update(){
		timer -= Time.deltaTime;
		if (timer < 0f){
			playerShurikenText.text = string.Empty + shurikens;
			shurikenParticles.Play();
			// Disabling the component stops Update, so the reveal runs once per call.
			enabled = false;
			shurikenSound.Play();
			foreach (Image img in start.shurikensToShow){
				img.enabled = false;
			}
			start.shurikenGold.enabled = true;
		}

	}
	public void UpdateShurikensEffect(int shurikens){
		timer = effectTime;
		this.shurikens = shurikens;
		enabled = true;
	}
}
