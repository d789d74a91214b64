/*
 * Empty virtual trigger hooks for subclasses, plus a LayerMask layer-bit test.
 */
using UnityEngine;

public class TriggeredObject : MonoBehaviour
{
    protected virtual void OnTriggerEnter(Collider other)
    { }

    protected virtual void OnTriggerExit(Collider other)
    { }
}

public static class UnityExtensions
{
    public static bool Contains(this LayerMask mask, int layer)
    {
        // With mask 0b101 and layer 2, OR with 0b100 leaves the mask unchanged, so the result is
        // true.
        return mask == (mask | (1 << layer));
    }
}
