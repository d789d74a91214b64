/*
 * Writes variableValue into the named animator bool when the animator leaves this sub-state
 * machine; entering it changes nothing.
 */
namespace CharacterSystem.MecanimStateMachine
{
    using UnityEngine;

    public class SetStateMachineBoolOnExit : StateMachineBehaviour
    {
        public string variableName;
        public bool variableValue;

        override public void OnStateMachineExit (Animator animator, int stateMachinePathHash){
            base.OnStateMachineExit (animator, stateMachinePathHash);

            animator.SetBool(variableName, variableValue);
        }
    }
}
