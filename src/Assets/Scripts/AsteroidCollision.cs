/*
 * Handles everything that enters an asteroid's trigger: lasers, other asteroids, the main camera
 * and enemy rockets, and ignores anything else. Three outcomes are chosen in order. In
 * asteroid-rain mode 3 every hit only makes a spark. An asteroid, camera or rocket hit destroys
 * the asteroid outright without points. A laser hit takes one health, and at zero it scores,
 * explodes and asks GameController to drop loot. Unless the intruder is the camera, it is
 * destroyed afterwards. Sound is skipped when sounds are off. In busy rain modes with strong
 * lasers it plays on about half the hits.
 */
using UnityEngine;

[System.Serializable]
public class AsteroidCollision : MonoBehaviour {
	
	public int points=100;
	public int health=2;

	public GameObject spark;

	public GameObject smallExplosion;
	public GameObject bigExplosion;

	Transform myTransform;
	GameController gameController;

	public GameObject smallExplosionSound;
	public GameObject bigExplosionSound;
	/// <summary>
	/// This is a field, so a value set on an earlier hit stays until one of the branches below sets
	/// it again.
	/// </summary>
	int playExplosionSound=1;
	AudioSource smallExplosionSoundAudioSource;
	AudioSource bigExplosionSoundAudioSource;

	// Use this for initialization
	void Awake () {

		myTransform = transform;

		gameController =  (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));

		smallExplosionSoundAudioSource = (AudioSource)smallExplosionSound.GetComponent(typeof(AudioSource));
		bigExplosionSoundAudioSource = (AudioSource)bigExplosionSound.GetComponent(typeof(AudioSource));

	}

	// called when someone enters the trigger
	void OnTriggerEnter(Collider col) {
	
		if (col.gameObject.tag == "Laser" || col.gameObject.tag == "Asteroid" || col.gameObject.tag == "MainCamera" || col.gameObject.name == "Enemy3Rocket(Clone)") { // if a laser, an asteroid, the camera or an enemy rocket enters the trigger
			

			if (GameController.settingsSounds == false) {
				playExplosionSound = 0;
			}else if (GameController.asteroidRain == 2 || GameController.asteroidRain == 3 || GameController.asteroidRain == 4 || GameController.asteroidRain == 6) {
				if (FireScript.laserType > 3) {
					// Random.Range with ints excludes the upper bound, so this gives 0 or 1, a
					// coin flip.
					playExplosionSound = Random.Range(0,2);
				}
			}

			

			if (playExplosionSound != 0) {
				// The pitch is set on the prefabs' AudioSources before the sound objects are
				// instantiated below, so each spawned copy gets the new random pitch.
				smallExplosionSoundAudioSource.pitch = Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
				bigExplosionSoundAudioSource.pitch = Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
			}


			if (GameController.asteroidRain == 3) {
				Instantiate(spark, new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z-0.7f), myTransform.rotation); // instantiates the explosion option inside Unity
				if (playExplosionSound != 0) {
					Instantiate(smallExplosionSound, myTransform.position, myTransform.rotation);
				}
			}else if (col.gameObject.tag == "Asteroid" || col.gameObject.tag == "MainCamera" || col.gameObject.name == "Enemy3Rocket(Clone)") {
				Instantiate(bigExplosion, myTransform.position, myTransform.rotation); // instantiates the explosion option inside Unity
				if (playExplosionSound != 0) {
					Instantiate(bigExplosionSound, myTransform.position, myTransform.rotation);
				}
				Destroy (this.gameObject); // Destroys the Asteroid
				if (col.gameObject.tag == "MainCamera") {
					// Only a hit on the camera shakes it, through a coroutine run on
					// GameController.
					gameController.StartCoroutine(gameController.CameraShake(4, 0.5f, 50, 0.5f, false, false));
				}
			}else {
				health--;
				if (health == 0) { // just once: another laser in the same step takes health below 0
					if (GameController.level != 1) {
						// Level 1 gives no score for a destroyed asteroid.
						GameController.score += points;
					}
					Instantiate(bigExplosion, myTransform.position, Quaternion.identity); // instantiates the explosion option inside Unity
					if (playExplosionSound != 0) {
						Instantiate(bigExplosionSound, myTransform.position, myTransform.rotation);
					}
					Destroy (this.gameObject); // Destroys the Asteroid
					if (GameController.level == 1) {
						gameController.Drop (myTransform.position,2);
					}else {
						gameController.Drop (myTransform.position,3);
					}
				}else {
					Instantiate(smallExplosion, new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z-0.5f), myTransform.rotation); // instantiates the explosion option inside Unity
					if (playExplosionSound != 0) {
						Instantiate(smallExplosionSound, myTransform.position, myTransform.rotation);
					}
				}
			}
			// The camera is never destroyed. Every other intruder (laser, asteroid or rocket) is
			// removed, including in rain mode 3.
			if (col.gameObject.tag != "MainCamera") {
				Destroy (col.gameObject); // Destroys the Laser
			}
		}
	}

}
