/*
 * On each update of its animator state, writes the curve's value at the state's normalized time
 * into a float parameter, whose name hash is cached in Awake.
 */
using UnityEngine;

public class MovingState : StateMachineBehaviour
{
    [SerializeField] private string _parameter;
    [SerializeField] private AnimationCurve _curve;

    private int _parameterHash;

    private void Awake()
    {
        _parameterHash = Animator.StringToHash(_parameter);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        animator.SetFloat(_parameterHash, _curve.Evaluate(stateInfo.normalizedTime));
    }
}
