using System.Collections.Generic;
using Business;
using DG.Tweening;
using Products;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one chest per reward, lets the player open one, then grants it and closes.
/// </summary>
public class UIBusinessRewardPopup : UIPopupWindow
{
    [Header("Business Reward Popup")]
    [SerializeField] private TMP_Text giftBottomText;
    [SerializeField] private Button closeButton;
    [SerializeField] private UIChest uiChestTemplate;

    /// <summary>
    /// the set of empty placements for gifts 
    /// in the scene editor 
    /// </summary>
    [SerializeField] private List<RectTransform> giftPlacements;

    /// <summary>
    /// business item the rewards come from
    /// </summary>
    private TimedRewardBusinessItem businessItem;
    [SerializeField] private List<UIChest> uiChests = new List<UIChest>();
    [SerializeField] private string choseRewardKey;
    [SerializeField] private string getRewardKey;

    private UIAnimatedSendingChest currentChest;

    public void Init(TimedRewardBusinessItem item)
    {
        this.businessItem = item;
    }

    /// <summary>
    /// create a chest for each reward and open the popup
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="queue"></param>
    public override void OpenPopup(Action<PopupCallbackParameters> callback, bool queue = false)
    {
        List<Product> rewards = businessItem.GetRewardProducts();

        // Create chests for each gift point in the scene
        for (int i = 0; i < giftPlacements.Count && i < rewards.Count; i++)
        {
            RectTransform placement = giftPlacements[i];
            UIAnimatedSendingChest inst = InstantiateExtension.InstantiateClone(this, uiChestTemplate as UIChest, placement, Sibling.SetAsLastSibling, true) as UIAnimatedSendingChest;
            uiChests.Add(inst);
            inst.Init(rewards[i]);
            // Chests stay subscribed until clicked or destroyed, so OnClick can fire once per
            // chest.
            inst.OnClick += OnClick;
        }


        // Subscribes to the Window States event
        OnCurrentWindowState += OnWindowStateChange;

        SetGetGiftText(choseRewardKey);
        // The window cannot be closed until a reward has been sent.
        closeButton.interactable = false;

        base.OpenPopup(callback, queue);
    }

    /// <summary>
    /// just close popup if reward wa send
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
        if(closeButton.interactable)
        {
            base.TryCloseWindowByEscapeButton();
        }
    }

    // on closing, let the chosen chest finish sending its rewards by tap
    public override void CloseWindow()
    {
        // Throws if no chest was chosen; it is normally reached only after a chest is chosen and
        // sent.
        currentChest.SendRewardByTap = true;
        base.CloseWindow();
    }

    /// <summary>
    /// set dinnamic titles
    /// </summary>
    /// <param name="localizationKey"></param>
    private void SetGetGiftText(string localizationKey)
    {
        giftBottomText.text = Language.Get(localizationKey, "Common");
    }

    /// <summary>
    /// lock other chests input and callback  for gift sending complete
    /// </summary>
    /// <param name="chest">chest what was cliked</param>
    private void OnClick(UIChest chest)
    {
        // Turn off the input for all gifts
        LockInputOnChests();

        //start settink the reward at place
        currentChest = chest as UIAnimatedSendingChest;

        // Disable the animation at all chests except the func argument gift
        uiChests.ForEach(x =>
        {
            // Other chests are reset so only the chosen one goes on animating.
            if (x != chest)
                x.ResetChest();
        });

        // run the animations
        currentChest.SimpleSendRewards();
        // Subscribes the gift' event on sending ending
        currentChest.OnSendComplete += OnSendComplete;
        // Subscribes the gift' event on products fly complete
        currentChest.OnProductsFlightComplete += OnProductsFlightComplete;
        // Track gift clicking
        businessItem.TrackGiftClicked(chest.Products[0].Source);
        // Unsubscribes this item
        chest.OnClick -= OnClick;
    }

    private void OnSendComplete(UIChest chest)
    {
        List<Product> products = chest.Products;

        for (int i = 0; i < products.Count; i++)
        {
            Product item = products[i];

            // Rewards are granted when sending finishes, not when the chest is clicked.
            item.Use();
            item.Track();
            item.TrackProductMovement("rewarded", item.ParentProductsPack.SourceId, "business");
        }

        // business gift accepted
        _callback(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });

        // Setup the title according to the gift sending
        SetGetGiftText(getRewardKey);

        // give opportunity to close popup
        closeButton.interactable = true;
        // Unsubscribe
        currentChest.OnSendComplete -= OnSendComplete;
    }

    private void OnProductsFlightComplete()
    {
        CloseWindow();
    }

    private void WiggleAllChests()
    {
    }

    private void LockInputOnChests()
    {
        for (int i = 0; i < uiChests.Count; i++)
        {
            uiChests[i].Interactable = false;
        }
    }

    private void UnlockInputOnChests()
    {
        for (int i = 0; i < uiChests.Count; i++)
        {
            uiChests[i].Interactable = true;
        }
    }

    private void ResetAllChests()
    {
        uiChests.ForEach(x => { Destroy(x.gameObject); });
        uiChests.Clear();
    }

    private void OnWindowStateChange(UIBaseWindow.WindowState state)
    {
        if (state == WindowState.Active)
        {
            WiggleAllChests();
        }

        if (state == WindowState.Closed)
        {
            // Destroys the chests when closed so the next open does not leave extra chests in the
            // list.
            ResetAllChests();

            // Unsubscribes so reopening does not stack handlers.
            OnCurrentWindowState -= OnWindowStateChange;
        }
    }
}
