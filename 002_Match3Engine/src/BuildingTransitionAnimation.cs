/*
 * Base for building transition effects. Subclasses supply normal and forced playback, and
 * ShouldPlay filters a request by transition type, state and skin.
 */
using UnityEngine;

public abstract class BuildingTransitionAnimation : MonoBehaviour
{
    public BuildingTransitionType targetType;
    public Building.State targetState;
    public string targetSkinName;
    public bool dontDisableGameObjectOnTransition = false;

    public float Duration { get; protected set; }

    public abstract void PlayAnimation();
    public abstract void PlayForcedAnimation();

    public bool ShouldPlay(BuildingTransitionType type, Building.State newState, string newSkinName)
    {
        if (targetType != type)
        {
            return false;
        }

        if (targetState != newState)
        {
            return false;
        }

        // A null or empty skin name matches any skin; otherwise the names must match exactly.
        return string.IsNullOrEmpty(targetSkinName) || targetSkinName.Equals(newSkinName);
    }
}
