/*
 * Fires the player's lasers. Update checks permission, tilt calibration and pause, then
 * rate-limits shots and starts the Fire coroutine. Fire reads seven muzzle markers, spawns the
 * pattern for the static laserType through InstantiateLaser, and plays one to three shot sounds
 * 0.1 s apart. PowerUpLaser raises laserType up to 6. Being static, that level is shared by every
 * FireScript and read by Enemy2Collision.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FireScript : MonoBehaviour {
	public GameObject laserObj;
	public GameObject fireSound;
	[NonSerialized]
	public static int laserType; // 0 = Single, 1 = Double, 2 = Triple, 3 = Triple ugnekrypciai, 4 = Triple ugnekrypciai + 3 uzpakal, 5 = Triple ugnekrypciai + 3 uzpakal + 2 pasukti triple'ids, 6 = Triple ugnekrypciai + 3 uzpakal + 2 pasukti triple'ids gilyn
	[NonSerialized]
	public static bool youAreAllowedToFire = true;

	private Transform myTransform;
	private GameObject gameControllerGameObject;
	private GameController gameController;
	private float maxFireFreq;
	private float lastShot;
	/// <summary>
	/// Degrees added to or taken from the ship's pitch so that neighbouring lasers fan out
	/// slightly.
	/// </summary>
	private int laser3DOrientationDifferenceValue = 1;
	private GameObject shipLaserPositionMiddleObject;
	private GameObject shipLaserPositionLeft1Object;
	private GameObject shipLaserPositionLeft2Object;
	private GameObject shipLaserPositionLeft3Object;
	private GameObject shipLaserPositionRight1Object;
	private GameObject shipLaserPositionRight2Object;
	private GameObject shipLaserPositionRight3Object;
	private Vector3 shipLaserPositionMiddle;
	private Vector3 shipLaserPositionLeft1;
	private Vector3 shipLaserPositionLeft2;
	private Vector3 shipLaserPositionLeft3;
	private Vector3 shipLaserPositionRight1;
	private Vector3 shipLaserPositionRight2;
	private Vector3 shipLaserPositionRight3;
	/// <summary>
	/// Added to each muzzle's x and taken from its z before spawning.
	/// </summary>
	private float fireXOffset = 0.03f;
	private float fireZOffset = 0.05f;
	private AudioSource fireSoundAudioSource;

	public void Awake() {
		myTransform = transform;
		// gameController stays null when no object of that name exists; it is only used in the
		// "Game" scene.
		gameControllerGameObject = GameObject.Find("GameController");
		if(gameControllerGameObject) {
			gameController = (GameController)gameControllerGameObject.GetComponent(typeof(GameController));
		}
		// Fire reads each marker's transform, so all seven must exist in the scene.
		shipLaserPositionMiddleObject = GameObject.Find("ShipLaserPositionMiddle");
		shipLaserPositionLeft1Object = GameObject.Find("ShipLaserPositionLeft1");
		shipLaserPositionLeft2Object = GameObject.Find("ShipLaserPositionLeft2");
		shipLaserPositionLeft3Object = GameObject.Find("ShipLaserPositionLeft3");
		shipLaserPositionRight1Object = GameObject.Find("ShipLaserPositionRight1");
		shipLaserPositionRight2Object = GameObject.Find("ShipLaserPositionRight2");
		shipLaserPositionRight3Object = GameObject.Find("ShipLaserPositionRight3");

		fireSoundAudioSource = (AudioSource) fireSound.GetComponent(typeof(AudioSource));
		// In the "Game" scene sound goes through GameController.PlaySound, so the prefab must not
		// play by itself. Elsewhere each spawned fireSound clone plays as it is created.
		if(Application.loadedLevelName == "Game") {
			fireSoundAudioSource.playOnAwake = false;
		} else {
			fireSoundAudioSource.playOnAwake = true;
		}
	}

	public void Update() {
		if(youAreAllowedToFire) {
			// With tilt control on, firing waits for calibration, except in "FirstScene".
			if(GameController.settingsTilt && (GameController.calibratedHorizontal || Application.loadedLevelName == "FirstScene") || !GameController.settingsTilt) {
				bool fire = false;
				if(GameController.gameIsPaused == false) {
					// Holding the button, or autofire in "Game", allows a shot every 0.6 s.
					if(Input.GetButton("Fire1") || (GameController.settingsAutoFire && (Application.loadedLevelName == "Game"))) {
						maxFireFreq = 0.6f;
						fire = true;
					}
					// On the release frame GetButton is already false, so a tap may fire again
					// after only 0.3 s. For example, a release 0.35 s after the last shot fires at
					// once.
					if(Input.GetButtonUp("Fire1")) {
						maxFireFreq = 0.3f;
						fire = true;
					}
					// Strictly more than maxFireFreq must have passed since lastShot.
					if(fire && !(Time.time <= lastShot + maxFireFreq)) {
						StartCoroutine(Fire());
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine only so the repeated sounds can wait; all lasers spawn on its first
	/// frame.
	/// </summary>
	public IEnumerator Fire() {
		// Set at the start so the rate limit counts from the shot, not from after the sound
		// delays.
		lastShot = Time.time;

      	// Positions are read fresh each shot so the lasers follow the ship.
      	shipLaserPositionMiddle = shipLaserPositionMiddleObject.transform.position;
      	shipLaserPositionLeft1 = shipLaserPositionLeft1Object.transform.position;
      	shipLaserPositionLeft2 = shipLaserPositionLeft2Object.transform.position;
      	shipLaserPositionLeft3 = shipLaserPositionLeft3Object.transform.position;
      	shipLaserPositionRight1 = shipLaserPositionRight1Object.transform.position;
      	shipLaserPositionRight2 = shipLaserPositionRight2Object.transform.position;
      	shipLaserPositionRight3 = shipLaserPositionRight3Object.transform.position;

		shipLaserPositionMiddle = new Vector3(shipLaserPositionMiddle.x + fireXOffset, shipLaserPositionMiddle.y, shipLaserPositionMiddle.z - fireZOffset);
		shipLaserPositionLeft1 = new Vector3(shipLaserPositionLeft1.x + fireXOffset, shipLaserPositionLeft1.y, shipLaserPositionLeft1.z - fireZOffset);
		shipLaserPositionLeft2 = new Vector3(shipLaserPositionLeft2.x + fireXOffset, shipLaserPositionLeft2.y, shipLaserPositionLeft2.z - fireZOffset);
		shipLaserPositionLeft3 = new Vector3(shipLaserPositionLeft3.x + fireXOffset, shipLaserPositionLeft3.y, shipLaserPositionLeft3.z - fireZOffset);
		shipLaserPositionRight1 = new Vector3(shipLaserPositionRight1.x + fireXOffset, shipLaserPositionRight1.y, shipLaserPositionRight1.z - fireZOffset);
		shipLaserPositionRight2 = new Vector3(shipLaserPositionRight2.x + fireXOffset, shipLaserPositionRight2.y, shipLaserPositionRight2.z - fireZOffset);
		shipLaserPositionRight3 = new Vector3(shipLaserPositionRight3.x + fireXOffset, shipLaserPositionRight3.y, shipLaserPositionRight3.z - fireZOffset);

		// Laser counts: type 0 one, 1 two, 2 three, 3 five, 4 all seven markers, 5 nine, 6
		// thirteen. Any other value spawns none.
		if(laserType == 0) {
			InstantiateLaser(true, false, false, false, false, false, false, false, false);
		} else if(laserType == 1) {
			InstantiateLaser(false, true, false, false, true, false, false, false, false);
		} else if(laserType == 2) {
			InstantiateLaser(true, true, false, false, true, false, false, false, false);
		} else if(laserType == 3) {
			InstantiateLaser(true, true, true, false, true, true, false, false, false);
		} else if(laserType == 4) {
			InstantiateLaser(true, true, true, true, true, true, true, false, false);
		} else if(laserType == 5) {
			InstantiateLaser(true, true, true, true, true, true, true, true, false);
		} else if(laserType == 6) {
			InstantiateLaser(true, true, true, true, true, true, true, true, true);
		}

		if(GameController.settingsSounds) {
			if(Application.loadedLevelName == "Game") {
				// Types 5 and 6 repeat the sound two or three times, 0.1 s apart.
				if(laserType == 0 || laserType == 1 || laserType == 2 || laserType == 3 || laserType == 4) {
					gameController.PlaySound("playerFire", 0);
				} else if(laserType == 5) {
					gameController.PlaySound("playerFire", 0);
					yield return new WaitForSeconds(0.1f);
					gameController.PlaySound("playerFire", 0);
				} else if(laserType == 6) {
					gameController.PlaySound("playerFire", 0);
					yield return new WaitForSeconds(0.1f);
					gameController.PlaySound("playerFire", 0);
					yield return new WaitForSeconds(0.1f);
					gameController.PlaySound("playerFire", 0);
				}
			} else {
				// A random pitch is written to the prefab's source before each clone is made.
				fireSoundAudioSource.pitch = UnityEngine.Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
				if(laserType == 0 || laserType == 1 || laserType == 2 || laserType == 3 || laserType == 4) {
					Instantiate(fireSound, myTransform.position, myTransform.rotation);
				} else if(laserType == 5) {
					Instantiate(fireSound, myTransform.position, myTransform.rotation);
					yield return new WaitForSeconds(0.1f);
					Instantiate(fireSound, myTransform.position, myTransform.rotation);
				} else if(laserType == 6) {
					Instantiate(fireSound, myTransform.position, myTransform.rotation);
					yield return new WaitForSeconds(0.1f);
					Instantiate(fireSound, myTransform.position, myTransform.rotation);
					yield return new WaitForSeconds(0.1f);
					Instantiate(fireSound, myTransform.position, myTransform.rotation);
				}
			}
		}
	}

	/// <summary>
	/// Increments the shared laserType and clamps it to 0..6, so power-ups at 6 have no effect.
	/// </summary>
	public void PowerUpLaser() {
		laserType++;
		laserType = (int)Mathf.Clamp(laserType, 0, 6);
	}

	/// <summary>
	/// Each flag spawns one laser at its muzzle. The markers alternate one degree of pitch around
	/// the ship's x angle (middle +, L1 −, L2 +, L3 −, R1 −, R2 +, R3 −), with yaw and roll zeroed.
	/// </summary>
	public void InstantiateLaser(bool shipLaserPositionMiddleBool, bool shipLaserPositionLeft1Bool, bool shipLaserPositionLeft2Bool, bool shipLaserPositionLeft3Bool, bool shipLaserPositionRight1Bool, bool shipLaserPositionRight2Bool, bool shipLaserPositionRight3Bool, bool laserType5Bool, bool laserType6Bool) {
		if(shipLaserPositionMiddleBool) {
			Instantiate(laserObj, shipLaserPositionMiddle, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x + laser3DOrientationDifferenceValue, 0, 0)));
		}
		if(shipLaserPositionLeft1Bool) {
			Instantiate(laserObj, shipLaserPositionLeft1, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x - laser3DOrientationDifferenceValue, 0, 0)));
		}
		if(shipLaserPositionLeft2Bool) {
			Instantiate(laserObj, shipLaserPositionLeft2, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x + laser3DOrientationDifferenceValue, 0, 0)));
		}
		if(shipLaserPositionLeft3Bool) {
			Instantiate(laserObj, shipLaserPositionLeft3, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x - laser3DOrientationDifferenceValue, 0, 0)));
		}
		if(shipLaserPositionRight1Bool) {
			Instantiate(laserObj, shipLaserPositionRight1, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x - laser3DOrientationDifferenceValue, 0, 0)));
		}
		if(shipLaserPositionRight2Bool) {
			Instantiate(laserObj, shipLaserPositionRight2, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x + laser3DOrientationDifferenceValue, 0, 0)));
		}
		if(shipLaserPositionRight3Bool) {
			Instantiate(laserObj, shipLaserPositionRight3, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x - laser3DOrientationDifferenceValue, 0, 0)));
		}

		// Adds two lasers from the middle marker, yawed by -20° and +20°.
		if(laserType5Bool) {
			Instantiate(laserObj, shipLaserPositionMiddle, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x, -20, 0)));
			Instantiate(laserObj, shipLaserPositionMiddle, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x, 20, 0)));
		}

		// Adds four more from the middle at ±15° and ±30°; type 6 also sets the flag above, so its
		// pair is included.
		if(laserType6Bool) {
			Instantiate(laserObj, shipLaserPositionMiddle, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x, -30, 0)));
			Instantiate(laserObj, shipLaserPositionMiddle, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x, -15, 0)));
			Instantiate(laserObj, shipLaserPositionMiddle, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x, 15, 0)));
			Instantiate(laserObj, shipLaserPositionMiddle, Quaternion.Euler(new Vector3(myTransform.eulerAngles.x, 30, 0)));
		}
	}

}
