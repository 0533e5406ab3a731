/*
 * A tree that may fall when the player comes near, with its animator states switching the damage
 * it deals. TreeFallStateBehaviour calls StartChecking on entering Idle, StartFalling on either
 * fall state and EndFalling on End. While checking, Update compares horizontal distance to
 * TriggerDistance and, once in range, rolls Frequency to pick a left or right fall. The impact
 * coroutine then disables damage and sends a ground stomp during Intro or Started.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FallingTree : MonoBehaviour
{
    public static int IdleState = Animator.StringToHash("Idle");
    public static int FallLeftState = Animator.StringToHash("FallLeft");
    public static int FallRightState = Animator.StringToHash("FallRight");
    public static int EndState = Animator.StringToHash("End");

    private static int leftTrigger = Animator.StringToHash("Left");
    private static int rightTrigger = Animator.StringToHash("Right");

    public EnemyDamageProvider DamageProvider;

    [Range(0, 1)]
    public float Frequency = 0.3f;
    public float TriggerDistance = 25;

    public float ImpactTimeLeft;
    public float ImpactTimeRight;
    public float AudioImpactTime;

    public Transform Trigger;

    /// <summary>
    /// Time.time before which Update ignores the trigger; each in-range check moves it 10 seconds
    /// ahead.
    /// </summary>
    private float nextCheck = -1;
    private bool checking = false;

    private Animator treeAnimator;

    private void Awake()
    {
        treeAnimator = GetComponent<Animator>();
        // Stored squared so that Update can compare against sqrMagnitude, e.g. 25 becomes 625;
        // Awake runs once, so re-enabling does not square it again.
        TriggerDistance *= TriggerDistance;
    }

    private void OnEnable()
    {
        if (Trigger == null)
        {
            Trigger = GameManager.PlayerLocator;
        }
    }

    private void Update()
    {
        if (checking && Trigger != null && Time.time > this.nextCheck)
        {
            Vector3 triggerPos = Trigger.position;
            Vector3 myPos = transform.position;
            triggerPos.y = myPos.y = 0;
            if((triggerPos - myPos).sqrMagnitude < TriggerDistance)
            {
                checking = false;
                this.nextCheck = Time.time + 10;
                // A failed roll still clears checking, so the tree stays standing until Idle is
                // entered again.
                if(Random.value < Frequency)
                {
                    float impactTime = this.ImpactTimeLeft;
                    int trigger = leftTrigger;
                    if(Random.value > 0.5f)
                    {
                        impactTime = this.ImpactTimeRight;
                        trigger = rightTrigger;
                    }
                    StartCoroutine(this.impact(impactTime));
                    this.treeAnimator.SetTrigger(trigger);
                    // Starts the clip part-way so that its impact point lines up with the fall,
                    // e.g. AudioImpactTime 3 and impact time 1 start playback at 2 seconds.
                    transform.GetComponent<AudioSource>().time = AudioImpactTime - impactTime;
                    transform.GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    public void StartChecking()
    {
        checking = true;
        DamageProvider.enabled = true;
        DamageProvider.DamageType = DamageType.Trauma;
    }

    public void StartFalling()
    {
        DamageProvider.DamageType = DamageType.Tree;
    }

    public void EndFalling()
    {
        DamageProvider.enabled = false;
    }

    IEnumerator impact(float time)
    {
        yield return new WaitForSeconds(time);
        if (this.DamageProvider != null)
        {
            this.DamageProvider.enabled = false;
        }

        if (GameManager.EventHandler && GameManager.EventHandler.isActiveAndEnabled)
        {
            if (GameLoop.CurrentState == GameState.Started || GameLoop.CurrentState == GameState.Intro)
            {
                GameManager.EventHandler.GroundStomp.Send(0.5f);
            }
        }
    }
}

/// <summary>
/// Forwards each state entry, matched by short name hash, to the FallingTree on the animator's
/// object.
/// </summary>
public class TreeFallStateBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        FallingTree tree = animator.GetComponent<FallingTree>();

        if (stateInfo.shortNameHash == FallingTree.IdleState)
        {
            tree.StartChecking();
        }
        else if (stateInfo.shortNameHash == FallingTree.FallLeftState || stateInfo.shortNameHash == FallingTree.FallRightState)
        {
            tree.StartFalling();
        }
        else if (stateInfo.shortNameHash == FallingTree.EndState)
        {
            tree.EndFalling();
        }
    }
}
