/*
 * Waiting behaviour whose action writes a random integer from 0 to numberOfStates-1 and fires the
 * trigger, without calling the base actions.
 */
using UnityEngine;

public class WaitAndSetRandomInt : WaitAndSetTrigger 
{
	public string intParameterName;
	public int numberOfStates;

    public override void Action(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		int randomStateNumber = Random.Range(0, numberOfStates);
		animator.SetInteger(intParameterName, randomStateNumber);
        animator.SetTrigger(trigger);
    }
}
