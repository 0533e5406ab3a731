/*
 * Keeps this object Distance units ahead in z of the event handler, set as its local position each
 * LateUpdate.
 */
using UnityEngine;

public class OffsetFromPlayer : UFPSBehaviour
{
    public float Distance = 320;

    void LateUpdate()
    {
        Vector3 pos = this.eventHandler.transform.position;
        pos.z += Distance;
        transform.localPosition = pos;
    }
}
