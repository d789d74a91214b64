/*
 * Popup that shows a reward chest for GiftsPack. Opening animates the chest sending its products
 * and, unless DontUseGift was set, uses the pack, tracks each product as received and then clears
 * the pack. When the chest finishes sending, the get-reward button gives way to tap-to-continue,
 * and on close the chest and buttons are reset. Closing reports Accepted to the popup callback.
 */
using System.Collections.Generic;
using Products;
using UnityEngine;

public class UIRewardPopup : UIPopupWindow
{
    [SerializeField]
    private GameObject _getRewardButton;

    [SerializeField]
    private GameObject _tapToContinueButton;

    [SerializeField]
    protected UIAnimatedSendingChest _animatedChest;

    private ProductsPack m_GiftsPack;

    protected List<UIBaseProduct> gifts = new List<UIBaseProduct>();

    public ProductsPack GiftsPack
    {
        get { return m_GiftsPack; }
        set { m_GiftsPack = value; }
    }

    public bool DontUseGift { get; set; }

    public override void OpenWindow()
    {
        base.OpenWindow();
        transform.SetAsLastSibling();

        // Without a pack the window stays open, but no chest is shown and nothing is used.
        if (GiftsPack == null)
        {
            Debug.LogError("GiftsPack null");
            return;
        }

        _animatedChest.Init(GiftsPack.Products);
        _animatedChest.OnSendComplete += OnSendComplete;
        _animatedChest.Wiggle();
        _animatedChest.SendRewards();

        // Subscribed on each opening and removed once the window reaches Closed, so the reset runs
        // once per opening.
        OnCurrentWindowState += CurrentWindowStateChange;

        // DontUseGift covers a single opening: it is cleared here, so the next opening uses its
        // pack.
        if (!DontUseGift)
        {
            UseProduct();
        }
        else
        {
            DontUseGift = false;
        }
    }

    private void CurrentWindowStateChange(UIBaseWindow.WindowState state)
    {
        if (state == UIBaseWindow.WindowState.Closed)
        {
            _animatedChest.ResetChest();
            _getRewardButton.SetActive(true);
            _tapToContinueButton.SetActive(false);
            OnCurrentWindowState -= CurrentWindowStateChange;
        }
    }

    private void OnSendComplete(UIChest uIChest)
    {
        _getRewardButton.SetActive(false);
        _tapToContinueButton.SetActive(true);
    }

    public void OnForceSend()
    {
        _animatedChest.OnForceSend();
    }

    public override void CloseWindow()
    {
        _animatedChest.ResetChest();
        EventHelper.SafeCall(_callback, new PopupCallbackParameters() { CallbackType = PopupCallbackType.Accepted });
        base.CloseWindow();
    }

    private void UseProduct()
    {
        if (m_GiftsPack == null)
        {
            return;
        }

        m_GiftsPack.Use();

        foreach (Product product in m_GiftsPack.Products)
        {
            product.TrackProductMovement("received", m_GiftsPack.SourceId, m_GiftsPack.Key);
        }

        // Clearing the pack means a later opening with no new GiftsPack logs an error instead of
        // using the same pack twice.
        m_GiftsPack = null;
    }
}
