/*
 * On state entry, writes a random integer into an int parameter; with numberOfStates 3 it is 0, 1
 * or 2.
 */
using UnityEngine;

public class SetRandomInt : StateMachineBehaviour
{
	public string intParameterName;
	public int numberOfStates;

    public virtual void Action(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){}

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		int randomStateNumber = Random.Range(0, numberOfStates);
		animator.SetInteger(intParameterName, randomStateNumber);
    }
}
