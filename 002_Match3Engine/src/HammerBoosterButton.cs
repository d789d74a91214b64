/*
 * Drives the hammer booster button in the HUD. It toggles hammer mode, offers a purchase when the
 * player has none left, and keeps the icon, counter and plus badge matched to GameController's
 * state. A click with boosters in stock switches the input visitor between the hammer handler and
 * the default handler. In the same step it selects or deselects the booster in GameController, so
 * the two stay in step. With zero boosters, input is locked and a buy window opens. Its callback
 * tries to buy three, and if that fails it falls back to a bank popup whose callback re-enters the
 * click handler. Refresh is where the lock flag and all visuals are recomputed.
 */
using System;
using Core.InputModule.Handlers;
using DG.Tweening;
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

public class HammerBoosterButton : MonoBehaviour
{
    public Image icon;
    public GameObject plusIcon;
    public GameObject counterIcon;
    public Button ActivateButton;
    public Material grayscaleMat;

    /// <summary>
    /// Looked up in Start among the children of counterIcon.
    /// </summary>
    private TMPro.TMP_Text counterText;
    /// <summary>
    /// Copy of GameController.IsBoosterLocked, reloaded on every Refresh.
    /// </summary>
    private bool _locked;
    private Sequence _highlightSq;

    void Start()
    {
        counterText = counterIcon.GetComponentInChildren<TMPro.TMP_Text>();
        // Refresh runs first so that _locked is current when the material is chosen. Without a
        // GameController, _locked stays false and the normal material is used.
        Refresh();

        icon.material = _locked ? grayscaleMat : null;
    }

    /// <summary>
    /// Greys out the icon and hides the plus badge.
    /// </summary>
    public void Disable()
    {
        _locked = true;
        icon.material = grayscaleMat;
        ActivateButton.interactable = _locked;

        plusIcon.SetActive(false);
    }

    /// <summary>
    /// Restores the normal icon, makes the button interactable and shows the plus badge.
    /// </summary>
    public void Enable()
    {
        icon.material = null;
        _locked = false;
        ActivateButton.interactable = !_locked;

        plusIcon.SetActive(true);
    }

    public void OnButtonClickAction()
    {
        if (_locked)
        {
            return;
        }

        // Clicks are ignored while the session reports it cannot finish.
        if (!SessionAssistant.Instance.CanIFinish())
        {
            return;
        }

        var boosterType = BoosterType.Hammer;
        // Without a GameController a click does nothing after the guards above.
        if (GameController.HasInstance)
        {
            var countUnits = GameController.Instance.GetBoosterCount(boosterType);
            // A count of zero or below leads to the buy flow instead of selecting the hammer.
            if (countUnits <= 0)
            {
                // покупка 3 бустеров
                UIBuyBoosterWindow win = UIMainController.Instance.GetWindow<UIBuyBoosterWindow>("BuyBooster");
                
                var boostersSettings = GameController.Instance.BoostersSettings;
                var price = boostersSettings.GetBoosterPrice(boosterType);
                win.SetData(boosterType, price);

                // Input stays locked while the popup is open. The callback unlocks it when the
                // player declines or the purchase succeeds.
                ControlAssistant.LockInput();
                win.OpenPopup(
                        par =>
                        {
                            if (par.CallbackType == PopupCallbackType.Accepted)
                            {
                                if (GameController.Instance.TryBuy3Boosters(boosterType))
                                {
                                    SessionAssistant.Instance.logic.AnalyticsCollector.OnBuyBooster(price, boosterType);
                                    ControlAssistant.UnlockInput();
                                }
                                else
                                {
                                    UIBankPopup bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
                                    // The placement name is "main" for the default match-3 type
                                    // and the type name otherwise, lowercased below, giving for
                                    // example "match3_main".
                                    string bankPopupLevelName = LevelLoadController.Match3Type.ToString().Equals(Match3Type.Default.ToString()) ? "main" : LevelLoadController.Match3Type.ToString();
                                    // After the bank popup, its callback re-runs this click
                                    // handler. That either finds boosters now or opens the buy
                                    // window again.
                                    bankPopup.OpenPopup(
                                            $"match3_{bankPopupLevelName.ToLower()}",
                                            "booster_hammer",
                                            !string.IsNullOrEmpty(LevelLoadController.LevelKey) ? LevelLoadController.LevelKey : "main",
                                            x => { OnButtonClickAction(); });

                                    win.CloseWindow();
                                }
                            }
                            else
                            {
                                ControlAssistant.UnlockInput();
                            }

                            // Runs after every popup result, so the counter shows any boosters
                            // just bought.
                            this.Refresh();
                        });
                // Buying never selects the hammer; the player has to tap again to enter hammer
                // mode.
                return;
            }

            // The click acts as a toggle. The visitor and GameController's selection are always
            // changed together.
            if (GameController.Instance.IsBoosterSelected(boosterType))
            {
                ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
                GameController.Instance.DeselectBooster(boosterType);
            }
            else
            {
                ControlAssistant.main.SetVisitor(HammerBoosterHandlerVisitor.GetInstance());
                GameController.Instance.SelectBooster(boosterType);
            }

            Refresh();
        }
    }

    /// <summary>
    /// Opens the bank popup with the same placement naming as above. Its callback tries to spend
    /// the booster price in coins for three hammers and, on success, records analytics and
    /// refreshes. Input is unlocked in every case.
    /// </summary>
    private void ShowBankPopup()
    {
        ControlAssistant.LockInput();

        UIBankPopup bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
        string bankPopupLevelName = LevelLoadController.Match3Type.ToString().Equals(Match3Type.Default.ToString())
            ? "main"
            : LevelLoadController.Match3Type.ToString();

        bankPopup.OpenPopup(
                $"match3_{bankPopupLevelName.ToLower()}",
                "booster_hammer",
                !string.IsNullOrEmpty(LevelLoadController.LevelKey) ? LevelLoadController.LevelKey : "main",
                x =>
                {
                    var boosterType = BoosterType.Hammer;
                    var boosterPrice = GameController.Instance.BoostersSettings.GetBoosterPrice(boosterType);

                    if (GameController.Instance && GameController.Instance.TrySpendCoins(boosterPrice))
                    {
                        // Three hammers are credited for one booster price, the same count passed
                        // to OnBuyBooster.
                        GameController.Instance.AddBooster(BoosterType.Hammer, 3);
                        SessionAssistant.Instance.logic.AnalyticsCollector.OnBuyBooster(boosterPrice, boosterType, 3);

                        var analyticsData = new TrackCoinsData($"booster_{AnalyticsConstants.GetBoosterId(boosterType)}", "boosters", "none");
                        AnalyticsController.Instance.TrackCoinsSpent(boosterPrice, analyticsData);

                        AnalyticsController.Instance.analyticsDataCollector.productMovementData.SetData(
                                "coins", boosterPrice, GameController.Instance.GetCoins(),
                                "spend", $"booster_{AnalyticsConstants.GetBoosterId(boosterType)}",
                                "boosters");

                        AnalyticsController.Instance.ProductMovement();
                        Refresh();
                    }

                    ControlAssistant.UnlockInput();
                });
    }

    /// <summary>
    /// Reloads the lock flag and applies Enable or Disable. It then updates the counter and blurs
    /// or unblurs the board to match whether the hammer is selected.
    /// </summary>
    public void Refresh()
    {
        if (GameController.HasInstance)
        {
            _locked = GameController.Instance.IsBoosterLocked(BoosterType.Hammer);

            if (_locked)
            {
                Disable();
            }
            else
            {
                Enable();
            }

            int boosterCount = GameController.Instance.GetBoosterCount(BoosterType.Hammer);
            if (boosterCount > 0)
            {
                counterText.text = boosterCount.ToString();
                counterIcon.SetActive(true);
                // With boosters in stock, the plus badge shows only when unlocked. With zero, the
                // badge keeps whatever Enable or Disable set.
                plusIcon.SetActive(!_locked);
            }
            else
            {
                counterIcon.SetActive(false);
            }

            if (GameController.Instance.IsBoosterSelected(BoosterType.Hammer))
            {
                // The slots stay blurred for as long as the hammer is selected.
                HUDController.Instance.BlurSlots();
            }
            else
            {
                HUDController.Instance.UnblurSlots();
            }
        }
        else
        {
            // Without a GameController the counter stays visible with its last text and the plus
            // badge is hidden.
            counterIcon.SetActive(true);
            plusIcon.SetActive(false);
            HUDController.Instance.UnblurSlots();
        }
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }
}
