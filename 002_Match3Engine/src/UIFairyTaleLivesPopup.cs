/*
 * Shows the lives popup for the fairy-tale event. If the event item still has lives, its button
 * simply accepts and closes. If not, the button shows a coin price and tries to buy a refill.
 * OnInit caches the event item and the heart price from game settings, and every later member
 * reads them. When the player cannot afford a refill, the popup hands its callback over to the
 * bank popup and closes. It then either finishes or reopens itself, depending on whether a refill
 * succeeds after the bank closes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core;

public class UIFairyTaleLivesPopup : UISpecialEventPopup
{
    [Header("Fairytale properties")]
    [SerializeField]
    private Localize _avaliableLivesDescription;
    [SerializeField]
    private Localize _nonAvailableLivesDescription;
    [SerializeField]
    private TMP_Text _description;
    [Space]
    [SerializeField]
    private Localize _avaliableLivesButton;
    [SerializeField]
    private TMP_Text _buttonText;
    [Space]
    [SerializeField]
    private UIEventLivesBlock _uIEventLivesBlock;
    [SerializeField]
    private Image _coinImage;
    private int _heartPrice;

    /// <summary>
    /// This is based on the event item's own lives count, not on GameController.GetLivesAmount,
    /// which OpenWindow uses for the hearts row.
    /// </summary>
    private bool HasAvaliableLives
    {
        get
        {
            return _fairyTaleEventItem.Lives > 0;
        }
    }

    private FairyTale.FairyTaleEventItem _fairyTaleEventItem;

    protected override void OnInit(SpecialEventItem specialEvent)
    {
        base.OnInit(specialEvent);
        _fairyTaleEventItem = specialEvent as FairyTale.FairyTaleEventItem;
        _heartPrice = ResourceManager.GetGameSettings().oneHeartPrice;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        SetActiveTimer();

        _uIEventLivesBlock.SetLivesAmound(MonoSingleton<GameController>.Instance.GetLivesAmount<FairyTaleLives>());
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    protected override int GetSecondsLeft()
    {
        return MonoSingleton<GameController>.Instance.GetHeartRecoveryTimeLeft<FairyTaleLives>();
    }

    /// <summary>
    /// The description, button label and coin icon all switch on lives. With lives, the button
    /// reads as a continue action. Without lives, it shows _heartPrice next to a coin.
    /// </summary>
    public override void SetupPopupCondition(string conditionID = "")
    {
        if(HasAvaliableLives)
        {
            _description.text = _avaliableLivesDescription.GetText();
            _buttonText.text = _avaliableLivesButton.GetText();
            _coinImage.enabled = false;
        }
        else
        {
            _description.text = _nonAvailableLivesDescription.GetText();
            _buttonText.text = _heartPrice.ToString();
            _coinImage.enabled = true;
        }
    }

    public override void ShowMainHUD()
    {
        // nothing to do
    }

    /// <summary>
    /// The recovery timer is only meaningful when no lives are left, so it is shown only then.
    /// </summary>
    private void SetActiveTimer()
    {
        if(HasAvaliableLives)
        {
            timerTextElement.gameObject.SetActive(false);
        }
        else
        {
            timerTextElement.gameObject.SetActive(true);
        }
    }

    public void BuyButtonClick()
    {
        if(HasAvaliableLives)
        {
            ClosePopupAccepted();
        }
        else
        {
            BuyMoreLives();
        }
    }

    /// <summary>
    /// A refill is tried first with the current coins. Only if that fails does the popup route the
    /// player to the bank.
    /// </summary>
    private void BuyMoreLives()
    {
        if(TryRefilLives())
        {
            ClosePopupAccepted();
        }
        else
        {
            UIBankPopup popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
            // The pending callback moves into a local copy and _callback is cleared before
            // CloseWindow below. The copy is then passed on either to the reopened popup or to the
            // direct invoke.
            System.Action<PopupCallbackParameters> callBackCopy = null;

            if(_callback != null)
            {
                callBackCopy = _callback.Clone() as System.Action<PopupCallbackParameters>;
                _callback = null;
            }

            // This runs when the bank popup reports back. If the player can now afford a refill,
            // the popup either closes itself as accepted (if it is still showing) or fires the
            // saved callback directly. Otherwise it reopens itself with the saved callback.
            System.Action<PopupCallbackParameters> newCallBack = (x) =>
            {
                if(TryRefilLives())
                {
                    if(IsWindowVisible())
                    {
                        ClosePopupAccepted();
                    }
                    else
                    {
                        if(callBackCopy != null)
                        {
                            callBackCopy.Invoke(new PopupCallbackParameters());
                        }
                    }
                }
                else
                {
                    OpenPopup(callBackCopy, false);
                }
            };

            popup.OpenPopup("fairy_tale_lives", "get_more_lives", "none", newCallBack);
            CloseWindow();
        }
    }

    /// <summary>
    /// Returns false when lives are above zero, because there is nothing to refill. Otherwise it
    /// spends _heartPrice coins. On success it refills the FairyTaleLives hearts and saves all
    /// storage before returning true. A failed spend returns false and changes nothing here.
    /// </summary>
    private bool TryRefilLives()
    {
        if(_fairyTaleEventItem.Lives > 0)
        {
            return false;
        }
        else
        {
            if(MonoSingleton<GameController>.Instance.TrySpendCoins(_heartPrice))
            {
                MonoSingleton<GameController>.Instance.RefillHearts<FairyTaleLives>();
                MonoSingleton<StorageController>.Instance.SaveAll(false);
                return true;
            }
        }

        return false;
    }
}
