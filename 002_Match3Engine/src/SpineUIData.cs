/*
 * Holds a list of Spine skeleton assets for UI, filled in the inspector and looked up by index or
 * by asset name. charactersAnimsAmount is a separate configured count, default 4, and is not
 * derived from the array.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/SpineUIData")]
public class SpineUIData : ScriptableObject
{
    [SerializeField] private Spine.Unity.SkeletonDataAsset[] animationAssets;
    [SerializeField] private int charactersAnimsAmount = 4;
    
    public int CharAnimsAmount => charactersAnimsAmount;
    public int AnimationsAmount => animationAssets.Length;
    
    public Spine.Unity.SkeletonDataAsset GetAnimation(int id)
    {
        return animationAssets[id];
    }

    public Spine.Unity.SkeletonDataAsset GetAnimation(string name)
    {
        // Linear search that returns the first asset with a matching name. An empty array returns
        // null without logging.
        for (int i = 0; i < AnimationsAmount; i++)
        {
            if (animationAssets[i].name == name)
            {
                return animationAssets[i];
            }

            // Reaching the last element without a match logs the error, then the loop ends and
            // null is returned.
            if (i == AnimationsAmount - 1)
            {
                Debug.LogError("Spine UI database not contain " + name + " spineAsset");  
            }
        }

        return null;
    }
}
