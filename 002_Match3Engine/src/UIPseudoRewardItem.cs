/*
 * Default reward item: its coroutine yields once and ends, and its image shows only while a sprite
 * is assigned. Subclasses can override both behaviours.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPseudoRewardItem : MonoBehaviour
{
    public Image rewardImage;

    public virtual System.Collections.IEnumerator ProcessReward()
    {
        yield return true;
    }

    public virtual void SetRewardImage()
    {
        rewardImage.enabled = rewardImage.sprite != null;
    }

    public virtual void SetIdleRewardAnim()
    {
    }
}
