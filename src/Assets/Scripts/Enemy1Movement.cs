/*
 * Moves one enemy each frame in a pattern picked by GameController.level and
 * GameController.randomMovement. Training levels 1 and 13 scroll it at a fixed speed and destroy
 * it once it leaves the screen. Modes 5 and 6 drift toward a random point that is re-picked every
 * 10 seconds. Mode 2 sways around the spawn point, and other modes first descend seven units in z
 * and then circle through Rotate. Nothing moves while tilt control is on but not yet calibrated.
 */
using System;
using UnityEngine;

[Serializable]
public class Enemy1Movement : MonoBehaviour {
	private Transform myTransform;
	private float enemySpeed;
	private Vector2 enemyWiggle;
	private int screenOrientationTmp;
	public Vector3 initPos;
	private float zRotatePosition;
	private float angle;
	private int radius;
	private bool justOnceRotateAction;
	private bool justOnceDecreaseHorizontalDistance;
	private float rotationSpeed;
	private float trainingLevelSpeed;
	private Vector3 enemyPositionInPixels;
	private int destroyOffset;
	private Vector3 randomDestination;
	[NonSerialized]
	public bool rotationStarted;

	/// <summary>
	/// Defaults: a one-unit circle radius, a training speed of one unit per second downward along
	/// local y, and a 20 pixel margin past the screen edge before the enemy is destroyed.
	/// </summary>
	public Enemy1Movement() {
		radius = 1;
		justOnceRotateAction = true;
		justOnceDecreaseHorizontalDistance = true;
		trainingLevelSpeed = -1.0f;
		destroyOffset = 20;
	}

	public void Awake() {
		myTransform = transform;
		initPos = myTransform.position;
		enemyWiggle.y = 0.5f;
		// Depth where the descent ends and circling begins, seven units below the spawn depth.
		zRotatePosition = initPos.z - 7;

		// Mode 2, modes 5 and 6, and the training levels never descend, so they start with
		// rotationStarted already set.
		if(GameController.randomMovement == 2 || GameController.randomMovement == 5 || GameController.randomMovement == 6 || GameController.level == 1 || GameController.level == 13) {
			rotationStarted = true;
		} else {
			rotationStarted = false;
		}
		
		if(GameController.randomMovement == 5 || GameController.randomMovement == 6) {
			// Picks a destination at once and then every 10 seconds.
			InvokeRepeating("SetRandomDestinationPoints", 0, 10);
		}
	}

	public void Update() {
		if((GameController.settingsTilt && GameController.calibratedHorizontal) || !GameController.settingsTilt) {
			if(GameController.level == 1 || GameController.level == 13) {
				myTransform.Translate(0, trainingLevelSpeed * Time.deltaTime, 0);
				enemyPositionInPixels = Camera.main.WorldToScreenPoint(myTransform.position);
				if((GameController.level == 1 && enemyPositionInPixels.y < -destroyOffset)
				|| (GameController.level == 13 && enemyPositionInPixels.y > Screen.height + destroyOffset)) {
					Destroy(gameObject);
				}
			} else {
				if(GameController.randomMovement == 5 || GameController.randomMovement == 6) {
					// In narrow orientation with the wide spawn grid, the destination is re-picked
					// once, on the first frame this case holds.
					if(!GameController.screenOrientationIsWide && GameController.wideSpawnGridUsed && justOnceDecreaseHorizontalDistance) {
						justOnceDecreaseHorizontalDistance = false;
						SetRandomDestinationPoints();
					}
					
					if(GameController.randomMovement == 5) {
						// With t equal to deltaTime the enemy covers that share of the remaining
						// gap each frame, about 1.7 percent at 60 fps, so it slows as it nears the
						// point.
						myTransform.position = Vector3.Lerp( myTransform.position, randomDestination, Time.deltaTime);
					} else {
						// Slerp treats both positions as vectors from the world origin, so the
						// height is pinned back afterwards.
						myTransform.position = Vector3.Slerp( myTransform.position, randomDestination, Time.deltaTime);
						myTransform.position = new Vector3(myTransform.position.x, GameController.optimalYHeightForObjects, myTransform.position.z);
					}
				} else {
					if(GameController.screenOrientationIsWide) {
						screenOrientationTmp = 2;
						enemyWiggle.x = 2 * screenOrientationTmp;
						rotationSpeed = 0.02f;
					} else {
						enemyWiggle.x = screenOrientationTmp = 1;
						rotationSpeed = 0.025f;
						if(GameController.wideSpawnGridUsed && justOnceDecreaseHorizontalDistance) {
							justOnceDecreaseHorizontalDistance = false;
							if(initPos.x > 0) {
								// Moves the spawn column toward the centre once: positive x shifts
								// left and any other x shifts right. initPos changes too, because
								// later patterns compute x from it.
								initPos.x = initPos.x - GameController.firstEnemyXCoordinateWideDifference;
								myTransform.position = new Vector3(myTransform.position.x - GameController.firstEnemyXCoordinateWideDifference, myTransform.position.y, myTransform.position.z);
							} else {
								initPos.x = initPos.x + GameController.firstEnemyXCoordinateWideDifference;
								myTransform.position = new Vector3(myTransform.position.x + GameController.firstEnemyXCoordinateWideDifference, myTransform.position.y, myTransform.position.z);
							}
						}
					}

					if(GameController.randomMovement == 2) { // Linijinis krypcios keitimas
						enemySpeed = 1;
						// Wide: x runs between initPos.x - 2 and initPos.x + 2. Narrow: x runs
						// between initPos.x - 1 and initPos.x. z runs between initPos.z - 0.5 and
						// initPos.z at a third of the speed, and both follow Time.time, not
						// deltaTime.
						myTransform.position = new Vector3(initPos.x - screenOrientationTmp + Mathf.PingPong(Time.time * enemySpeed, enemyWiggle.x), myTransform.position.y, myTransform.position.z);
						myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, initPos.z - enemyWiggle.y + Mathf.PingPong(Time.time * enemySpeed / 3, enemyWiggle.y));
					} else {
						enemySpeed = 2;
						if(!rotationStarted) {
							// Descends at 2 units per second until below zRotatePosition, and
							// return skips Rotate meanwhile.
							if(myTransform.position.z >= zRotatePosition) {
								myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z - enemySpeed * Time.deltaTime);
								return;
							}
						}
						rotationStarted = true;
						Rotate();
					}
				}
			}
		}
	}

	public void Rotate() {
		float X1 = 0;
		float Y1 = 0;
		if(justOnceRotateAction) {
			justOnceRotateAction = false;
			// angle starts at π/2 (acos 0), where cos is 0, so X1 starts at 0. Except in mode 4,
			// zRotatePosition then drops by radius·sin(π/2) = 1, so the first point sits at the
			// old zRotatePosition, where the descent stopped.
			angle = Mathf.Acos(0);
			if(GameController.randomMovement != 4) {
				zRotatePosition -= radius * Mathf.Sin(angle);
			}
		}

		X1 = screenOrientationTmp * radius * Mathf.Cos(angle);
		Y1 = radius * Mathf.Sin(angle);
		// Mode 3 moves only in z and mode 4 only in x; others trace an ellipse whose x radius is
		// screenOrientationTmp (2 wide, 1 narrow).
		if(GameController.randomMovement == 3) {
			myTransform.position = new Vector3(initPos.x, initPos.y, zRotatePosition + Y1);
		} else if(GameController.randomMovement == 4) {
			myTransform.position = new Vector3(initPos.x + X1, initPos.y, zRotatePosition); // z will stay at the zRotatePosition preset value
		} else {
			myTransform.position = new Vector3(initPos.x + X1, initPos.y, zRotatePosition + Y1);
		}
		// Wide: 0.02 × 57.3 ≈ 1.15 radians per second, one lap in about 5.5 s. Narrow: 0.025 gives
		// ≈ 1.43, about 4.4 s per lap.
		angle += rotationSpeed * Mathf.Rad2Deg * Time.deltaTime; // 1 radianas = 57.29578 laipsnius
	}

	/// <summary>
	/// x is within ±8.5 wide or ±3.3 narrow, z is between -1.5 and 5.5, and y is the shared object
	/// height.
	/// </summary>
	public void SetRandomDestinationPoints() {
		if(GameController.screenOrientationIsWide) {
			randomDestination = new Vector3(UnityEngine.Random.Range(-8.5f, 8.5f), GameController.optimalYHeightForObjects, UnityEngine.Random.Range(-1.5f, 5.5f));
		} else {
			randomDestination = new Vector3(UnityEngine.Random.Range(-3.3f, 3.3f), GameController.optimalYHeightForObjects, UnityEngine.Random.Range(-1.5f, 5.5f));
		}
	}

}
