/*
 * Level-reward event popup. After the base refresh it shows one gift per reward not yet received,
 * labels it with that reward's level, and hides every gift when there is no reward part. The
 * progress bar shows only while some gift is still unclaimed; otherwise the description text takes
 * its place.
 */
using Match3Engine;
using TMPro;
using UnityEngine;

public class UILevelsEventPopup : UISpecialEventPopup
{
    public UIGift[] gifts;

    protected override void ReceivReward(int index)
    {
    }
    
    public override void UpdateElements()
    {
        base.UpdateElements();
        bool anyLocked = false;
        for (int i = 0; i < gifts.Length; i++)
        {
            if(m_RewardPart == null)
            {
                gifts[i].gameObject.SetActive(false);
                continue;
            }
            
            // The level label is optional; Unity's object check skips gifts without one.
            if(gifts[i].level)
                gifts[i].level.text = m_RewardPart.rewards[i].level.ToString();
           
            if (m_RewardPart.rewards[i].Received)
            {
                gifts[i].gameObject.SetActive(false);
                continue;
            }

            gifts[i].gameObject.SetActive(true);
            anyLocked = true;
        }

        progressBar.gameObject.SetActive(anyLocked);
        descriptionText.gameObject.SetActive(!anyLocked);

    }

    public void ShowRewardTooltip(int index)
    {
    }

    [System.Serializable]
    public struct UIGift
    {
        public GameObject gameObject;
        public TMP_Text level;
    }
}
