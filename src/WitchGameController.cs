/*
 * A first-person controller that keeps all base behaviour except FixedMove, which is emptied so
 * input never moves the character. WitchGame moves the player by changing its path-follow Alpha
 * instead. The other overrides only forward to the base.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(vp_FPPlayerEventHandler))]
public class WitchGameController : vp_FPController
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {        
        base.Update();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    protected override void FixedMove()
    {
        // dont allow input movement in witch mode
    }

    protected override void OnControllerColliderHit(ControllerColliderHit hit)
    {
        base.OnControllerColliderHit(hit);
    }
}
