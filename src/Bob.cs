/*
 * Bobs an object around the local position it had at Start by adding a cosine offset per axis each
 * frame; because the whole local position is rewritten every Update, other changes to it do not
 * last.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class Bob : MonoBehaviour
{
    public Vector3 Amplitude;
    public Vector3 Rate;
    public float Offset;
    public bool RandomizeOffset;

    private Transform myTransform;
    private Vector3 initialPosition;
    private Vector3 offset;

    void Start()
    {
        myTransform = transform;
        initialPosition = myTransform.localPosition;
    }

    void Update()
    {
        // An axis with zero rate or amplitude keeps a zero offset; a set axis starts at its peak,
        // since cos(0) is 1.
        if (Rate.x != 0 && Amplitude.x != 0)
        {
            offset.x = sinus(Rate.x, Amplitude.x, Offset);
        }
        if (Rate.y != 0 && Amplitude.y != 0)
        {
            offset.y = sinus(Rate.y, Amplitude.y, Offset);
        }
        if (Rate.z != 0 && Amplitude.z != 0)
        {
            offset.z = sinus(Rate.z, Amplitude.z, Offset);
        }
        myTransform.localPosition = initialPosition + offset;
    }

    static float sinus(float rate, float amp, float offset = 0)
    {
        return Mathf.Cos((Time.time + offset) * rate) * amp;
    }
}
