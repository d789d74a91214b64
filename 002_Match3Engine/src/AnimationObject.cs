/*
 * Gives a scene object handles to its CharacterAnimatorController and MovementController, both
 * fetched in Awake, then in Start registers it with GameController.Instance when that singleton
 * exists. The movement controller may be missing and stay null.
 */
using UnityEngine;
using CharacterSystem;

[RequireComponent(typeof(CharacterAnimatorController))]
public class AnimationObject : MonoBehaviour
{
    public string ObjectName;
    public CharacterAnimatorController AnimController;
    public MovementController MovementController;

    public AnimationObject()
    {
    }

    protected virtual void Awake()
    {
        AnimController = GetComponent<CharacterAnimatorController>();
        MovementController = GetComponent<MovementController>();
    }

    void Start()
    {
        if (GameController.Instance != null)
            GameController.Instance.AddAnimationObject(this);
    }
}
