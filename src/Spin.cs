/*
 * Turns the object every frame by RotationSpeed degrees per second about its local axes; the
 * default makes a full Y turn in four seconds.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class Spin : MonoBehaviour
{
    public Vector3 RotationSpeed = new Vector3(0, 90, 0);

    private Transform myTransform;

    void Start()
    {
        myTransform = transform;
    }

    void Update()
    {
        myTransform.Rotate(RotationSpeed * Time.deltaTime);
    }
}
