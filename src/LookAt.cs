/*
 * Every frame turns this object so its forward axis points at target.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        transform.LookAt(target);
    }
}
