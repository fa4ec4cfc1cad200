/*
 * When the player touches a power-up, Drop either grants an extra life or the player's FireScript
 * laser is upgraded. The matching sound plays if sounds are on, then the pickup is destroyed and
 * 100 points are added outside level 1. A life drop replaces the laser upgrade for that pickup, so
 * a pickup never gives both.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PowerUpCollision : MonoBehaviour
{
    public GameObject pickupSound;

    public GameObject extraLifeSound;

    public GameObject lifeBonus;

    private Transform myTransform;

    private AudioSource pickupSoundAudioSource;

    private AudioSource extraLifeSoundAudioSource;

    public virtual void Awake()
    {
        myTransform = transform;
        pickupSoundAudioSource = (AudioSource)pickupSound.GetComponent(typeof(AudioSource));
        extraLifeSoundAudioSource = (AudioSource)extraLifeSound.GetComponent(typeof(AudioSource));
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (Drop())
            {
                if (GameController.settingsSounds)
                {
                    extraLifeSoundAudioSource.pitch = UnityEngine.Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
                    Instantiate(extraLifeSound, myTransform.position, myTransform.rotation);
                }
            }
            else
            {
                ((FireScript)col.gameObject.GetComponent(typeof(FireScript))).PowerUpLaser();

                if (GameController.settingsSounds)
                {
                    // Upgrade pickups use the narrower "Less" pitch range; the life sound uses the
                    // normal one.
                    pickupSoundAudioSource.pitch = UnityEngine.Random.Range(GameController.randomPitchMinLess, GameController.randomPitchMaxLess);
                    Instantiate(pickupSound, myTransform.position, myTransform.rotation);
                }
            }

            UnityEngine.Object.Destroy(gameObject);

            // Score still updates after Destroy because Destroy takes effect at the end of the
            // frame.
            if (GameController.level != 1)
                GameController.score += 100;
        }
    }

    /// <summary>
    /// Returns true after adding a life and spawning the bonus effect. This needs laserType above
    /// 1, lives below GameController.totalLives, and a 2-in-10 roll, since integer Random.Range(0,
    /// 10) yields 0 to 9.
    /// </summary>
    public virtual bool Drop()
    {
        bool lifeDropped;
        if (FireScript.laserType > 1 && GameController.lives < GameController.totalLives && UnityEngine.Random.Range(0, 10) < 2)
        {
            GameController.lives++;

            Vector3 lifeBonusScreenViewpoint = Camera.main.WorldToViewportPoint(myTransform.position);
            // The bonus spawns at the pickup's viewport coordinates, 0 to 1 across the screen,
            // with z 0, rather than at its world position.
            Instantiate(lifeBonus, new Vector3(lifeBonusScreenViewpoint.x, lifeBonusScreenViewpoint.y, 0), myTransform.rotation);
            lifeDropped = true;
        }
        else
            lifeDropped = false;

        return lifeDropped;
    }
}
