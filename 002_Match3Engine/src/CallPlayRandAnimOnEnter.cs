/*
 * On entering the state, picks one name from AnimationsNames and replays it through the
 * CharacterAnimatorController with the state's length, but only when the controller's current
 * animation already has that name.
 */
using System;
using CharacterSystem;
using UnityEngine;
using Random = UnityEngine.Random;


public class CallPlayRandAnimOnEnter : StateMachineBehaviour
{
    public string[] AnimationsNames;

    private CharacterAnimatorController animController;
    private string randAnimationName;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Random.Range with ints excludes the upper bound, so every index from 0 to Length-1 can
        // come up; an empty array throws.
        randAnimationName = AnimationsNames[Random.Range(0, AnimationsNames.Length)];

        if (animController == null)
        {
            animController = animator.gameObject.GetComponent<CharacterAnimatorController>();
        }

        if (animController != null && animController.currentAnimation == randAnimationName)
        {
            animController.PlayAnimation(randAnimationName, stateInfo.length, 0, false);
        }
    }
}
