/*
 * When the player touches a shield pickup, plays a pickup sound if sounds are on and destroys the
 * pickup. It then calls ActivateShield(10) on the scene's controller and adds 100 points outside
 * level 1.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ShieldCollision : MonoBehaviour
{
    public GameObject pickupSound;

    private Transform myTransform;

    private AudioSource pickupSoundAudioSource;

    public virtual void Awake()
    {
        myTransform = transform;
        pickupSoundAudioSource = (AudioSource)pickupSound.GetComponent(typeof(AudioSource));
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (GameController.settingsSounds)
            {
                pickupSoundAudioSource.pitch = UnityEngine.Random.Range(GameController.randomPitchMinLess, GameController.randomPitchMaxLess);
                Instantiate(pickupSound, myTransform.position, myTransform.rotation);
            }

            UnityEngine.Object.Destroy(gameObject);

            // In the "Game" scene GameController takes the call; any other scene must contain a
            // "FirstSceneController" object, or the lookup dereferences null.
            if (Application.loadedLevelName == "Game")
                ((GameController)GameObject.Find("GameController").GetComponent(typeof(GameController))).ActivateShield(10);
            else
                ((FirstSceneController)GameObject.Find("FirstSceneController").GetComponent(typeof(FirstSceneController))).ActivateShield(10);

            if (GameController.level != 1)
                GameController.score += 100;
        }
    }
}
