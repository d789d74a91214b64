/*
 * Animator state hook that shows animation-linked objects on entry and, on exit, reports the
 * animation as finished and hides them again. Both components are looked up lazily on the
 * animator's object or its parent and cached in the behaviour.
 */
using CharacterSystem;
using UnityEngine;

public class CallEvent : StateMachineBehaviour
{
    /// <summary>
    /// When set, exit does nothing: the objects stay active and no end is reported.
    /// </summary>
    public bool onlyActivate;
    public string AnimationName;
    public string[] AdditionalAnimations;
    
    private CharacterAnimatorController animController;
    private AnimationObjectsActivator animObjActivator;
    
    public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animObjActivator == null)
        {
            animObjActivator = animator.gameObject.GetComponent<AnimationObjectsActivator>();
        }
        
        if (animObjActivator == null)
        {
            animObjActivator = animator.gameObject.GetComponentInParent<AnimationObjectsActivator>();
        }

        if (animObjActivator != null)
        {
            animObjActivator.SetActiveGameObject(AnimationName, true);
        }

        // The extra names are switched together with AnimationName, in the same enter and exit
        // passes.
        if (animObjActivator != null)
        {
            for (int i = 0; i < AdditionalAnimations.Length; i++)
            {
                string name = AdditionalAnimations[i];
                animObjActivator.SetActiveGameObject(name, true);
            }
        }
    }
    
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (onlyActivate)
        {
            return;
        }
        
        if (animController == null)
        {
            animController = animator.gameObject.GetComponent<CharacterAnimatorController>();
        }
        
        if (animController == null)
        {
            animController = animator.gameObject.GetComponentInParent<CharacterAnimatorController>();
        }
        
        // The lookup falls back to the parent, but if neither holds a controller this call throws.
        animController.AnimationEnd(AnimationName);

        // Here only the animator's own object is searched; an activator found on a parent during
        // entry is already cached.
        if (animObjActivator == null)
        {
            animObjActivator = animator.gameObject.GetComponent<AnimationObjectsActivator>();
        }

        if (animObjActivator != null)
        {
            animObjActivator.SetActiveGameObject(AnimationName, false);
            for (int i = 0; i < AdditionalAnimations.Length; i++)
            {
                string name = AdditionalAnimations[i];
                animObjActivator.SetActiveGameObject(name, false);
            }
        }
    }
}
