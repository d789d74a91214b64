/*
 * Checks on every frame of the state and reports AnimationName as ended once the controller is
 * waiting for an end and its current animation matches.
 */
using CharacterSystem;
using UnityEngine;

public class CallEventOnUpdate : StateMachineBehaviour
{
    public string AnimationName;

    private CharacterAnimatorController animController;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animController == null)
        {
            // Only the animator's own object is searched.
            animController = animator.gameObject.GetComponent<CharacterAnimatorController>();
        }

        if (animController != null && animController.isWaitEndAnimation && animController.currentAnimation == AnimationName)
        {
            animController.AnimationEnd(AnimationName);

        }
    }
}
