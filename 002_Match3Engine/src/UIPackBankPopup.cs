/*
 * Bank popup that spreads special-offer packs and coin products over pages. It opens on the first
 * page, and the "look more" button shows the second. Packs live in one list sorted by descending
 * priority; opening a page moves the first packsCapacity of them under that page's grid, plays
 * staggered animations and recalculates layouts. While open it follows coin changes and animates
 * the counter, and it sends analytics when the bank or its second page is shown.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using ControlledLayout;
using DG.Tweening;

public class UIPackBankPopup : UIBankPopup
{
    /// <summary>
    /// Screen type sent to analytics: user-opened when the IAP source type is "coins_button",
    /// automatic for any other source.
    /// </summary>
    private const int BANK_OPENED_BY_USER = 0;
    private const int BANK_OPENED_AUTOMATICALLY = 1;

    [Serializable]
    public class Page
    {
        public GameObject root;
        public int packsCapacity;
        public UIControlledGrid packsLayout;
        public UIProductsContainer coinsContainer;
        public UIWindowAnimation coinsContainerAnimation;
    }
    
    [Header("Bank")]
    public Page[] pages;
    public float openAnimationDelay;
    public ScrollRect scroll;
    public TextMeshProUGUI coins;

    public float coinsTextAnimationDurationMin = 0.5f;
    public float coinsTextAnimationDurationMax = 2f;

    protected int m_coins;
    protected UIGameWindow m_gameUI;
    protected int currentPage = -1;
    protected bool ordered = false;

    private List<UISpecialPack> allPacks = new List<UISpecialPack>();
    private List<string> productKeys = new List<string>();

    protected UIGameWindow GameUI
    {
        get
        {
            if (m_gameUI == null)
            {
                m_gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            }

            return m_gameUI;
        }
    }
    
    public bool IsAllVisible
    {
        get
        {
            // True only when the last page is open; false while no page is open or pages is unset.
            return pages != null && currentPage + 1 == pages.Length;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.OnCurrencyChanged += OnCoinsChanged;
        }

        // Starts the counter from the cached saved coins without animation; later changes arrive
        // through OnCoinsChanged.
        CoinsValue = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData.GetCurrency(SoftCurrencyType.Coins);
        HideHUD();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.OnCurrencyChanged -= OnCoinsChanged;
        }
    }

    public override SpecialOfferLocation Location()
    {
        return SpecialOfferLocation.BankPack;
    }

    public override void OpenInit()
    {
        base.OpenInit();
        // Sorting before OpenPage(0) puts the highest-priority packs into the limited slots.
        OrderByPriority();

        foreach (var page in pages)
        {
            page.coinsContainer.UpdateContainer();
        }

        OpenPage(0);
    }

    protected override void OnOpenBankWindow()
    {
        if(!MonoSingleton<AnalyticsController>.HasInstance) return;
        
        productKeys.Clear();

        // One entry per first-page slot, null where the slot is empty or the pack is not a store
        // offer, followed by the coin product keys. Example: capacity 3 with a store pack and then
        // a non-store pack gives [key, null, null, coin keys...].
        for (int i = 0; i < pages[0].packsCapacity; i++)
        {
            if(i < allPacks.Count && allPacks[i]._specialOffer is StoreSpecialOffer) productKeys.Add(((StoreSpecialOffer)allPacks[i]._specialOffer).ProductKey);
            else productKeys.Add(null);
        }
        foreach (var product in pages[0].coinsContainer.GetAllItems())
        {
            productKeys.Add(product.Value.Origin.Key);
        }

        var bankOpenData = MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.shopOpenData;

        var isOfferAvailable = MonoSingleton<GameController>.Instance.SpecialOffers.IsOfferAvailable;
        var productKeysQ = productKeys;
        var timeToEnd = MonoSingleton<GameController>.Instance.SpecialOffers.GetTimeToEnd();
        var activeSegments = MonoSingleton<GameController>.Instance.SpecialOffers.GetActiveSegments();
        var screenType = (MonoSingleton<IapController>.Instance.CurrentSourceTypeID == "coins_button") ? BANK_OPENED_BY_USER : BANK_OPENED_AUTOMATICALLY;
        bankOpenData.SetData(isOfferAvailable, productKeysQ, timeToEnd, activeSegments, screenType,
            MonoSingleton<IapController>.Instance.CurrentSourceTypeID, MonoSingleton<IapController>.Instance.CurrentSourceID);        
        MonoSingleton<AnalyticsController>.Instance.BankOpen();
    }

    public override void AddPack(UIBaseSpecialOfferPopup pack)
    {
        base.AddPack(pack);
        
        if (pack is UISpecialPack) { allPacks.Add(pack as UISpecialPack); }

        // New packs start under the last page's grid; OpenPage reparents them once they fall into
        // a shown page's slots.
        pack.transform.SetParent(pages.Last().packsLayout.transform);
        pack.transform.localScale = Vector3.one;
        ordered = false;
    }

    public override void RemovePack(UIBaseSpecialOfferPopup pack)
    {
        // Does not call the base method; the pack is only dropped from this list and hidden.
        allPacks.Remove(pack as UISpecialPack);
        pack.gameObject.SetActive(false);
        ordered = false;
    }

    public void OpenPage(int index)
    {
        if (index >= 0 && index < pages.Count())
        {
            // Out-of-range indexes do nothing, so LookMoreButton with a single page leaves the
            // first page open.
            ClosePage(currentPage);
            OpenPage(pages[index]);
            currentPage = index;
        }
    }

    public void OrderByPriority()
    {
        allPacks.Sort((x, y) => y.Priority.CompareTo(x.Priority));
        ordered = true;
    }

    public void OpenPage(Page page)
    {
        // Copied before Clear so the old children can still be hidden after the grid empties its
        // list.
        var preRemoveList = new List<RectTransform>(page.packsLayout.rectChildren);
        page.packsLayout.Clear();

        foreach (var elementTransform in preRemoveList)
        {
            if (elementTransform != null) elementTransform.gameObject.SetActive(false);
        }

        // All pages share the same pack objects, so opening a page takes packs away from the grid
        // that held them. Example: capacity 4 with 6 packs shows packs 0 to 3, and capacity 0
        // shows all 6.
        int packsActive = page.packsCapacity <= 0 ? allPacks.Count() : Math.Min(page.packsCapacity, allPacks.Count());
        for (var i = 0; i < packsActive; i++)
        {
            page.packsLayout.AddChild((allPacks[i].transform as RectTransform));
            allPacks[i].gameObject.SetActive(true);
            allPacks[i].transform.SetParent(page.packsLayout.transform);
        }

        PlayOpenAnimation(page, packsActive);
        page.coinsContainer.UpdateContainer();
        page.root.SetActive(true);
        page.packsLayout.CalculateLayout();
        page.coinsContainer.layout.CalculateLayout();

        for (var i = 0; i < packsActive; i ++)
        {
            allPacks[i]._layout.CalculateLayout();
        }
    }

    public void ClosePage(int index)
    {
        if (index >= 0 && index < pages.Count())
        {
            pages[index].root.gameObject.SetActive(false);
        }
    }

    protected void PlayOpenAnimation(Page page, int count)
    {
        for (var i = 0; i < count; i++)
        {
            // Each pack waits one delay step longer than the previous one, and the coins container
            // follows the last pack. Example: with a delay of 0.1 and 3 packs, the packs start at
            // 0, 0.1 and 0.2, and the coins at 0.3.
            allPacks[i].windowAnimation.SetDelay(openAnimationDelay * i);
            allPacks[i].OpenWindow();
        }

        page.coinsContainerAnimation.SetDelay(openAnimationDelay * count);
        page.coinsContainerAnimation.PlayOpenAnimation();
    }

    private void OnCoinsChanged(SoftCurrencyType type, ValueChangedArgs<int> args)
    {
        if (type != SoftCurrencyType.Coins)
            return;

        // Changes made while the bank is hidden are not animated; OpenWindow reads the stored
        // value again on the next opening.
        if(gameObject.activeInHierarchy)
        {
            // The difference is divided by 50000 as integers, and Lerp clamps the result to 0..1.
            // A gain of 20000 gives 0 and the minimum duration; a gain of 60000 gives 1 and the
            // maximum.
            var animationTime = Mathf.Lerp(coinsTextAnimationDurationMin, coinsTextAnimationDurationMax,
                (args.New - args.Old) / 50000);

            DOTween.To(() => CoinsValue, x => CoinsValue = x, args.New, animationTime)
                .SetEase(Ease.OutSine)
                .Play();
        }
    }

    private int CoinsValue
    {
        get => m_coins;
        set
        {
            m_coins = value;
            coins.text = value.ToString();
        }
    }

    public void LookMoreButton()
    {
        var bankOpenMoreData = MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.shopOpenMoreData;

        var isOfferAvailable = MonoSingleton<GameController>.Instance.SpecialOffers.IsOfferAvailable;
        var timeToEnd = MonoSingleton<GameController>.Instance.SpecialOffers.GetTimeToEnd();
        var activeSegments = MonoSingleton<GameController>.Instance.SpecialOffers.GetActiveSegments();
        var screenType = (MonoSingleton<IapController>.Instance.CurrentSourceTypeID == "coins_button") ? BANK_OPENED_BY_USER : BANK_OPENED_AUTOMATICALLY;
        bankOpenMoreData.SetData(isOfferAvailable, timeToEnd, activeSegments, screenType,
            MonoSingleton<IapController>.Instance.CurrentSourceTypeID, MonoSingleton<IapController>.Instance.CurrentSourceID);
        MonoSingleton<AnalyticsController>.Instance.BankOpenMore();
        // Analytics are sent before switching to the second page, and the scroll is then reset to
        // its start.
        OpenPage(1);
        scroll.horizontalNormalizedPosition = 0f;
    }

    protected void HideHUD()
    {
        if(MonoSingleton<SceneLoader>.HasInstance && MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene")
        {
            GameUI.HideHUD();
        }
    }

    private void OnDestroy()
    {
        // Also unsubscribes on destruction, in case the object is destroyed while still
        // subscribed.
        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.OnCurrencyChanged -= OnCoinsChanged;
        }
    }

}
