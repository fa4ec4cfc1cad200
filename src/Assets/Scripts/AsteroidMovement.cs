/*
 * Moves and spins asteroids and stars. In Awake it picks a speed from the asteroid-rain mode and
 * randomizes it. In Update it moves them and destroys them once they leave the view. On the
 * FirstScene they only spin in place.
 */
using UnityEngine;

[System.Serializable]
public class AsteroidMovement : MonoBehaviour {
	
	Transform myTransform;
	float speed;
	float rotateSpeed;
	float randomSpeedDelta;
	Vector3 asteroidPositionInPixels;
	int destroyOffset = -50;

	void Awake () {

		myTransform = transform;
		rotateSpeed = Random.Range(-60,60);

		if (GameController.asteroidRain == 2 || GameController.asteroidRain == 3 || GameController.asteroidRain == 4 || GameController.asteroidRain == 6) {
			speed = -3;
		}else if (GameController.asteroidRain == 5) {
			speed = -4;
		}else {
			speed = -1.2f;
		}
		if (gameObject.tag == "Star") {
			speed = -15;
		}
		if (GameController.asteroidRain != 3) {
			// In every mode except rain 3 the speed varies by up to a quarter of its size. For
			// example, -3 becomes a value between -3.75 and -2.25.
			randomSpeedDelta = speed/4;
			speed += Random.Range(-randomSpeedDelta, randomSpeedDelta);
		}

	}
		
	void Update () {

		if (Application.loadedLevelName == "FirstScene") {
			myTransform.Rotate(0, 0, Time.deltaTime*rotateSpeed);

		}else if ((GameController.settingsTilt && GameController.calibratedHorizontal) || GameController.settingsTilt == false) { // If settings tilt is off, or if it's on and the user has calibrated the device (otherwise asteroids would be self destroyed sometimes)

			// Rain 5 and stars travel along local y and are removed above world y 8. The others
			// travel along local z and are removed once they are 50 pixels below the screen's
			// bottom edge.
			if (GameController.asteroidRain == 5 || this.gameObject.tag == "Star") {
				myTransform.Translate(0, speed*Time.deltaTime, 0);
				myTransform.Rotate(0, Time.deltaTime*rotateSpeed, 0);
				if (myTransform.position.y > 8) {
					Destroy (this.gameObject);
				}
			}else {
				myTransform.Translate(0, 0, speed*Time.deltaTime);
				myTransform.Rotate(0, 0, Time.deltaTime*rotateSpeed);
				asteroidPositionInPixels = Camera.main.WorldToScreenPoint(myTransform.position);
				if (asteroidPositionInPixels.y < destroyOffset) {
					Destroy (this.gameObject);
				}
			}

		}

	}
	
}
