/*
 * Sets the animator bool called name to value each time the state is entered.
 */
namespace CharacterSystem.MecanimStateMachine
{
    using UnityEngine;

    public class SetBool : StateMachineBehaviour
    {
        public string name;
        public bool value;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool(name, value);
        }
    }
}
