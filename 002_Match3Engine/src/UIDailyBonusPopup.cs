/*
 * Daily bonus popup that fills one gift slot per day from the child packs of the DailyBonus nested
 * pack. On open it refreshes the bonus system when needed and shows the days already recorded as
 * opened, each with its stored product index. If today's reward is not yet received, it draws a
 * random weighted product for today's slot and plays its opening. ApplyReward closes the window
 * and, if the reward is still unclaimed, uses and tracks that product before the bonus controller
 * records the claim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Products;
using UnityEngine;

public class UIDailyBonusPopup : UIPopupWindow
{
    const string TOOLTIP = "DailyBonus.Tooltip";
    const string TOOLTIP_BUTTON = "DailyBonus.Tooltip.Button";
    const string CHECK_CONNECTION = "DailyBonus.Tooltip.CheckConnection";
    const string CHECK_CONNECTION_BUTTON = "DailyBonus.Tooltip.CheckConnection.Button";

    
    /// <summary>
    /// 1-based day of the reward on offer, copied from the bonus controller in Init; slot rewardDay
    /// - 1 holds its gift.
    /// </summary>
    [NonSerialized, Header("DailyBonusPopup")]
    public int rewardDay;
    /// <summary>
    /// Receives the index of the product drawn by the weighted pick in GetOrigin.
    /// </summary>
    [NonSerialized]
    public int index;
    public GameObject layout;
    public List<UIAnimatedProduct> gifts;

    private NestedWeightedProductsPack _productPack;
    private UIServicePopup m_tooltipPopup;

    
    /// <summary>
    /// Built only while the list is null, from the layout children that carry a UIAnimatedProduct;
    /// children without one are skipped, so slot numbers follow the gift children in order.
    /// </summary>
    public virtual List<UIAnimatedProduct> Gifts
    {
        get
        {
            if (gifts == null)
            {
                gifts = new List<UIAnimatedProduct>();

                var l = layout.transform.childCount;

                for (int i = 0; i < l; i++)
                {
                    var gift = layout.transform.GetChild(i).GetComponent<UIAnimatedProduct>();

                    if(gift)
                        gifts.Add(gift);
                }
            }

            return gifts;
        }
    }

    /// <summary>
    /// Key of today's child pack; for example, rewardDay 3 gives DailyBonus3.
    /// </summary>
    public string PackName
    {
        get { return $"DailyBonus{rewardDay}";}
    }

    public NestedWeightedProductsPack ProductPack
    {
        get
        {
            if (_productPack == null)
            {
                _productPack = MonoSingleton<GameController>.Instance.ProductsStorage.GetPack<NestedWeightedProductsPack>("DailyBonus");
            }

            return _productPack;
        }
    }

    public UIServicePopup TooltipPopup
    {
        get
        {
            if (!m_tooltipPopup)
            {
                m_tooltipPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIServicePopup>("ServicePopup");
            }

            return m_tooltipPopup;
        }
    }
    
    

    public override void OpenWindow()
    {
        base.OpenWindow();

        Init();
    }
    
    void Init() 
    {
        var bonus = MonoSingleton<DailyBonusController>.Instance;

        // The refresh runs when Received is null or true; a failed refresh with Days above 0 shows
        // the check-connection tooltip.
        if (bonus.Received == null || bonus.Received == true)
        {
            var res = bonus.RefreshBonusSystem();
            if (!res && bonus.Days > 0)
            {
                ShowCheckConnectionTooltip();
            }
        }
        
        // Example: with index [2, 0], slot 0 opens with product 2 of DailyBonus1 and slot 1 with
        // product 0 of DailyBonus2. A slot whose product has changed is cleared before the new one
        // spawns.
        for (int i = 0; i < bonus.index.Count; i++)
        {
            var origin = GetOriginByIndex(i, bonus.index[i]);
            if (origin == null)
                continue;
            if (Gifts[i].Origin != null && Gifts[i].Origin != origin)
            {
                Gifts[i].Clear();
            }
            Gifts[i].Origin = origin;
            Gifts[i].Spawn();
            Gifts[i].animController.SetBool("Opened", true);
        }
        // Day is 1-based: day 3 draws from DailyBonus3 into slot 2, whose opening animation plays
        // from a coroutine.
        if(bonus.Received == false)
        {
            rewardDay = bonus.day;
            var origin = GetOrigin();
            if (Gifts[rewardDay - 1].Origin != null && Gifts[rewardDay - 1].Origin != origin)
            {
                Gifts[rewardDay - 1].Clear();
            }
            Gifts[rewardDay - 1].Origin = origin;
            Gifts[rewardDay - 1].Spawn();
            InitGift(Gifts[rewardDay - 1]);
        }
    }

    public void ApplyReward()
    {
        // Does nothing until the window is completely open.
        if (IsWindowCompletelyOpen())
        {
            CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted});
            if (MonoSingleton<DailyBonusController>.Instance.Received == false)
            {
                var product = Gifts[rewardDay - 1];
                // The product is used and tracked before the controller records the reward; the
                // trigger id joins the pack's source id with the day, for example SourceId_3.
                product.Origin.Use();
                product.Origin.Track();
                product.Origin.TrackProductMovement("rewarded", $"{product.Origin.ParentProductsPack.SourceId}_{rewardDay}", "location");
                MonoSingleton<DailyBonusController>.Instance.ApplyReward();
            }
        }
    }

    private void ApplyGift(UIAnimatedProduct gift)
    {
    }

    protected Product GetOrigin()
    {
        var defaultPack = ProductPack.ChildPacks.Find(x => x.Key.Equals(PackName));
        return defaultPack.WeightedProducts.GetRandomWeightedItem(out index);
    }

    Product GetOriginByIndex(int day, int index)
    {
        string rewardID = $"DailyBonus{day + 1}";
        var nestedPack = ProductPack.ChildPacks.Find(x => x.Key.Equals(rewardID));
        // An index past the end of the pack falls back to product 0, as with index 5 in a
        // three-product pack; a missing pack gives null, and Init skips that slot.
        return nestedPack ? (nestedPack.Products.Count > index ? nestedPack.Products[index] :nestedPack.Products[0]) : null;
    }
        

    private void InitGift(UIAnimatedProduct gift)
    {
        StartCoroutine(PlayAnimation(gift));
    }

    public IEnumerator PlayAnimation(UIAnimatedProduct gift)
    {
        // Waits while IsWindowCompletelyOpen returns true, then runs the gift's OpenGift to its
        // end.
        yield return new WaitWhile(IsWindowCompletelyOpen);
        yield return StartCoroutine(gift.OpenGift());
    }

    public void ShowTooltip()
    {
        // Both texts come by key from the Common localization group.
        TooltipPopup.OpenPopup(null, Language.Get(TOOLTIP, "Common"), Language.Get(TOOLTIP_BUTTON, "Common"));
    }
    
    public void ShowCheckConnectionTooltip()
    {
        TooltipPopup.OpenPopup(null, Language.Get(CHECK_CONNECTION, "Common"), Language.Get(CHECK_CONNECTION_BUTTON, "Common"));
    }
    
    
    private void TrackCoinsAnalytics()
    {
        var data = new TrackCoinsData($"daily_bonus_{MonoSingleton<DailyBonusController>.Instance.day}", "location", "none");
    }

    private void TrackAdsAnalytics()
    {
    }
}
