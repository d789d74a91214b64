/*
 * Base popup for a special offer, shown either over the game screen through the window queue or as
 * a pack inside the bank popup. The two-argument OpenWindow binds the offer once through Init and
 * routes it by the offer's location. The plain OpenWindow and the window-state handler report open
 * and closed state to the special offers controller and hide or show the game HUD. Closing a bank
 * pack removes it from both the bank and the window controller.
 */
using DG.Tweening;
using TMPro;
using System;
using UnityEngine;

public abstract class UIBaseSpecialOfferPopup : UIPopupWindow, ILocalize
{
    [SerializeField] private bool _showHUDOnClose = true;
    [SerializeField] protected TMP_Text _titleTextElement;
    [SerializeField] protected TMP_Text _descriptionTextElement;
    [NonSerialized] public ISpecialOffer _specialOffer;
    [NonSerialized] public SpecialOfferSO _specialOfferSO;

    protected bool init = false;

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Only game-location offers track window state; bank packs report their closing from
        // RemoveFromBank instead.
        if(_specialOffer.LocationFlags == SpecialOfferLocation.Game) OnCurrentWindowState += OnWindowStateChandes;

        MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(true);
    }

    public override void CloseWindow()
    {
        if(_specialOffer == null) return;
        // Bank offers close only when OneTimePurchase is set; otherwise the call leaves the window
        // open.
        if(_specialOffer.LocationFlags != SpecialOfferLocation.Game)
        {
            if(_specialOffer.OneTimePurchase)
            {
                base.CloseWindow();
                RemoveFromBank();
            }
        }
        else base.CloseWindow();
    }

    private void OnWindowStateChandes(WindowState windowState)
    {
        var gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

        if(windowState.Equals(WindowState.OpenAnimation))
        {
            gameUI.HideHUD();
        }
        else if(windowState.Equals(WindowState.CloseAnimation))
        {
            if(_showHUDOnClose) gameUI.ShowHUD();
        }
        else if(windowState.Equals(WindowState.Closed))
        {
            MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(false);
            // Pairs with the subscription in OpenWindow, so the next opening does not stack a
            // second handler.
            OnCurrentWindowState -= OnWindowStateChandes;
        }
    }

    private void RemoveFromBank()
    {
        var bank = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
        bank.RemovePack(this);
        bank.RemoveChildWindow(this);

        MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(false);
        MonoSingleton<UIMainController>.Instance.RemoveWindow(this);
    }

    /// <summary>
    /// Call on Buy button click event
    /// </summary>
    public virtual void OnBuyButtonClick()
    {
        _specialOffer.Use();
    }

    public virtual void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        // Only the first call binds the offer; later calls keep it and ignore their arguments.
        if(!init) Init(specialOffer, specialOfferSO);

        if(_specialOffer.LocationFlags != SpecialOfferLocation.Game)
        {
            var gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

            gameUI.HideBottomElements();

            var bank = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
            var isBankOpen = bank.IsWindowVisible();

            // The bank is opened only if it is hidden, with a callback that shows the bottom
            // elements again.
            if(!isBankOpen)
            {
                bank.OpenPopup("default", "special_pack", "none", param => gameUI.ShowBottomElements(), true);
            }

            OpenWindow();
        }
        else OpenWindowInQueue();
    }

    public virtual void UpdateElements()
    {
        // Closing does not end the method, so the texts are still refreshed afterwards.
        if(!_specialOffer.IsAvailableOnLocation(_specialOffer.LocationFlags)) ClosePopupAccepted();

        if(_titleTextElement) _titleTextElement.text = _specialOfferSO.GetLocalizedTitleText();
        if(_descriptionTextElement) _descriptionTextElement.text = _specialOfferSO.GetLocalizedDescriptionText();
    }

    public virtual void Init(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        _specialOffer = specialOffer;
        _specialOfferSO = specialOfferSO;

        init = true;
        UpdateElements();
    }

    public void OnLanguageSwitch()
    {
        if(init) UpdateElements();
    }

    /// <summary>
    /// Reads the bound offer, so Init must have run first.
    /// </summary>
    public int Priority { get => _specialOffer.Priority; }
}
