/*
 * Moves projectiles forward each frame and spins shield and power-up pickups. Everything waits
 * while tilt control is on and horizontal calibration is not done, except in "FirstScene". Objects
 * not named "PowerUp" or "Shield" travel along local Z and are destroyed once off screen. Shields
 * spin about their own Z axis, and power-ups orbit a point fixed in Awake.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class LaserMovement : MonoBehaviour
{
    public float laserSpeed;

    private Transform myTransform;

    private int rotateSpeed;

    private Vector3 rotateVector;

    private Vector3 laserPositionInPixels;

    private int destroyOffset;

    public LaserMovement()
    {
        rotateSpeed = 50;
        destroyOffset = 70;
    }

    public virtual void Awake()
    {
        myTransform = transform;
        // The orbit centre is offset from the spawn position once, so later movement does not
        // shift it.
        rotateVector = new Vector3(myTransform.position.x + 1.374f, myTransform.position.y - 0.29f, myTransform.position.z + 0.22f);
    }

    public virtual void Update()
    {
        if (GameController.settingsTilt && (GameController.calibratedHorizontal || Application.loadedLevelName == "FirstScene") || !GameController.settingsTilt)
        {
            if (gameObject.name != "PowerUp" && gameObject.name != "Shield")
            {
                myTransform.Translate(0, 0, laserSpeed * Time.deltaTime);
                laserPositionInPixels = Camera.main.WorldToScreenPoint(myTransform.position);

                // Only "Laser" and "EnemyProjectile" objects are removed past the top edge plus 70
                // pixels. Any object is removed 70 pixels below the bottom edge or below world y
                // -11.
                if ((laserPositionInPixels.y > (Screen.height + destroyOffset) && (gameObject.tag == "Laser" || gameObject.tag == "EnemyProjectile")) || laserPositionInPixels.y < -destroyOffset || myTransform.position.y < -11)
                    UnityEngine.Object.Destroy(gameObject);
            }

            if (gameObject.name == "Shield(Clone)" || gameObject.name == "Shield")
                myTransform.Rotate(0, 0, Time.deltaTime * rotateSpeed);

            if (gameObject.name == "PowerUp")
                myTransform.RotateAround(rotateVector, Vector3.forward, Time.deltaTime * rotateSpeed);
        }
    }
}
