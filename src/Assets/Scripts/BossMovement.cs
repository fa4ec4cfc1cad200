using UnityEngine;

[System.Serializable]
public class BossMovement : MonoBehaviour {

	public float enemySpeed;
	public GameObject[] enemies;
	Transform myTransform;
	Vector2 enemyWiggle;
	Vector3 initPos;
	double initTime;
	bool testXX = true;

	// called when the object is awaken
	void Awake () {

		myTransform = transform;
		initPos = myTransform.position;
		initTime = Time.time;
		enemyWiggle.y = 0.5f;

		// Spawns an escort every 2 seconds, starting after 2 seconds.
		InvokeRepeating("MakeEnemyChildren", 2, 2);

	}

	// called every frame
	void Update () {

		if ((GameController.settingsTilt && GameController.calibratedHorizontal) || GameController.settingsTilt == false) { // If settings tilt is off, or if it's on and the user has calibrated the device

			if (GameController.screenOrientationIsWide) {
				enemyWiggle.x = 4;
			}else {
				enemyWiggle.x = 1;
			}

			// Swings x between initPos.x - w and initPos.x + w. With w = 4 that is 4 units either
			// side of the start.
			float myPos = initPos.x - enemyWiggle.x + 2*Mathf.PingPong(Time.time * enemySpeed, enemyWiggle.x);
			myTransform.position = new Vector3(myPos, myTransform.position.y, myTransform.position.z);

			// For the first 3.4 seconds the boss advances toward -z at 2 units per second while
			// initPos.z follows it. After that it bobs up to 0.5 beyond that resting z.
			if (Time.time < initTime+3.4f){
				var myZ = myTransform.position.z-2*Time.deltaTime;
				myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, myZ);
				initPos.z = myTransform.position.z;
			}else {
				var myZ = initPos.z + Mathf.PingPong(Time.time * enemySpeed/3, enemyWiggle.y);
				myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, myZ);
			}

		}

	}

	void MakeEnemyChildren () {
		// Escorts stop at game over or once boss health is 5 or less. Random.Range(0, 3) picks
		// from the first three entries, so the array needs at least three.
		if (!GameController.gameOver && BossCollision.health > 5) {
			Instantiate(enemies[Random.Range(0, 3)], new Vector3(myTransform.position.x-1.4f, myTransform.position.y, myTransform.position.z+1), GameController.enemiesRotationVector); // spawns an escort enemy next to the boss
		}
	}

}
