/*
 * Popup that offers a lives refill for coins and counts down to the next heart. While open, it
 * listens to GameController's HeartsChanged, and both closing overrides remove that listener.
 * Buying with enough coins refills, reports analytics, saves and closes with an Accepted result.
 * When coins are short, it hands over to the bank popup, which reopens this popup with the same
 * callback when it finishes.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
using Assets.Scripts.Core;

public class UIMoreLivesPopUp : UIPopupWindow
{
    [SerializeField] private GameObject _buyButton;

    [SerializeField] private GameObject _timerDescriptionText;
    
    [SerializeField] private UIUpdater _timerUpdater;
    
    [SerializeField] private TMP_Text _timerText;
    
    [SerializeField] private TMP_Text _coinsText;
    
    [SerializeField] private TMP_Text _heartsCountText;
    
    /// <summary>
    /// Read from game settings on each open, so the shown price is also the one charged.
    /// </summary>
    private int _heartPrice;

    public override void OpenWindow()
    {
        base.OpenWindow();

        _heartPrice = ResourceManager.GetGameSettings().oneHeartPrice;
        _coinsText.text = _heartPrice.ToString();
        
        // Subscribed on every open; CloseWindow and CloseWindowWithoutHUD each unsubscribe.
        MonoSingleton<GameController>.Instance.HeartsChanged += OnHeartsChanged;
        
        _heartsCountText.text = MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>().ToString();
        
        _timerText.gameObject.SetActive(true);
        _timerDescriptionText.SetActive(true);
        _buyButton.SetActive(true);

        // Called with null to apply the current hearts state at once; the handler ignores its
        // argument.
        OnHeartsChanged(null);
    }
    
    public void OnHeartsChanged(ValueChangedArgs<int> args)
    {
        // Below the limit, the timer text refreshes once a second. At the limit, the timer and buy
        // button are hidden because there is nothing to refill.
        if (!MonoSingleton<GameController>.Instance.IsHeartsLimitReached<StandardLives>())
        {
            _timerText.gameObject.SetActive(true);
            _timerDescriptionText.SetActive(true);
            _heartsCountText.text = MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>().ToString();
            
            _timerUpdater.StartUpdater(() => { _timerText.text = GetHeartRecoveryTimeLeftString(); }, 1f);
        }
        else
        {
            _timerUpdater.StopUpdater();

            _timerText.gameObject.SetActive(false);
            _timerDescriptionText.SetActive(false);
            _buyButton.SetActive(false);
        }
    }
    
    private string GetHeartRecoveryTimeLeftString()
    {
        // Seconds become a TimeSpan: 125 shows as 02:05 and 3725 as 01:02:05.
        TimeSpan timeLeft = new TimeSpan(0, 0, MonoSingleton<GameController>.Instance.GetHeartRecoveryTimeLeft<StandardLives>());

        if (timeLeft.Hours == 0)
        {
            return $"{timeLeft.Minutes:00}:{timeLeft.Seconds:00}";
        }

        return $"{timeLeft.Hours:00}:{timeLeft.Minutes:00}:{timeLeft.Seconds:00}";
    }

    public void BuyMoreButtonAction()
    {
        PopupCallbackParameters parameters = new PopupCallbackParameters();

        if (MonoSingleton<GameController>.Instance.TrySpendCoins(_heartPrice))
        {
            MonoSingleton<GameController>.Instance.RefillHearts<StandardLives>();
            
            TrackCoinsData ctd = new TrackCoinsData("GetMoreHearts", "location", "none");
            MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(_heartPrice, ctd);
            
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData
                .SetData("coins", _heartPrice, MonoSingleton<GameController>.Instance.GetCoins(), "spend", "lives",
                    "lives_refill");
            MonoSingleton<AnalyticsController>.Instance.ProductMovement();
            
            LivesRefillReward lrr = new LivesRefillReward(1);
            MonoSingleton<AnalyticsController>.Instance.TrackReward(lrr, "lives_button", "location");
            
            MonoSingleton<StorageController>.Instance.SaveAll(false);
            
            parameters.CallbackType = PopupCallbackType.Accepted;

            // With a callback, the caller gets Accepted and the window closes. Without one,
            // CloseByButton is used, which also shows the HUD again.
            if (_callback != null)
            {
                _callback.Invoke(parameters);

                CloseWindow();
            }
            else
            {
                CloseByButton();
            }
        }
        else
        {
            UIBankPopup bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");

            // Captured into a local, so the bank callback reopens this popup with the callback
            // held now rather than whatever _callback holds later.
            Action<PopupCallbackParameters> callBackCopy = null;

            if (_callback != null)
            {
                callBackCopy = _callback.Clone() as Action<PopupCallbackParameters>;
            }

            // Runs on any bank result, since its argument is ignored.
            Action<PopupCallbackParameters> bankCallback = x =>
            {
                OpenPopup(callBackCopy, false);
            };
            
            bankPopup.OpenPopup("lives", "get_more_lives", "none", bankCallback);

            // Closes and hides the HUD while the bank popup is open.
            CloseWindowWithoutHUD();
        }
    }
    
    public void SendLives()
    {
        CloseByButton();
        FacebookActions.TryOpenSendLives();
    }
    
    public void AskForLives()
    {
        CloseByButton();
        FacebookActions.TryOpenAskLives();
    }

    public void ButtonAdvertisementAction()
    {
        CloseByButton();
    }

    /// <summary>
    /// Reports Denied to any callback, then restores the HUD and closes; the send, ask and advert
    /// buttons all close this way.
    /// </summary>
    public void CloseByButton()
    {
        PopupCallbackParameters parameters = new PopupCallbackParameters();

        parameters.CallbackType = PopupCallbackType.Denied;

        if (_callback != null)
        {
            _callback.Invoke(parameters);
        }
        
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();

        CloseWindow();
    }

    private void CloseWindowWithoutHUD()
    {
        // Calls base.CloseWindow rather than the override, so it removes the HeartsChanged handler
        // itself.
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").HideHUD();
        base.CloseWindow();
        
        MonoSingleton<GameController>.Instance.HeartsChanged -= OnHeartsChanged;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        
        MonoSingleton<GameController>.Instance.HeartsChanged -= OnHeartsChanged;
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Restores the HUD before the base class handles the escape press.
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
        base.TryCloseWindowByEscapeButton();
    }
}
