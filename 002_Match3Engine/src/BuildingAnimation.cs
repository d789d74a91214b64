/*
 * Click animation hook that does nothing unless a subclass overrides AnimateClick.
 */
using UnityEngine;

public class BuildingAnimation : MonoBehaviour
{
    public virtual void AnimateClick()
    {
    }
}
