/*
 * Runs the boss's damage, death and health display. Each laser that enters takes one point off the
 * static health and spawns a hit effect. Below a fifth of the starting health, a single smoke-type
 * effect is attached to the boss. At zero the boss scores 1000 and shakes the camera. It also
 * destroys every object tagged Enemy and adds their points. OnGUI draws one of ten health
 * textures, picked by which tenth of the starting health remains.
 */
using UnityEngine;

[System.Serializable]
public class BossCollision : MonoBehaviour {

	Transform myTransform;
	GameController gameController;
	int points = 1000;
	public GameObject explosion;
	public GameObject explosionSound;
	int playExplosionSound = 1;
	public GameObject beforeBigExplosion;
	GameObject beforeBigExplosionInst;
	public GameObject bigExplosion;
	public GameObject bigExplosionSound;
	public static int health;
	int healthPercent;
	Rect healthRect;
	AudioSource explosionSoundAudioSource;
	AudioSource bigExplosionSoundAudioSource;
	bool destroyed; // by a laser: others that enter in the same step pass
	ParticleEmitter explosionParticleEmitter;
	float explosionParticleEmitterMinSizeSmall = 0.1f;
	float explosionParticleEmitterMaxSizeSmall = 0.25f;
	float explosionParticleEmitterMinSizeBig = 1.0f;
	float explosionParticleEmitterMaxSizeBig = 1.0f;
	public Texture2D h00;
	public Texture2D h10;
	public Texture2D h20;
	public Texture2D h30;
	public Texture2D h40;
	public Texture2D h50;
	public Texture2D h60;
	public Texture2D h70;
	public Texture2D h80;
	public Texture2D h90;

	// Use this for initialization
	void Awake () {

		myTransform = transform;

		gameController =  (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
		// healthPercent is one tenth of health, truncated, taken once here. So health must already
		// hold the starting value when Awake runs. For example, 50 gives 5.
		healthPercent = (int)(health*0.1f);

		// The bar is placed 290 pixels in from the right edge, using the screen width at Awake.
		healthRect = new Rect(Screen.width-290, 7, 120, 60);

		explosionSoundAudioSource = (AudioSource)explosionSound.GetComponent(typeof(AudioSource));
		bigExplosionSoundAudioSource = (AudioSource)bigExplosionSound.GetComponent(typeof(AudioSource));

		explosionParticleEmitter = (ParticleEmitter)explosion.GetComponent(typeof(ParticleEmitter));

	}
	
	// Called after another object entered the trigger collider 
	void OnTriggerEnter(Collider col) {

		if (col.gameObject.tag == "Laser" && !destroyed) {

			// The hit point is stored before the laser is destroyed, and it is used as the
			// position for every effect below.
			Vector3 beforeBigExplosionVector = col.gameObject.transform.position;

			health--;

			Destroy (col.gameObject);

			// A destroyed or unset GameObject tests false, so at most one pre-explosion exists. It
			// is parented to the boss so it follows the boss's movement. With healthPercent 5 it
			// appears at health 9.
			if (health < 2*healthPercent && !beforeBigExplosionInst) {
				beforeBigExplosionInst = (GameObject)Instantiate(beforeBigExplosion, beforeBigExplosionVector, myTransform.rotation);
				beforeBigExplosionInst.transform.parent = myTransform;
			}

			if (health < 1) {
				
				Instantiate(bigExplosion, beforeBigExplosionVector, myTransform.rotation);
				if (GameController.settingsSounds) {
					bigExplosionSoundAudioSource.pitch = Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
					Instantiate(bigExplosionSound, myTransform.position, myTransform.rotation);
				}
				GameController.totalEnemies--;
				GameController.score += points;
				Destroy (this.gameObject);
				destroyed = true;

				gameController.StartCoroutine(gameController.CameraShake(4, 0.5f, 50, 0.5f, true, false));

				GameObject[] allEnemies = GameObject.FindGameObjectsWithTag("Enemy"); 
				foreach (GameObject theEnemy in allEnemies) {
					Destroy (theEnemy);
					// The explosion prefab's emitter is shared. Each path sets the particle sizes
					// right before spawning: big here for each escort, small below for hits.
					explosionParticleEmitter.minSize = explosionParticleEmitterMinSizeBig;
					explosionParticleEmitter.maxSize = explosionParticleEmitterMaxSizeBig;
					Instantiate(explosion, theEnemy.transform.position, theEnemy.transform.rotation);
					// Objects named Enemy1(Clone) are scored from Enemy1Collision. Any other
					// object tagged Enemy must carry Enemy2Collision, or this cast yields null.
					if (theEnemy.name == "Enemy1(Clone)"){
						GameController.score += ((Enemy1Collision)theEnemy.GetComponent(typeof(Enemy1Collision))).points;
					}else {
						GameController.score += ((Enemy2Collision)theEnemy.GetComponent(typeof(Enemy2Collision))).points;
					}						
				}

			}else {
				explosionParticleEmitter.minSize = explosionParticleEmitterMinSizeSmall;
				explosionParticleEmitter.maxSize = explosionParticleEmitterMaxSizeSmall;
				Instantiate(explosion, beforeBigExplosionVector, myTransform.rotation);
				if (GameController.settingsSounds == false) {
					playExplosionSound = 0;
				}else if (GameController.level == 14 && FireScript.laserType > 3) {
					playExplosionSound = Random.Range(0,2);
				}
				if (playExplosionSound != 0) {
					explosionSoundAudioSource.pitch = Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
					Instantiate(explosionSound, myTransform.position, myTransform.rotation);
				}
			}

		}
	}
	
	void OnGUI() {

		// The bar only shows once health drops below ten tenths of the start, so from the first
		// hit. With healthPercent 5, health 46 draws h90 and health 3 draws h00.
		if (health < 10*healthPercent) {

			Color guiColor = GUI.color;
			// The bar is drawn at 60% opacity, and GUI.color is reset to full opacity after it.
			guiColor.a = 0.6f;
			GUI.color = guiColor;

			if(health > 9*healthPercent){
				GUI.DrawTexture(healthRect, h90);
			}else if(health > 8*healthPercent){
				GUI.DrawTexture(healthRect, h80);
			}else if(health > 7*healthPercent){
				GUI.DrawTexture(healthRect, h70);
			}else if(health > 6*healthPercent){
				GUI.DrawTexture(healthRect, h60);
			}else if(health > 5*healthPercent){
				GUI.DrawTexture(healthRect, h50);
			}else if(health > 4*healthPercent){
				GUI.DrawTexture(healthRect, h40);
			}else if(health > 3*healthPercent){
				GUI.DrawTexture(healthRect, h30);
			}else if(health > 2*healthPercent){
				GUI.DrawTexture(healthRect, h20);
			}else if(health > 1*healthPercent){
				GUI.DrawTexture(healthRect, h10);
			}else if(health > 0){
				GUI.DrawTexture(healthRect, h00);
			}

			guiColor = GUI.color;
			guiColor.a = 1;
			GUI.color = guiColor;
		}

	}

}
