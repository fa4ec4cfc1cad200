/*
 * Reacts to laser hits on an enemy: each "Laser"-tagged trigger plays a pitched explosion sound,
 * removes the laser and costs one health. The hit that brings health to zero asks GameController
 * for a drop, updates score and enemy count, may show points, and destroys the enemy. Explosion
 * size follows whether the hit killed, and the laser level and remaining enemies decide whether an
 * explosion appears.
 */
using UnityEngine;

[System.Serializable]
public class Enemy2Collision : MonoBehaviour {
	public int points = 0;
	public GameObject pointsGui;
	public GameObject explosion;
	public GameObject explosionSound;
	/// <summary>
	/// Hits needed to kill; it must be at least 1, since from 0 the first hit gives -1 and the kill
	/// branch is never taken.
	/// </summary>
	public int health = 0;

	private Transform myTransform;
	private GameController gameController;
	private int probability;
	private AudioSource explosionSoundAudioSource;
	private ParticleEmitter explosionParticleEmitter;
	private float explosionParticleEmitterMinSizeSmall = 0.1f;
	private float explosionParticleEmitterMaxSizeSmall = 0.25f;
	private float explosionParticleEmitterMinSizeBig = 1f;
	private float explosionParticleEmitterMaxSizeBig = 1f;

	public void Awake() {
		myTransform = transform;
		gameController = (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
		// Value handed to Drop: 15 with laser types below 5 outside level 1, else 10.
		if(FireScript.laserType < 5 && GameController.level != 1) {
			probability = 15;
		} else {
			probability = 10;
		}
		
		explosionSoundAudioSource = (AudioSource) explosionSound.GetComponent(typeof(AudioSource));
		explosionParticleEmitter = (ParticleEmitter) explosion.GetComponent(typeof(ParticleEmitter));
	}

	public void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Laser") { // collision with laser
			if(GameController.settingsSounds) {
				// The pitch is set on the prefab's source so the new clone carries it.
				explosionSoundAudioSource.pitch = Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
				Instantiate(explosionSound, myTransform.position, myTransform.rotation);
			}
			Destroy(col.gameObject); // laser destroy
			health--;
			if(health == 0) { // just once: another laser in the same step takes health below 0
				gameController.Drop(myTransform.position, probability);
				
				if(GameController.level != 1) {
					if(GameController.level != 14) {
						GameController.totalEnemies--;
					}
					// The points popup always shows for laser types 0–3, and for stronger lasers
					// only with fewer than 10 enemies left.
					if( (GameController.totalEnemies < 10 && (FireScript.laserType > 3))
					|| FireScript.laserType <= 3) {
						Vector3 guiPointsPos = Camera.main.WorldToViewportPoint(myTransform.position);
						Instantiate(pointsGui, new Vector3(guiPointsPos.x, guiPointsPos.y, 0), Quaternion.identity);
					}
					GameController.score += points;
				}

				// Destroy waits until the end of the frame, so the explosion settings below still
				// apply.
				Destroy(this.gameObject); // this enemy destroy
				explosionParticleEmitter.minSize = explosionParticleEmitterMinSizeBig;
				explosionParticleEmitter.maxSize = explosionParticleEmitterMaxSizeBig;
			} else {
				explosionParticleEmitter.minSize = explosionParticleEmitterMinSizeSmall;
				explosionParticleEmitter.maxSize = explosionParticleEmitterMaxSizeSmall;
			}
			// Read as (fewer than 20 enemies and laser type above 3) or laser type 0–3.
			if( GameController.totalEnemies < 20 && (FireScript.laserType > 3) || FireScript.laserType <= 3) {
				Instantiate(explosion, myTransform.position, myTransform.rotation);
			}
		}
	}

}
