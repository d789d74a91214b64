/*
 * Waiting behaviour whose action runs the base action and then fires the named animator trigger.
 */
using UnityEngine;

public class WaitAndSetTrigger : BaseWaitingBehaviour
{
    public string trigger;

    public override void Action(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.Action(animator, stateInfo, layerIndex);
        animator.SetTrigger(trigger);
    }
}
