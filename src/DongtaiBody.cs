/*
 * Takes three seconds off the shared game clock the first time the car or the carrier hits this
 * body before a win, and plays the hit sound if sound is on; hasHit stops later hits from
 * counting.
 */
using UnityEngine;

public class DongtaiBody : MonoBehaviour {

	public AudioSource hitSound;
	
	private bool hasHit;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter (Collision collision) {
		if (!GameData.isWin && !hasHit) {
			if (collision.gameObject.name == "Car" || collision.gameObject.name == "Carrier") {
				GameData.gameTime -= 3;
				if (GameData.isOnSound) {
					hitSound.volume = GameData.soundValue;
					hitSound.Play();
				}
				hasHit = true;
			}
		}
	}
}
