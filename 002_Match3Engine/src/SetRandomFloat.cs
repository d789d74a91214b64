/*
 * On state entry, writes a random whole number into a float parameter; with numberOfStates 4 the
 * value is 0, 1, 2 or 3.
 */
using UnityEngine;

public class SetRandomFloat : StateMachineBehaviour
{
	public string floatParameterName;
	public int numberOfStates;

    public virtual void Action(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){}

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		int randomStateNumber = Random.Range(0, numberOfStates);
		animator.SetFloat(floatParameterName, (float)randomStateNumber);
    }
}
