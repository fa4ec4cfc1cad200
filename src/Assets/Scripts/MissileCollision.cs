/*
 * Destroys a missile and the laser that hits it, spawning a shrunken explosion and, when sounds
 * are on, a pitch-randomised explosion sound. Points go to the shared GameController score except
 * on level 1.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MissileCollision : MonoBehaviour
{
    public GameObject explosion;

    public GameObject explosionSound;

    private Transform myTransform;

    private AudioSource explosionSoundAudioSource;

    private ParticleEmitter explosionParticleEmitter;

    private float explosionParticleEmitterMinSizeSmall;

    private float explosionParticleEmitterMaxSizeSmall;

    public MissileCollision()
    {
        explosionParticleEmitterMinSizeSmall = 0.1f;
        explosionParticleEmitterMaxSizeSmall = 0.25f;
    }

    public virtual void Awake()
    {
        myTransform = transform;
        explosionSoundAudioSource = (AudioSource)explosionSound.GetComponent(typeof(AudioSource));
        // Values set on these components in OnTriggerEnter are written before Instantiate, so each
        // clone starts with them.
        explosionParticleEmitter = (ParticleEmitter)explosion.GetComponent(typeof(ParticleEmitter));
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Laser")
        {
            // The small sizes (0.1 to 0.25) are written before every spawn, so the emitter has
            // them whatever it held before.
            explosionParticleEmitter.minSize = explosionParticleEmitterMinSizeSmall;
            explosionParticleEmitter.maxSize = explosionParticleEmitterMaxSizeSmall;
            Instantiate(explosion, myTransform.position, myTransform.rotation);

            if (GameController.settingsSounds)
            {
                explosionSoundAudioSource.pitch = UnityEngine.Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
                Instantiate(explosionSound, myTransform.position, myTransform.rotation);
            }

            if (GameController.level != 1)
                GameController.score += 100;

            UnityEngine.Object.Destroy(col.gameObject);
            // Both objects go here; hits from any other tag pass with no effect.
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
