/*
 * Keeps a rocket pointed at an offset point near the "Player" object found in Awake; it only
 * steers, never moves.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class RocketHoming : MonoBehaviour
{
    private Transform myTransform;

    private GameObject target;

    public virtual void Awake()
    {
        myTransform = transform;

        target = GameObject.FindWithTag("Player");
    }

    public virtual void Update()
    {
        if (target)
            myTransform.LookAt(target.transform.position - new Vector3(0.2f, -0.5f, 0));
    }
}
