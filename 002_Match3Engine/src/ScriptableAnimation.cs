using UnityEngine;

/// <summary>
/// Template of one building transition effect; makes a fresh animation for each cached object.
/// </summary>
public abstract class ScriptableAnimation : ScriptableObject
{
    public abstract IBuildingAnimation CreateAnimation(CachedGameObject cgo);

    /// <summary>
    /// Puts the object back where the animation starts from.
    /// </summary>
    public abstract void Reset(CachedGameObject cgo);

    public abstract float CalculateDuration();
}
