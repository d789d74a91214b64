/*
 * Shows progress through a holiday event as a bar with one marker part per rewarded level, and
 * places a clickable chest over those markers for each reward pack. Init must run first: it stores
 * the event item and main part and builds the bar. OpenWindow then switches to the active part,
 * creates the chests only on its first successful call, and hides chests whose pack level is
 * already passed. Clicking a chest opens the shared reward tooltip with that chest's products at
 * its tooltip anchor.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIEventProgressComponent : UIEventWindow
{
    [Header("EventProgress")]
    public RectTransform centerPlacement;
    [SerializeField]
    protected List<RectTransform>    giftsPlacements;

    [SerializeField]
    protected UIProgressBarWithCustomParts progressBar;

    private bool isInit = false;

    protected HolidayEventItem m_EventItem;
    protected HolidayEventPart m_EventPart;

    [SerializeField]
    protected List<UIAnimatedSendingChest> m_Chests = new List<UIAnimatedSendingChest>();

    protected UIAnimatedSendingChest    m_CurrentChest;

    [SerializeField]
    protected List<UIChest> uiChests = new List<UIChest>();

    protected int TargetPoint => m_EventItem.CurrentLevel;

    public override void Init(SpecialEventItem item)
    {
        m_EventItem = item as HolidayEventItem;
        m_EventPart = m_EventItem.GetMainPart();

        progressBar.MaxValue = m_EventItem.maxLevelToComplete;
        progressBar.MinValue = 0;
        progressBar.CurrentValue = m_EventItem.CurrentLevel;

        // The bound is inclusive, so with maxLevelToComplete 10 the levels 0 through 10 (11
        // values) are tested.
        for (int i = 0; i <= m_EventItem.maxLevelToComplete; i++)
        {
            if (m_EventPart.IsRewardedLevel(i))
            {
                // Parts are created in level order, so part index i is the i-th rewarded level;
                // GetGiftPlacement relies on this order.
                progressBar.CreatePart(i, i);
            }
        }
    }

    public override void OpenWindow()
    {
        m_EventPart = m_EventItem.GetActivePart();
        if (m_EventPart == null || !m_EventPart.IsAvailable)
        {
            return;
        }

        var uiChestsList = uiChests;
        var productsList = m_EventPart.Reward.ChildPacks;

        if (!isInit)
        {
            int[] stepLevels = new int[productsList.Count];
            // Runs to the shorter of the template list and the pack list, so chest i always has
            // both a template and a pack.
            for (int i = 0; i < uiChestsList.Count && i < productsList.Count; i++)
            {
                var placement = GetGiftPlacement(i);
                var level = productsList.Count > 0 ? productsList[Mathf.Clamp(i, 0, productsList.Count - 1)].Level : 0;
                var chest = this.InstantiateClone(uiChestsList[i], placement, Sibling.SetAsLastSibling, true) as UIAnimatedSendingChest;

                chest.Init(productsList[i].Products);
                chest.progressInfo.text = level.ToString();

                chest.OnClick += ShowTooltip;
                stepLevels[i] = level;
                m_Chests.Add(chest);
            }
            isInit = true;
        }
        for (int i = 0; i < m_Chests.Count; i++)
        {
            var chest = m_Chests[i];
            // Strictly greater, so the chest for the current level stays visible. E.g. at level 5,
            // packs at levels 3 and 5 leave only the level-5 chest shown.
            if (m_EventItem.CurrentLevel > productsList[i].Level)
            {
                chest.gameObject.SetActive(false);
            }
        }
        base.OpenWindow();
    }

    public virtual void SetProgress()
    { 
    }

    private void AnimateChest(int levelChest)
    {
        m_Chests[levelChest].Wiggle();
    }

    private void ShowTooltip(UIChest chest)
    {
        var animatedChest = chest as UIAnimatedSendingChest;
        var tooltip = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>("RewardTooltip");
        tooltip.SetData(animatedChest.Products, animatedChest.TooltipPosition.position);
        tooltip.OpenPopup();
    }

    private RectTransform GetGiftPlacement(int index)
    {
        // An index past the bar's parts yields no placement.
        if (index >= progressBar.m_Parts.Count)
            return null;

        return progressBar.m_Parts[index].transform.GetRectTransform();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Escape is handled by the window that hosts this component.
        ParentWindow.TryCloseWindowByEscapeButton();
    }
}
