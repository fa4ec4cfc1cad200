/*
 * Fires an enemy's shots at a randomized interval, and only once its Enemy1Movement reports
 * rotationStarted. Each attempt counts the objects tagged EnemyProjectile and fires only below
 * GameController.lasersInstantiatedMaxNb. Rocket enemies fire from their centre, turned 180
 * degrees. Other enemies fire a laser whose offset and direction depend on the level and on the
 * Level50 scene.
 */
using UnityEngine;

[System.Serializable]
public class Enemy1Fire : MonoBehaviour {

	public float fireFreq;
	public GameObject projectile;
	public bool isRocket;
	public Quaternion rotationVector;
	public Vector3 positionVector;
	Transform myTransform;
	GameController gameController;
	Enemy1Movement enemy1Movement;
	float lastShot;

	// total number of enemies lasers (excludding lasers that were destroyed by the player)
	GameObject[] totalEnemiesProjectilesArray;
	int totalEnemiesProjectilesArrayNb;

	// Use this for initialization
	void Awake () {

		myTransform = transform;

		gameController = (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
		// This requires an Enemy1Movement on the same object, because Update reads it every frame.
		enemy1Movement = (Enemy1Movement)gameObject.GetComponent(typeof(Enemy1Movement));

		// The configured interval is scaled by 0.8 to 1.2. For example, 2 seconds becomes 1.6 to
		// 2.4.
		fireFreq *= Random.Range (0.8f, 1.2f);

		lastShot = Time.time +  Random.Range (-fireFreq, 0);

	}
	
	// Update is called once per frame
	void Update () {

		if ((GameController.settingsTilt && GameController.calibratedHorizontal) || GameController.settingsTilt == false) { // If settings tilt is off, or if it's on and the user has calibrated the device

			if (Time.time > (lastShot + fireFreq) && enemy1Movement.rotationStarted) {
				Fire ();
			}
		}

	}

	public void Fire () {

		// The count scans the whole scene on every attempt. While at the cap, lastShot is not
		// updated, so Update retries every frame until a projectile disappears.
		totalEnemiesProjectilesArray = GameObject.FindGameObjectsWithTag("EnemyProjectile");
		totalEnemiesProjectilesArrayNb = totalEnemiesProjectilesArray.Length;

		if (totalEnemiesProjectilesArrayNb < GameController.lasersInstantiatedMaxNb) {
		
			lastShot = Time.time;

			// On level 13 lasers are turned 180 degrees and offset toward +x and +z. Otherwise
			// they keep identity rotation and are offset toward -x and -z.
			if (GameController.level == 13) {
				rotationVector = Quaternion.Euler(0, 180, 0);
				positionVector = new Vector3(myTransform.position.x+0.03f, myTransform.position.y, myTransform.position.z+0.2f);
			}else {
				rotationVector = Quaternion.identity;
				positionVector = new Vector3(myTransform.position.x-0.03f, myTransform.position.y, myTransform.position.z-0.2f);
			}

			if (isRocket) {
				// Rockets ignore the computed offset and rotation.
				Instantiate(projectile, myTransform.position, Quaternion.Euler(0, 180, 0));
				if (GameController.settingsSounds) {
					gameController.PlaySound("enemyRocket", 1);
				}
			}else {

				if (Application.loadedLevelName == "Level50") {
					// The Level50 scene turns lasers 180 degrees but keeps the default negative
					// offset, even on level 13.
					rotationVector = Quaternion.Euler(0, 180, 0);
					positionVector = new Vector3(myTransform.position.x-0.03f, myTransform.position.y, myTransform.position.z-0.2f);
				}

				Instantiate(projectile, positionVector, rotationVector);
				if (GameController.settingsSounds) {
					gameController.PlaySound("enemyFire", 1);
				}
			}

		}

	}
	
}
