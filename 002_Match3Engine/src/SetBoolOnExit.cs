/*
 * Writes variableValue into the named animator bool each time the state is left, after the base
 * handler.
 */
using UnityEngine;

public class SetBoolOnExit : StateMachineBehaviour
{
    public string variableName;
    public bool variableValue;

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        animator.SetBool(variableName, variableValue);
    }
}
