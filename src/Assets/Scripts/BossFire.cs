/*
 * Fires the boss's guns. Every fireFreq seconds it spawns one projectile at each of four named
 * scene objects. The interval and first shot are randomized for each instance. Firing pauses while
 * tilt control is on but not yet calibrated.
 */
using UnityEngine;

[System.Serializable]
public class BossFire : MonoBehaviour {
	
	Transform myTransform;
	public GameObject projectile;
	public GameObject fireSound;
	float fireFreq = 1.5f;
	float lastShot;
	GameObject bossLaserPositionLeft1;
	GameObject bossLaserPositionLeft2;
	GameObject bossLaserPositionRight1;
	GameObject bossLaserPositionRight2;
	AudioSource fireSoundAudioSource;
	
	// Use this for initialization
	void Awake () {
		
		myTransform = transform;
		
		// The base 1.5 seconds becomes 1.2 to 1.8 seconds for this instance.
		fireFreq *= Random.Range(0.8f, 1.2f);
		// lastShot is backdated by up to one interval, so the first volley comes sooner and
		// differs between instances.
		lastShot = Time.time + Random.Range(-fireFreq, 0);

		// The gun positions are looked up by name once. They must exist in the scene when Awake
		// runs, because Fire reads their transforms.
		bossLaserPositionLeft1 = GameObject.Find("BossLaserPositionLeft1");
		bossLaserPositionLeft2 = GameObject.Find("BossLaserPositionLeft2");
		bossLaserPositionRight1 = GameObject.Find("BossLaserPositionRight1");
		bossLaserPositionRight2 = GameObject.Find("BossLaserPositionRight2");
		
		fireSoundAudioSource = (AudioSource)fireSound.GetComponent(typeof(AudioSource));
		
	}
	
	void Update () {

		if ((GameController.settingsTilt && GameController.calibratedHorizontal) || GameController.settingsTilt == false) { // If settings tilt is off, or if it's on and the user has calibrated the device
			if (Time.time > (lastShot + fireFreq)) {
				Fire ();
			}
		}

	}
	
	public void Fire () {
		
		Vector3 laserPositionVectorLeft1 = bossLaserPositionLeft1.transform.position;
		Vector3 laserPositionVectorLeft2 = bossLaserPositionLeft2.transform.position;
		Vector3 laserPositionVectorRight1 = bossLaserPositionRight1.transform.position;
		Vector3 laserPositionVectorRight2 = bossLaserPositionRight2.transform.position;
		
		lastShot = Time.time;
		Instantiate(projectile, laserPositionVectorLeft1, Quaternion.identity);
		Instantiate(projectile, laserPositionVectorLeft2, Quaternion.identity);
		Instantiate(projectile, laserPositionVectorRight1, Quaternion.identity);
		Instantiate(projectile, laserPositionVectorRight2, Quaternion.identity);
		if (GameController.settingsSounds) {
			// The pitch uses GameController's "Less" pitch range, set on the prefab's AudioSource
			// before the copy is spawned.
			fireSoundAudioSource.pitch = UnityEngine.Random.Range (GameController.randomPitchMinLess, GameController.randomPitchMaxLess);
			Instantiate(fireSound, myTransform.position, myTransform.rotation);
		}
		
	}
	
}
