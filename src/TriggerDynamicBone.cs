/*
 * Enables the animator object's first DynamicBone when the attached state is entered.
 */
using UnityEngine;

public class TriggerDynamicBone : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponentInChildren<DynamicBone>().enabled = true;
    }
}
