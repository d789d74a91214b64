/*
 * Event popup for the triple hamster event: it finds the event item by name, hides the game HUD
 * while open and initialises its single hamster panel on each open. Closing is blocked while the
 * panel is buying. The close button restores the HUD, while other close paths leave it hidden. It
 * also opens the reward tooltip and the info popup.
 */
using PiggyBank;
using UnityEngine;
using UnityEngine.UI;

public class UITripleHamsterEventPopup : UISpecialEventPopup
{
    public UIHamsterPanel hamsterPanels;
    public string eventName = "TripleHamsterEventItem";
    public string infoPopupName = "TripleHamsterEventInfoPopup";
    public RectTransform window_base;
    public ScrollRect scrollRect;

    public GameObject flyObjectAsset;


    private TripleHamsterEventItem m_TripleHamsetItem;
    /// <summary>
    /// Looked up by eventName; it stays null when no item of this type has that key, and the lookup
    /// is retried on the next access.
    /// </summary>
    TripleHamsterEventItem TripleHamsterItem
    {
        get
        {
            if (m_TripleHamsetItem != null) return m_TripleHamsetItem;
            m_TripleHamsetItem = MonoSingleton<GameController>.Instance.EventController.GetByKey(eventName) as TripleHamsterEventItem;
            return m_TripleHamsetItem;
        }
    }

    UIGameWindow m_UIGameWindow;
    UIGameWindow UIGameWindow
    {
        get
        {
            if (m_UIGameWindow != null) return m_UIGameWindow;
            m_UIGameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            return m_UIGameWindow;
        }
    }

    SimpleBezierMatch3FlyAnimation m_FlyObject;
    /// <summary>
    /// Taken from flyObjectAsset on first use.
    /// </summary>
    protected SimpleBezierMatch3FlyAnimation FlyObject
    {
        get
        {
            if (m_FlyObject == null)
            {
                m_FlyObject = flyObjectAsset.GetComponent<SimpleBezierMatch3FlyAnimation>();
            }
            return m_FlyObject;
        }
    }

    [SerializeField] 
    protected PiggyBank.FlyPath m_FlyPath;
    [SerializeField] 
    protected float m_FlyItemDuration = 1;
    [SerializeField] 
    protected float m_FlyItemDelayDuration = 0.1f;
    [SerializeField] 
    protected int m_MaxFlyItemsCount;
    [SerializeField] 
    protected RectTransform m_Root;
    [SerializeField] 
    protected UIProgressBarWithCustomParts m_ProgressBar;
    [SerializeField] 
    protected RectTransform[] rewards;


    public override void OpenPopup()
    {
        UIGameWindow.HideHUD();
        // The panel is initialised only when the item exists.
        if (TripleHamsterItem != null) SetStartSettings(TripleHamsterItem.Stage);
        base.OpenPopup();
    }

    public void CloseButton()
    {
        // Ignored while the panel is buying, until its redraw clears the flag.
        if (hamsterPanels.IsBuying) return;
        CloseWindow();
        // CloseWindow hides the HUD, so the HUD is shown again after it.
        UIGameWindow.ShowHUD();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        UIGameWindow.HideHUD();
    }
    
    public override void OpenWindow()
    {
        UIGameWindow.HideHUD();
        if (TripleHamsterItem != null) SetStartSettings(TripleHamsterItem.Stage);
        base.OpenWindow();
    }
    
    public override void TryCloseWindowByEscapeButton()
    {
        CloseButton();
    }

    public override void OnStartLevel() { }
    
    public void SetStartSettings()
    {
        SetStartSettings(TripleHamsterItem.Stage);
    }
    
    public void SetStartSettings(int stage)
    {
        hamsterPanels.InitPanel(this, TripleHamsterItem);
    }
    
    public void PlayBtnClick()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI")
            .OpenWindow();
        // CloseButton may return early while buying, which leaves the game window open under this
        // popup.
        CloseButton();
    }
    
    public void ShowRewardTooltip(int stage)
    {
        UIRewardTooltipPopup rewardTooltipPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>("RewardTooltip");

        if (rewardTooltipPopup)
        {
            // Reads the cached field that TripleHamsterItem fills; stage indexes both the parts
            // and rewards.
            rewardTooltipPopup.SetData(m_TripleHamsetItem.GetIapParts[stage].reward.Products, rewards[stage].transform.position);
            rewardTooltipPopup.OpenWindow();
        }
    }

    public override void UpdateElements()
    {
        base.UpdateElements();
    }

    public void ShowInfo()
    {
        var infoPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(infoPopupName);

        // Closes this window first, which keeps the HUD hidden.
        CloseWindow();
        infoPopup.OpenPopup();
    }
    
}
