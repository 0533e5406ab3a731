/*
 * Turns target objects and colliders on when they are horizontally within Distance of the main
 * camera and off otherwise. OnEnable checks every target at once, then a coroutine rechecks them
 * one target per frame, pausing 0.1 seconds after each full pass.
 */
using UnityEngine;
using System.Collections;

public class EnabledBasedOnCameraDistance : MonoBehaviour
{
    public float Distance;
    public GameObject[] TargetObjects;
    public Collider[] TargetColliders;

    private Camera targetCamera;
    private float sqrDistance;

    void OnEnable ()
    {
        targetCamera = Camera.main;
        // The camera and squared distance are taken only on enable, so a later Distance change or
        // camera swap applies after the next enable.
        sqrDistance = Distance * Distance;
        if (targetCamera != null)
        {
            CheckTargets();
        }
        StartCoroutine(checkDistance());
    }

    IEnumerator checkDistance()
    {
        while (true)
        {
            if (targetCamera != null)
            {
                foreach (var g in TargetObjects)
                {
                    checkTarget(g);
                    yield return null;
                }
                foreach (var c in TargetColliders)
                {
                    checkCollider(c);
                    yield return null;
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void CheckTargets()
    {
        foreach (var g in TargetObjects)
        {
            checkTarget(g);
        }
        foreach (var c in TargetColliders)
        {
            checkCollider(c);
        }
    }

    void checkTarget (GameObject g)
    {
        var pos = targetCamera.transform.position;
        var tpos = g.transform.position;
        // Height is ignored by zeroing y; with Distance 10, a target 6 units across and 8 deep is
        // exactly 100 squared away and is switched off, because the test is strict.
        pos.y = tpos.y = 0f;
        var sqr = (pos - tpos).sqrMagnitude;
        var inRange = (sqr < sqrDistance);
        if (g.activeSelf != inRange)
        {
            g.SetActive(inRange);
        }
    }

    void checkCollider(Collider c)
    {
        var pos = targetCamera.transform.position;
        var cpos = c.transform.position;
        pos.y = cpos.y = 0f;
        var sqr = (pos - cpos).sqrMagnitude;
        var inRange = (sqr < sqrDistance);
        if (c.enabled != inRange)
        {
            c.enabled = inRange;
        }
    }
}
