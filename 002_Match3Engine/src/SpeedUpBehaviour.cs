/*
 * While in the state, scales animator playback speed by the forward parameter divided by
 * baseSpeed, never below 1, and resets the speed to 1 on exit.
 */
using UnityEngine;

public class SpeedUpBehaviour : StateMachineBehaviour
{
    public const string FORWARD = "forward";

    public float baseSpeed = 3;

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var forward = animator.GetFloat(FORWARD);
        // A forward of 6 with baseSpeed 3 gives speed 2; any value up to 3 gives 1.
        if (forward <= baseSpeed)
            forward = baseSpeed;

        var speed = forward / baseSpeed;
        animator.speed = speed;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.speed = 1;
    }
}
