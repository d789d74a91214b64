/*
 * Keeps an animator bool equal to whether the animator is inside this sub-state machine: it is set
 * true on entering and false on leaving. These callbacks fire for the state machine as a whole,
 * not for its single states.
 */
namespace CharacterSystem.MecanimStateMachine
{
    using UnityEngine;

    public class SetStateMachineBool : StateMachineBehaviour
    {
        public string variableName;

        override public void OnStateMachineEnter (Animator animator, int stateMachinePathHash){
            base.OnStateMachineEnter (animator, stateMachinePathHash);

            animator.SetBool(variableName, true);
        }

        override public void OnStateMachineExit (Animator animator, int stateMachinePathHash){
            base.OnStateMachineExit (animator, stateMachinePathHash);

            animator.SetBool(variableName, false);
        }
    }
}
