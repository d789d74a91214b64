/*
 * Clears the listed animator triggers either when the state is entered or when it is left, as
 * onEnter chooses; exactly one of the two callbacks acts.
 */
using UnityEngine;

namespace CharacterSystem.MecanimStateMachine
{
    public class ResetTrigger : StateMachineBehaviour
    {
        public string[] resetTriggers;
        public bool onEnter = true;


        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (!onEnter)
            {
                return;
            }

            // Resetting clears a trigger that was set but not consumed, so it cannot fire a later
            // transition.
            foreach (string trigger in resetTriggers)
            {
                animator.ResetTrigger(trigger);
            }
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onEnter)
            {
                return;
            }

            foreach (string trigger in resetTriggers)
            {
                animator.ResetTrigger(trigger);
            }
        }
    }
}
