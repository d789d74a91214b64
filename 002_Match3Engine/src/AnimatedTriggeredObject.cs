/*
 * On trigger entry by a collider whose layer is in mask, sets the named bool parameter to true on
 * every initialized animator in the array.
 */
using UnityEngine;

public class AnimatedTriggeredObject : TriggeredObject
{
    public Animator[] animators;
    public string boolValue;
    public LayerMask mask;

    protected override void OnTriggerEnter (Collider other)
    {
        base.OnTriggerEnter (other);

        if (!mask.Contains (other.gameObject.layer))
        {
            return;
        }

        for (int i = 0; i < animators.Length; i++)
        {
            var animator = animators[i];
            if (animator.isInitialized)
            {
                animators[i].SetBool (boolValue, true);
            }
        }
    }
}
