/*
 * Popup panel for three hamster stages: each stage has its own hamster image, balance counter, buy
 * button and chest, and UpdateElements redraws them all from the item's current stage. Buying the
 * current stage's product advances the stage, applies that stage's reward, flies coins toward the
 * HUD coin counter and, once the last coin lands, opens a reward popup whose close redraws the
 * panel. oldStage keeps the bought stage so that gifts, fly paths and the reward popup still use
 * it after the stage has advanced. IsBuying stays true from purchase until that redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Products;
using PiggyBank;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIHamsterPanel : UIPiggyBankPopup
{
    #region UIElements

    public TMP_Text[] coinsInfo;
    public Button[] buyButtons;
    public TMP_Text[] pricesInfo;
    public FlyPath[] flyPathes;
    public GameObject[] coinsBalances;
    public Image[] hamstersBody;
    public GameObject[] hamstersBackGlow;
    public GameObject[] chestObjects;
    public UIProgressBarWithEqualGap progressBarGoals;
    public Image CloseBg;
    public TMP_Text hamsterNameText;

    [Serializable] public struct GameObjectArray { public GameObject[] array; };
    public string[] hamstersName;
    #endregion
    
    private TripleHamsterEventItem m_TripleHamsterEventItem;
    private PiggyBankBuyIapOnlyMaxEventPart m_part;
    private UITripleHamsterEventPopup m_tripleHamsterPopup;
    private int oldStage;
    private int _stage;
    public int disableAlphaValue = 170;
    public bool IsBuying { get; private set; } = false;

    /// <summary>
    /// Both the typed and the base item fields are set before base.Init, and UpdateElements runs
    /// last so it sees the initialised state.
    /// </summary>
    public void InitPanel(UITripleHamsterEventPopup _tripleHamsterPopup, TripleHamsterEventItem _tripleHamsterItem)
    {
        m_TripleHamsterEventItem = _tripleHamsterItem;
        m_PiggyBankEventItem = _tripleHamsterItem;
        m_tripleHamsterPopup = _tripleHamsterPopup;
        m_part = m_TripleHamsterEventItem.GetActivePart();
        m_PiggyBankPart = m_PiggyBankEventItem.GetActiveBuyIapPart();
        oldStage = m_TripleHamsterEventItem.Stage;
        base.Init(_tripleHamsterItem);
        UpdateElements();
    }

    /// <summary>
    /// Buying also needs the current stage to be filled to its cap and the event to still be
    /// running.
    /// </summary>
    protected override bool IsReadyToBuy => base.IsReadyToBuy && m_PiggyBankEventItem.IsFullByStage && !m_TripleHamsterEventItem.IsEventEnd();
    
    public override void UpdateElements()
    {
        // Stage is read once so that every setter below uses the same value.
        _stage = m_TripleHamsterEventItem.Stage;
        SetHamsterName();
        SetHamstersBody();
        SetHamstersGlow();
        SetCoinsBalances();
        SetBuyButtons();
        SetChests();
        SetNotificationObject();
        IsBuying = false;
        base.UpdateElements();
    }

    void SetNotificationObject()
    {
        UITripleHamsterNotification notification = m_TripleHamsterEventItem.notificationObject.GetSource().GetComponent<UITripleHamsterNotification>();
        notification.Init(m_TripleHamsterEventItem);
        notification.SetValues();
    }

    void SetChests()
    {
        if (chestObjects == null) return;
        for (int i = 0; i < chestObjects.Length; i++)
        {
            // Chests of finished stages are hidden, and once the item is full every chest is
            // hidden.
            if (i < _stage) chestObjects[i].SetActive(false);
            if (m_TripleHamsterEventItem.IsFull)
            {
                chestObjects[i].SetActive(false);
            }
        }

        if (progressBarGoals != null)
        {
            for (int i = 0; i < progressBarGoals.m_Parts.Count; i++)
            {
                // Goal markers of finished stages are hidden, and all of them are hidden once the
                // event has ended or the item is full.
                if(i < _stage || m_TripleHamsterEventItem.IsEventEnd())
                    progressBarGoals.m_Parts[i].gameObject.SetActive(false);
                if (m_TripleHamsterEventItem.IsFull)
                {
                    progressBarGoals.m_Parts[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void SetHamsterName()
    {
        if (hamsterNameText == null) return;
        // Clamped to the last name when there are more stages than names.
        var i = _stage >= hamstersName.Length ? hamstersName.Length - 1 : _stage;
        hamsterNameText.text = Language.Get(hamstersName[i], "Events");
    }

    void SetBuyButtons()
    {
        if (buyButtons.Length == 0) return;
        var i = _stage;
        // The index is clamped by the hamster image count, so buyButtons and pricesInfo need at
        // least that many entries.
        i = i >= hamstersBody.Length ? hamstersBody.Length - 1 : i;
        IAPProduct prod = m_TripleHamsterEventItem.GetIapParts[i].IapProduct;
        
        for (int j = 0; j < buyButtons.Length; j++)
            buyButtons[j].gameObject.SetActive(false);

        // All buttons stay hidden once the item is full.
        if (m_TripleHamsterEventItem.IsFull) return;

            buyButtons[i].gameObject.SetActive(true);
            buyButtons[i].interactable = IsReadyToBuy;

            // The grey material marks a button that cannot buy yet.
            buyButtons[i].GetComponent<Image>().material =
                !IsReadyToBuy ? blackWhiteMat : null;

            var a = prod.GetPrice();
            pricesInfo[i].text = a + " " + prod.GetCurrency();
    }

    void SetCoinsBalances()
    {
        if (coinsBalances == null) return;
        for (int i = 0; i < coinsInfo.Length; i++)
        {
            if (i == _stage)
            {
                coinsBalances[i].SetActive(true);
                // Only the current stage shows its counter, for example 120/500 against that
                // stage's cap.
                coinsInfo[i].text =
                    $"{m_TripleHamsterEventItem.Balance}/{m_TripleHamsterEventItem.GetIapParts[i].MaxValue}";
            }
            else coinsBalances[i].SetActive(false);
            
            if (m_TripleHamsterEventItem.IsFull)
            {
                coinsBalances[i].SetActive(false);
            }
        }
    }

    void SetHamstersBody()
    {
        if (hamstersBody == null) return;
        for (int i = 0; i < hamstersBody.Length; i++)
        {
            // Stages up to the current one show in colour, and later ones use the grey material.
            if (i <= _stage)
            {
                hamstersBody[i].material = null;
            }
            else
            {
                hamstersBody[i].material = blackWhiteMat;
            }
        }
    }

    void SetHamstersGlow()
    {
        if (hamstersBackGlow == null) return;

        // Loops over hamstersBody's length, so hamstersBackGlow needs at least as many entries.
        for (int i = 0; i < hamstersBody.Length; i++)
        {
            if (i != _stage) hamstersBackGlow[i].SetActive(false);
            else hamstersBackGlow[i].SetActive(true);
        }
    }

    public override void BuyButtonClick()
    {
        var i = _stage;
        i = i >= hamstersBody.Length ? hamstersBody.Length - 1 : i;
        // Disabled at once so that a second tap can't start another purchase while the first one
        // is pending.
        buyButtons[i].interactable = false;
        m_part.BuyIapProduct((iapProduct) =>
        {
            // The stage is saved before UpdateStage so that gifts, coin paths and the reward popup
            // use the bought stage.
            oldStage = m_TripleHamsterEventItem.Stage;
            m_TripleHamsterEventItem.UpdateStage();
            GiveGifts();
            IsBuying = true;
            Collect();
        });
    }

    void GiveGifts()
    {
        var gifts = m_TripleHamsterEventItem.GetIapParts[oldStage].reward;
        for (int i = 0; i < gifts.Products.Count; i++)
        {
            // Each product of the bought stage's reward is applied here, before the reward popup
            // opens.
            gifts.Products[i].Use();
        }
    }
    
    protected override void Collect()
    {
        UICurrencyController currencyController =
            MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").currencyController;
        UICurrencyItem coinsItem = currencyController.GetCurrencyItem(SoftCurrencyType.Coins);

        // All coins fly from the bought stage's path to the HUD coin icon.
        flyPathes[oldStage].targetPosition = coinsItem.currencyImage.transform;
        StartCoroutine(EndCollectRoutine());
        for (int i = 0; i < m_MaxFlyItemsCount; i++)
        {
             StartCoroutine(DoCollectRoutine(i));
        }
    }

    IEnumerator EndCollectRoutine()
    {
        // Waits until the last coin lands: with 10 coins, a 0.1 s delay and a 1 s flight, that is
        // 10*0.1+1 = 2 s.
        yield return new WaitForSeconds(m_MaxFlyItemsCount * m_FlyItemDelayDuration + m_FlyItemDuration);
        GetBonusReward();
    }
    
    protected override IEnumerator DoCollectRoutine(int i)
    {
        // Staggers coin i by i delays.
        yield return new WaitForSeconds(i * m_FlyItemDelayDuration);
        var flyObject = this.InstantiateClone(FlyObject, m_Root, Sibling.SetAsLastSibling, true);
        flyObject.transform.SetParent(m_Root);
        flyObject.transform.position = flyPathes[oldStage].spawnPostion.position;
        flyObject.transform.localScale = Vector3.one;
        MonoSingleton<AudioManager>.Instance.PlayUISound("coin_add");
        float flyDuration = flyObject.FlyTo(flyPathes[oldStage].targetPosition.position, flyPathes[oldStage].p1.position,
            Vector2.one * 1.5f, m_FlyItemDuration);
        // Waits for the flight length that FlyTo returns before destroying the clone.
        yield return new WaitForSeconds(flyDuration);
        Destroy(flyObject.gameObject);
    }
    
    protected override void SetProgressBarData()
    {
        var balance = m_TripleHamsterEventItem.Balance;
        var startValue = m_TripleHamsterEventItem.GetIapParts[m_TripleHamsterEventItem.Stage].StartValue;
        var endValue = m_TripleHamsterEventItem.GetIapParts[m_TripleHamsterEventItem.Stage].MaxValue;
        var stage = m_TripleHamsterEventItem.Stage;
        // Each stage spans 33 of 99, and the stage's share of its start-to-cap range is added;
        // stage 1 with start 500, cap 1500 and balance 1000 gives 33 + 0.33*500/10 = 49.5.
        var res = stage * (33f) + 0.33f * (balance - startValue) / ((endValue - startValue) / 100f);
        m_ProgressBar.SetData(99, res, m_ProgressBar.CurrentValue);
    }
    protected override void InitProgressLimitPoint()
    {
        if (m_ProgressBar)
        {
            m_ProgressBar.MaxValue = 100;
            m_ProgressBar.MinValue = 0;
            // Integer division: with 3 parts the markers sit at 33, 66 and 99, each labelled with
            // the matching BuyIapParts entry's MinValue.
            var ratio = 100 / m_TripleHamsterEventItem.GetIapParts.Count;
            int xValue = 0;
            for (int i = 0; i < m_TripleHamsterEventItem.GetIapParts.Count; i++)
            {
                xValue += ratio;
                PiggyBankBuyIapEventPart iapPart = m_PiggyBankEventItem.BuyIapParts[i];
                m_ProgressBar.CreatePart(i, xValue, iapPart.MinValue);
            }
        }
    }
    
    void GetBonusReward()
    {
        var rewardPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardPopup>(m_TripleHamsterEventItem.rewardPopupId);
        if (rewardPopup != null)
        {
            // The products were already applied in GiveGifts; the popup gets DontUseGift and the
            // bought stage's pack.
            rewardPopup.DontUseGift = true;
            rewardPopup.GiftsPack = m_TripleHamsterEventItem.GetIapParts[oldStage].reward;
            rewardPopup.OpenPopup(OnRewardPopupClose);
        }
    }

    void OnRewardPopupClose(PopupCallbackParameters param)
    {
        // Redraws for the new stage, which also clears IsBuying.
        UpdateElements();
    }
}
