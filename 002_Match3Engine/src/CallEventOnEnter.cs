/*
 * On entering the state, reports AnimationName as ended to the animator's
 * CharacterAnimatorController, but only if it is that controller's current animation.
 */
using CharacterSystem;
using UnityEngine;

public class CallEventOnEnter : StateMachineBehaviour
{
    public string AnimationName;

    private CharacterAnimatorController animController;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animController == null)
        {
            // Only the animator's own object is searched, not its parents.
            animController = animator.gameObject.GetComponent<CharacterAnimatorController>();
        }

        if (animController != null && animController.currentAnimation == AnimationName)
        {
            animController.AnimationEnd(AnimationName);
        }
    }
}
