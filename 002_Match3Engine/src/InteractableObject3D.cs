/*
 * Uses the required Collider as the interaction switch. Awake caches it and makes it a trigger,
 * and enabling or disabling interaction toggles it. Calls made before Awake has cached the
 * collider do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider))]
public class InteractableObject3D : BaseInteractableGameobject
{
    private Collider _cachedCollider;

    protected void Awake()
    {
        _cachedCollider = GetComponent<Collider>();
        _cachedCollider.isTrigger = true;
    }

    public override void EnableInteract()
    {
        if (_cachedCollider) {
            _cachedCollider.enabled = true;
        }
    }

    public override void DisableInteract()
    {
        if (_cachedCollider) {
            _cachedCollider.enabled = false;
        }
    }
}
