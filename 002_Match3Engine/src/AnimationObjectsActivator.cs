using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objects a character shows only while one of its animations plays (a tool, a prop), named by
/// that animation.
/// </summary>
public class AnimationObjectsActivator : MonoBehaviour
{
    [System.Serializable]
    public class AnimationObjects
    {
        public string animationName;
        public List<GameObject> objects = new List<GameObject>();
    }

    public List<AnimationObjects> animationObjects = new List<AnimationObjects>();

    public void SetActiveGameObject(string animationName, bool active)
    {
        foreach (var item in animationObjects)
        {
            if (item.animationName != animationName)
            {
                continue;
            }

            foreach (var go in item.objects)
            {
                if (go != null)
                {
                    go.SetActive(active);
                }
            }
        }
    }
}
