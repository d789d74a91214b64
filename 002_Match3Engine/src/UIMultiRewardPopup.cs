/*
 * Lays out every reward of a mail in a row, with a plus sign between rewards that follow each
 * other. Each time a mail is set, the reward and plus objects created before are destroyed first,
 * so the layout holds only the current mail's items.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMultiRewardPopup : UIBaseMailPopup
{
    public UIAdvancedLayoutGroup layourGroup;

    private List<UIRewardItem> _rewardItems = new List<UIRewardItem>();

    private List<GameObject> _plusItems = new List<GameObject>();

    protected override void SetMail(Mail mail)
    {
        base.SetMail(mail);
        foreach (UIRewardItem rewardItem in _rewardItems)
        {
            Object.Destroy(rewardItem.gameObject);
        }
        _rewardItems.Clear();
        foreach (GameObject plusItem in _plusItems)
        {
            Object.Destroy(plusItem);
        }
        _plusItems.Clear();
        int rewardIndex = 0;
        foreach (MailRewardBase reward in mail.Rewards)
        {
            // No plus goes before the first reward: three rewards give reward, plus, reward, plus,
            // reward.
            if (rewardIndex != 0)
            {
                GameObject plusPrefab = global::ResourceManager.GetResource<GameObject>("RewardPrefabs", "DayCompletePlus");
                GameObject plusItem = Object.Instantiate(plusPrefab);
                // worldPositionStays false keeps the prefab's local position, scale and rotation
                // under the layout group.
                plusItem.transform.SetParent(layourGroup.transform, worldPositionStays: false);
                _plusItems.Add(plusItem);
            }
            GameObject rewardPrefab = global::ResourceManager.GetResource<GameObject>("RewardPrefabs", reward.GetUIPrefabName());
            UIRewardItem rewardItem = Object.Instantiate(rewardPrefab).GetComponent<UIRewardItem>();
            rewardItem.SetReward(reward);
            rewardItem.transform.SetParent(layourGroup.transform, worldPositionStays: false);
            _rewardItems.Add(rewardItem);
            rewardIndex++;
        }
        layourGroup.RebuildLayout();
    }
}
