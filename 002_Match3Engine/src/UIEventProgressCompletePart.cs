/*
 * Level-complete progress block for an event: once the parent window reports Opened, it animates
 * the bar and, when the event is on a key level, prepares the matching chest and hands it to the
 * level-complete window as a reward. Chest callbacks then drive a force-send button, which is
 * visible from the end of the chest flight until the products are shown, and they re-enable the
 * chests after sending. The window-state handler is subscribed on open and removed on close.
 */
using DG.Tweening;
using UnityEngine;
using Products;

public class UIEventProgressCompletePart : UIEventProgressComponent
{


    public float progressAnimationTime;

    [SerializeField]
    private GameObject _forceGiftSend;

    [SerializeField]
    protected RectTransform m_ProductsRoot;

    public override void OpenWindow()
    {
        base.OpenWindow();

        if (m_EventPart == null || !m_EventPart.IsAvailable)
            return;
        // Only available parts listen; the Closed branch unsubscribes.
        ParentWindow.OnCurrentWindowState += OnParentWindowStateChanged;
    }


    public override void SetProgress()
    {
        progressBar.SerSimpleDataAnimatede(TargetPoint, progressAnimationTime, Ease.InOutBack);
    }

    public void OnParentWindowStateChanged(UIBaseWindow.WindowState windowState)
    {
        if (windowState == UIBaseWindow.WindowState.Opened)
        {
            SetProgress();
            CheckSendReward();
        }

        if (windowState == UIBaseWindow.WindowState.Closed)
        {
            _forceGiftSend.SetActive(false);
            ParentWindow.OnCurrentWindowState -= OnParentWindowStateChanged;
        }
    }

    public void OnForceSend()
    {
        m_CurrentChest.OnForceSend();
    }

    void CheckSendReward()
    {
        int completedCounter = 0;

        // completedCounter indexes both Reward.ChildPacks and m_Chests, so each needs an entry per
        // key level.
        if (!m_EventPart.IsOnKeyLevel(out completedCounter))
            return;

        ProductsPackWithLevel gift = m_EventPart.Reward.ChildPacks[completedCounter];

        m_CurrentChest = m_Chests[completedCounter];
        // The chest is drawn on top and kept non-interactive until OnSendComplete runs.
        m_CurrentChest.OverrideSorting = true;
        m_CurrentChest.Wiggle();
        m_CurrentChest.ProductsRoot = m_ProductsRoot;
        m_CurrentChest.OnProductsShown += OnProductShown;
        m_CurrentChest.OnChestFlightComplete += OnFlightComplete;
        OnOpen(m_CurrentChest);
        m_CurrentChest.OnClose += OnClose;
        m_CurrentChest.OnSendComplete += OnSendComplete;
        m_CurrentChest.progressInfo.gameObject.SetActive(false);
        m_CurrentChest.Interactable = false;
    }

    private void OnOpen(UIChest chest)
    {
        var item = chest.GetComponent<UILineRewardItem>();
        var levelComplete = ParentWindow as UILevelCompleteWindow;
        item.sendDestination = centerPlacement;
        levelComplete.SetEventUIReward(item);
    }
    /// <summary>
    /// Undoes the sorting override and hides the used chest.
    /// </summary>
    private void OnClose(UIChest chest)
    {
        chest.OverrideSorting = false;
        chest.gameObject.SetActive(false);
    }
    private void OnSendComplete(UIChest chest)
    {
        // Every chest is re-enabled, not only the one just sent.
        for (int i = 0; i < m_Chests.Count; i++)
        {
            m_Chests[i].Interactable = true;
        }
    }

    void OnFlightComplete() 
    {
        _forceGiftSend.SetActive(true);
    }
    void OnProductShown(UIChest chest)
    {
        _forceGiftSend.SetActive(false);
    }
}
