/*
 * Shows a combined special offer as a grid of mini-pack popups, with a coin counter and an
 * optional countdown. Init spawns one child popup per mini-pack, or a sold-out template for
 * one-time packs already sold, and adds each one to _allPacks and the layout grid. UpdatePacks
 * runs after every purchase and on UpdateElements. It swaps newly sold-out packs for templates and
 * closes the window once no live offer remains. OpenWindow hides the game HUD, plays the packs'
 * staggered open animations and starts animating the coin label when coins change. CloseWindow
 * detaches, unregisters and destroys every pack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlledLayout;
using DG.Tweening;
using Match3Engine;
using TMPro;
using UnityEngine;

public class UICombinedSpecialOfferPopup : UIBaseSpecialOfferPopup
{
    public GameObject timerElement;
    public UIUpdater timerUpdater;
    public TMP_Text timerTextElement;
    public UIControlledGrid packsLayout;
    public TextMeshProUGUI coins;
	public float openAnimationDelay = 0.2f;
    public float coinsTextAnimationDurationMin = 0.5f;
    public float coinsTextAnimationDurationMax = 2f;
    /// <summary>
    /// Templates are matched to mini-packs by position: the template at index i stands in for the
    /// pack at index i.
    /// </summary>
    public List<UIPopupWindow> saledTemplates = new List<UIPopupWindow>();
    /// <summary>
    /// Holds offer popups and sold-out templates in display order. Pack i's open animation is
    /// delayed by openAnimationDelay times i.
    /// </summary>
    private List<UIPopupWindow> _allPacks = new List<UIPopupWindow>();
    private int _coins;
    private const string TIME_FORMAT_DAYS = "TimerFormat.Days";
    private const string TIME_FORMAT_HOURS = "TimerFormat.Hours";
    private const string TIME_FORMAT_MINUTES = "TimerFormat.Minutes";
    private void OnEnable()
    {
        if (MonoSingleton<IapController>.Instance != null)
        {
            // Subscribed while enabled so that each purchase re-runs UpdatePacks.
            MonoSingleton<IapController>.Instance.OnProductPurchasedEvent += OnProductPurchased;
        }
    }

    private void OnDisable()
    {
        if (MonoSingleton<IapController>.Instance != null)
        {
            MonoSingleton<IapController>.Instance.OnProductPurchasedEvent -= OnProductPurchased;
        }
    }

    public override void Init(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        base.Init(specialOffer, specialOfferSO);
        if (packsLayout != null)
        {
            CombinedSpecialOffer innerOffer = _specialOffer as CombinedSpecialOffer;
            CombinedSpecialOfferSO soCombened = _specialOfferSO as CombinedSpecialOfferSO;
            var miniPacks = innerOffer.miniPacks;
            var offersCount = miniPacks.Length;
            for (int i = 0; i < offersCount; i++)
            {
                var miniPack = miniPacks[i];

                // A sold-out one-time pack is shown as a template only if templates exist;
                // otherwise it is left out of the grid.
                if (miniPack.IsSoldOut() && miniPack.OneTimePurchase)
                {
                    if (saledTemplates != null && saledTemplates.Count > 0)
                    {
                        AddPack(SpawnSaled(i));
                    }
                    continue;
                }
                var popupOffer = SpawnOffer(soCombened.GetPackSO(i), miniPack);
                AddPack(popupOffer);
                if (!popupOffer.gameObject.activeSelf)
                {
                    popupOffer.OpenPopup();
                }
            }
        }
        
        UpdatePacks();
        UpdateTimerText();
    }

    private UIPopupWindow SpawnSaled(int i)
    {
        UIPopupWindow window = Instantiate(saledTemplates[i]);
        return window;
    }
    
    private void OnProductPurchased(IAPProduct obj)
    {
        UpdatePacks();
    }

    private UIBaseSpecialOfferPopup SpawnOffer(SpecialOfferSO specialOfferSO, ISpecialOffer specialOffer)
    {
        // The prefab is looked up in the uibundle asset bundle by the pack asset's popupName.
        GameObject window = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", specialOfferSO.popupName, true);
        UIBaseSpecialOfferPopup windowComponent = null;
        if (window != null)
        {
            windowComponent = window.GetComponent<UIBaseSpecialOfferPopup>();
        }
        var nameId = string.Empty;
        var windowName = string.Empty;
        if (windowComponent != null)
        {
            // Appending the offer Id gives each mini-pack its own window id, so a popup already
            // registered under that id is reused instead of being instantiated again.
            nameId = windowComponent.nameId + specialOffer.Id;
        }
        UIBaseSpecialOfferPopup popup;
        if (!MonoSingleton<UIMainController>.Instance.HasWindow(nameId))
        {
            UIBankPopup bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
            // A new copy is registered with UIMainController under the combined id before Init, so
            // later lookups find it.
            popup = Instantiate(windowComponent.gameObject).GetComponent<UIBaseSpecialOfferPopup>();
            
            popup.nameId = nameId;
            MonoSingleton<UIMainController>.Instance.AddWindow(popup);
            popup.Init(specialOffer, specialOfferSO);
        }
        else
        {
            popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBaseSpecialOfferPopup>(nameId);
        }

        return popup;
    }

    public override void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        UIGameWindow window =
            MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        window.HideHUD();
        base.OpenWindow(specialOffer, specialOfferSO);
        // UpdatePacks sets the delays that stagger these animations; with 0.2, the third pack
        // starts 0.4 later.
        for (int i = 0; i < _allPacks.Count(); i++)
        {
            _allPacks[i].windowAnimation.PlayOpenAnimation();
        }
        // Set directly to the current coin balance, without animation, before listening for
        // changes.
        CoinsValue = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData
            .GetCurrency(SoftCurrencyType.Coins);
        if (MonoSingleton<GameController>.HasInstance)
            MonoSingleton<GameController>.Instance.OnCurrencyChanged += OnCoinsChanged;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (MonoSingleton<GameController>.HasInstance)
            MonoSingleton<GameController>.Instance.OnCurrencyChanged -= OnCoinsChanged;
        // Packs are detached and unregistered in one pass and destroyed in a second. The list is
        // then emptied so a later Init starts fresh.
        foreach (var pack in _allPacks)
        {
            packsLayout.RemoveChild(pack.transform as RectTransform);
            pack.HideWindowImmediately();
            MonoSingleton<UIMainController>.Instance.RemoveWindow(pack);
        }
        foreach (var pack in _allPacks)
        {
            Destroy(pack.gameObject);
        }
        _allPacks.Clear();
    }

    public override void UpdateElements()
    {
        base.UpdateElements();
        UpdatePacks();
        UpdateTimerElemets();
    }

    private void OnCoinsChanged(SoftCurrencyType type, ValueChangedArgs<int> args){
        if(type != SoftCurrencyType.Coins)
            return;
        
        if(!gameObject.activeInHierarchy)
            return;

        // Mathf.Lerp clamps its factor to 0..1. A gain of 100000 gives 2, which is clamped to 1
        // and so uses the maximum duration, while a loss uses the minimum.
        float time = Mathf.Lerp(coinsTextAnimationDurationMin, coinsTextAnimationDurationMax, (args.New - args.Old) / 50000);

        // The tween drives CoinsValue, whose setter rewrites the label on each step as it eases
        // out toward the new total.
        Tween tween = DOTween.To((() => CoinsValue),
                (x) =>
                {
                    CoinsValue = x;
                }, args.New, time)
            .SetEase(Ease.OutCubic);
        tween.Play();
    }

    private int CoinsValue
    {
        get => _coins;
        set
        {
            _coins = value;
            coins.text = value.ToString();
        }
    }

    public void UpdatePacks()
    {
        // Walks backward so that removing and reinserting at index i leaves the lower indices
        // still to be visited in place.
        for (int i = _allPacks.Count() - 1; i >= 0; i--)
        {
            if (_allPacks[i] is UIBaseSpecialOfferPopup popup)
            {
                var pack = popup._specialOffer as SpecialOfferMiniPack;
                if (pack != null && pack.OneTimePurchase && pack.IsSoldOut())
                {
                    // The sold template is inserted at the same index, so it keeps the pack's slot
                    // in the grid.
                    RemovePack(_allPacks[i] as UIBaseSpecialOfferPopup);
                    if (saledTemplates != null && saledTemplates.Count > 0)
                    {
                        var newPack = SpawnSaled(i);
                        AddPack(newPack, i);
                    }
                }
            }
            
            packsLayout.CalculateLayout();
        }

        if (packsLayout)
        {
            packsLayout.CalculateLayout();
            for (int i = 0; i < _allPacks.Count(); i++)
            {
                if (_allPacks[i] is IWithLayout layout)
                {
                    layout.CalculateLayout();
                }
            }
        }

        for (int i = 0; i < _allPacks.Count(); i++)
        {
            _allPacks[i].windowAnimation.SetDelay(openAnimationDelay * i);
        }

        // All is true for an empty list too, so the window also closes when it holds no packs at
        // all.
        if (_allPacks.All((x) => !(x is UIBaseSpecialOfferPopup)))
        {
            CloseWindow();
        }
    }

    public void AddPack(UIPopupWindow pack, int index = -1)
    {
        AddChildPopup(pack);

        // An index of -1 appends to _allPacks; any other index inserts at that position.
        if (index >= 0)
        {
            _allPacks.Insert(index, pack);
        }
        else
        {
            _allPacks.Add(pack);
        }
        packsLayout.AddChild(pack.transform as RectTransform, index);
        // The scale is reset after reparenting because SetParent keeps world transforms by default
        // and can leave a changed local scale.
        pack.transform.SetParent(packsLayout.transform);
        pack.transform.localScale = Vector3.one;
    }

    public void RemovePack(UIPopupWindow pack)
    {
       
        // Unlike CloseWindow, this closes and unregisters the pack but does not destroy its
        // GameObject.
        _allPacks.Remove(pack);
        packsLayout.RemoveChild(pack.transform as RectTransform);
        pack.CloseWindow();
        MonoSingleton<UIMainController>.Instance.RemoveWindow(pack);
    }

    private void UpdateTimerElemets()
    {
        if (timerElement != null)
        {
            // Timed offers get a repeating UpdateTimerText call with an interval of 1 and a
            // visible timer; other offers have the timer hidden.
            if (_specialOffer.IsTimedOffer())
            {
                timerUpdater.StartUpdater(UpdateTimerText, 1f);
                timerElement.SetActive(true);
            }
            else
            {
                timerUpdater.StopUpdater();
                timerElement.SetActive(false);
            }
        }
    }

    private void UpdateTimerText()
    {
        // An expired offer closes the window instead of showing a time.
        if (_specialOffer.Expired)
        {
            CloseWindow();

            return;
        }

        int secondsLeft = _specialOffer.GetSecondsLeft();
        // Negative remaining time is clamped to zero, so the branch below always runs.
        secondsLeft = secondsLeft >= 0 ? secondsLeft : 0;
        if (secondsLeft >= 0)
        {
            var span = new TimeSpan(0, 0, secondsLeft);
            var days = span.Days;
            var hours = span.Hours;
            // The two largest units are shown. 90061 s uses the days format with 1 and 1, 3725 s
            // uses the hours format with 1 and 2, and anything under an hour shows minutes and
            // seconds.
            if (days != 0)
            {
                var format = Language.Get(TIME_FORMAT_DAYS, "Common");
                timerTextElement.text = string.Format(format, days, hours);
            }
            else if (hours != 0)
            {
                var format = Language.Get(TIME_FORMAT_HOURS, "Common");
                timerTextElement.text = string.Format(format, hours, span.Minutes);
            }
            else
            {
                var format = Language.Get(TIME_FORMAT_MINUTES, "Common");
                timerTextElement.text = string.Format(format, span.Minutes, span.Seconds);
            }
        }
    }

    void OnDestroy()
    {
        // Unsubscribes here as well in case the popup is destroyed without CloseWindow.
        if (MonoSingleton<GameController>.HasInstance)
            MonoSingleton<GameController>.Instance.OnCurrencyChanged -= OnCoinsChanged;
    }
}
