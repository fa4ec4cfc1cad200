/*
 * Handles the player ship being hit by enemy projectiles, enemies, asteroids or the boss. Outside
 * level 1 it updates the shared GameController counters: enemy total, lives, score and boss
 * health. Without a shield the ship loses a laser level, explodes, shakes the camera and is
 * destroyed. A respawn coroutine then runs on the controller while lives remain; otherwise
 * gameOver is set. With a shield only a small explosion plays. The colliding object is destroyed
 * unless it is the boss.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerCollision : MonoBehaviour
{
    private Transform myTransform;

    public GameObject smallExplosion;

    public GameObject smallExplosionSound;

    public GameObject playerExplosion;

    public GameObject playerExplosionSound;

    private GameObject gameControllerGameObject;

    private GameController gameController;

    private AudioSource smallExplosionSoundAudioSource;

    private AudioSource playerExplosionSoundAudioSource;

    public virtual void Awake()
    {
        myTransform = transform;
        gameControllerGameObject = GameObject.Find("GameController");

        // When no "GameController" object exists, gameController stays null, and the unshielded
        // branch below calls methods on it.
        if (gameControllerGameObject)
            gameController = (GameController)gameControllerGameObject.GetComponent(typeof(GameController));

        smallExplosionSoundAudioSource = (AudioSource)smallExplosionSound.GetComponent(typeof(AudioSource));
        playerExplosionSoundAudioSource = (AudioSource)playerExplosionSound.GetComponent(typeof(AudioSource));
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        string colTag = col.gameObject.tag;

        if (colTag == "EnemyProjectile" || colTag == "Enemy" || colTag == "Asteroid" || colTag == "Boss")
        {
            if (GameController.level != 1)
            {
                // Enemy hits on level 14 leave totalEnemies unchanged.
                if (colTag == "Enemy" && GameController.level != 14)
                    GameController.totalEnemies--;

                // Worked scores: an unshielded enemy hit gives 200 and costs a life, and a
                // shielded enemy hit gives 500. Projectiles, asteroids and the boss give 0.
                int score_addition = 0;

                if (!GameController.shieldIsUp)
                {
                    GameController.lives--;

                    if (colTag == "Enemy")
                        score_addition = 200;
                }
                else if (colTag == "Enemy")
                    score_addition = 500;

                GameController.score += score_addition;

                if (colTag == "Boss")
                    BossCollision.health -= 100;
            }

            if (!GameController.shieldIsUp)
            {
                if (FireScript.laserType > 0)
                    FireScript.laserType--;

                Instantiate(playerExplosion, col.transform.position, myTransform.rotation);

                if (GameController.settingsSounds)
                {
                    playerExplosionSoundAudioSource.pitch = UnityEngine.Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
                    Instantiate(playerExplosionSound, myTransform.position, myTransform.rotation);
                }

                // Coroutines run on the controller rather than here because this object is
                // destroyed on the next line, which would stop its own coroutines.
                gameController.StartCoroutine_Auto(gameController.CameraShake(2, 0.4f, 40f, 0.3f, false, true));
                UnityEngine.Object.Destroy(gameObject);

                // Lives reaching exactly 0 still respawns; only -1 or below ends the game.
                if (GameController.lives >= 0)
                    gameController.StartCoroutine_Auto(gameController.Respawn());
                else
                    GameController.gameOver = true;
            }
            else
            {
                Instantiate(smallExplosion, col.transform.position, myTransform.rotation);

                if (GameController.settingsSounds)
                {
                    smallExplosionSoundAudioSource.pitch = UnityEngine.Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
                    Instantiate(smallExplosionSound, myTransform.position, myTransform.rotation);
                }
            }

            // The boss survives contact and instead loses 100 health, outside level 1.
            if (colTag != "Boss")
                UnityEngine.Object.Destroy(col.gameObject);
        }
    }
}
