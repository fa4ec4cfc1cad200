using UnityEngine;

[System.Serializable]
public class Enemy1Collision : MonoBehaviour {

	public int points;
	public GameObject pointsGui;
	public GameObject explosion;
	public GameObject explosionSound;
	Transform myTransform;
	GameController gameController;
	int probability;
	AudioSource explosionSoundAudioSource;
	bool destroyed; // by a laser: others that enter in the same step pass

	// Use this for initialization
	void Awake () {

		myTransform = transform;

		gameController =  (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));

		if (FireScript.laserType < 5 && GameController.level != 1) {
			// Drop probability is 10 with weaker lasers outside level 1, otherwise 5.
			probability = 10;
		}else {
			probability = 5;
		}

		explosionSoundAudioSource = (AudioSource)explosionSound.GetComponent(typeof(AudioSource));

	}

	// called when another object enters the trigger
	void OnTriggerEnter(Collider col) {
	
		if (col.gameObject.tag == "Laser" && !destroyed) { // if someone enters the trigger & is a Laser
			destroyed = true;

			// Level 1 kills give no score, leave the enemy count alone and always explode.
			if (GameController.level == 1) {
				Instantiate(explosion, myTransform.position, myTransform.rotation); // instantiates the explosion option inside Unity
			}else {
				// Kills on level 14 are not counted toward the stage end.
				if (GameController.level != 14) {
					GameController.totalEnemies --; // Minus 1 enemy to total enemy count for stage end
				}
				GameController.score += points; // adds the points to score
				// With lasers above type 3, the explosion shows only below 20 remaining enemies
				// and the popup only below 10. Weaker lasers always show both.
				if ((GameController.totalEnemies < 20 && FireScript.laserType > 3) || FireScript.laserType <= 3) { // creates a "+XX" statement for every success
					if ((GameController.totalEnemies < 10 && FireScript.laserType > 3) || FireScript.laserType <= 3) {
						var targetViewportVector = Camera.main.WorldToViewportPoint(myTransform.position);
						// The popup is placed in viewport coordinates with z set to 0.
						Instantiate(pointsGui, new Vector3(targetViewportVector.x, targetViewportVector.y, 0), Quaternion.identity);
					}
					Instantiate(explosion, myTransform.position, myTransform.rotation); // instantiates the explosion option inside Unity
				}
			}
			gameController.Drop (myTransform.position, probability); // Drop loot
			if (GameController.settingsSounds) {
				explosionSoundAudioSource.pitch = UnityEngine.Random.Range (GameController.randomPitchMin, GameController.randomPitchMax);
				Instantiate(explosionSound, myTransform.position, myTransform.rotation);
			}
			Destroy (col.gameObject); // Destroys the Laser
			Destroy (this.gameObject); // Destroys the Enemy
		}
	}

}
