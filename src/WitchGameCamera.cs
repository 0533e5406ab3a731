/*
 * Tracks targets through the base first-person camera, running its mouse look and LateUpdate only
 * while gameplay input is allowed and trackTargets is set. trackTargets turns on when the Dead
 * activity starts and off when Dead or Countdown stops.
 */
using System;

using UnityEngine;

public class WitchGameCamera : vp_FPCamera
{
    public GameObject Target;
    public float TrackingSpeed = 4;

    private bool trackTargets;

    protected override void Awake()
    {
        base.Awake();

        // Replaces the controller reference with the WitchGameController on the root.
        FPController = Root.GetComponent<WitchGameController>();
    }

    protected override void UpdateMouseLook()
    {
        if (EventHandler.AllowGameplayInput.Get() && trackTargets)
        {
            base.UpdateMouseLook();
        }
    }

    protected override void LateUpdate()
    {
        if (EventHandler.AllowGameplayInput.Get() && trackTargets)
        {
            base.LateUpdate();
        }
    }

    protected virtual void OnStart_Dead()
    {
        trackTargets = true;
    }

    protected virtual void OnStop_Dead()
    {
        trackTargets = false;
    }

    protected virtual void OnStop_Countdown()
    {
        trackTargets = false;
    }
}
