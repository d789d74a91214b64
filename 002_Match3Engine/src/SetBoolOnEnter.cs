/*
 * Writes variableValue into the named animator bool each time the state is entered, after the base
 * handler.
 */
using UnityEngine;

public class SetBoolOnEnter : StateMachineBehaviour
{
    public string variableName;
    public bool variableValue;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        animator.SetBool(variableName, variableValue);
    }
}
