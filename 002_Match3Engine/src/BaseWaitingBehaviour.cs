using UnityEngine;

/// <summary>
/// State behaviour that acts waitTime game seconds after its state is entered.
/// </summary>
public class BaseWaitingBehaviour : StateMachineBehaviour
{
    public float waitTime;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        InvokeHelper.Invoke(() => Action(animator, stateInfo, layerIndex), waitTime);
    }

    public virtual void Action(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
