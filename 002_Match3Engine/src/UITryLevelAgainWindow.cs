/*
 * Retry screen for a failed match-3 level. Opening it resets the record of bought boosters, clears
 * the booster selection, starts the "YouLose" audio, rebuilds the task list and hides the HUD;
 * closing it clears the selection again and shows the HUD. Booster buttons toggle the selection of
 * owned boosters or open a buy popup. An accepted popup buys three and selects them, or falls back
 * to the bank popup if the purchase fails. Retry reloads the level when a life is left, and close
 * quits the match-3 level.
 */
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class UITryLevelAgainWindow : UIBaseWindow {

    public TMP_Text LevelNum;
    public RectTransform LevelTasksContainer;
    public UICollectTaskInfo LevelTaskTemplate;
    public List<UIBoosterElement> boosterElements;
    

    [Header("Style")]


    Dictionary<BoosterType, int> boughtBoostersBeforeLvl;

    public override void OpenWindow() {
        // A new dictionary is made on every opening, so the purchases ProcessBuyPopupCallback
        // records only cover the current opening.
        boughtBoostersBeforeLvl = new Dictionary<BoosterType, int>();
        if (MonoSingleton<GameController>.HasInstance)
            MonoSingleton<GameController>.Instance.ClearSelectedBoosters();

        base.OpenWindow();

        UpdateBoosters();

        AudioAssistant.ShotWithFadeMusic("YouLose");

        // A non-zero override level takes precedence over the current level when tasks are looked
        // up.
        int levelNum = LevelLoadController.CurrentOverrideLevel != 0 ? LevelLoadController.CurrentOverrideLevel : LevelLoadController.CurrentLevel;
        foreach (Transform child in LevelTasksContainer) {
            GameObject.Destroy(child.gameObject);
        }

        Dictionary<string, KeyValuePair<int, int>> desc = LevelLoadController.GetLevelTasks(levelNum);
        if (desc != null) {
            foreach (var item in desc) {
                var taskInfo = Instantiate(LevelTaskTemplate, LevelTasksContainer, false);
                taskInfo.SetIcon(item.Value.Key);
                taskInfo.SetData(string.Format(item.Key, " " + item.Value.Value + " "), item.Value.Value);
                taskInfo.parentWindow = this;
                // Each entry is linked back to this window before it subscribes to its base
                // events.
                taskInfo.SubscribeForBaseEvents();
            }
        }


        MonoSingleton<HUDController>.Instance.HideHUD();
    }

    public override void CloseWindow() {
        if (MonoSingleton<GameController>.HasInstance)
            MonoSingleton<GameController>.Instance.ClearSelectedBoosters();

        MonoSingleton<HUDController>.Instance.ShowHUD();
        base.CloseWindow();
    }

    /// <summary>
    /// Builds the level title. Default and additional modes show the localized "Level" plus the
    /// level number. Other modes show the current level over the maximum, which is the configured
    /// maximum minus one, except under the InfinityLevels key, which uses the localized form.
    /// </summary>
    public void SetData(int levelNum) {
        int overrideLvl = LevelLoadController.CurrentOverrideLevel;
        if (LevelLoadController.Match3Type == Match3Type.Default || LevelLoadController.Match3Type == Match3Type.Additional) {
            LevelNum.text = Language.Get("PopupTitle.Level", "Match3") + " " + LevelLoadController.GetCurrentLevelNum(levelNum);
        } else {
            var maxLevelNumber = ResourceManager.GetGameSettings().GetMaxMatch3Level(LevelLoadController.Match3Type, LevelLoadController.LevelKey) - 1;
            int curlocLvl = overrideLvl != 0 ? overrideLvl : LevelLoadController.GetCurrentLevelNum();

            if (LevelLoadController.LevelKey == "InfinityLevels") {
                LevelNum.text = Language.Get("PopupTitle.Level", "Match3") + " " + curlocLvl;
            } else {
                LevelNum.text = curlocLvl + "/" + maxLevelNumber;
            }


            if(maxLevelNumber == 0) {
                // In the current-over-maximum form, a maximum of 0 leaves a two-character "/0"
                // suffix, which is cut off, so "7/0" becomes "7".
                LevelNum.text = LevelNum.text.Remove(LevelNum.text.Length - 2, 2);
            }
        }
    }

    /// <summary>
    /// Reloads the level and returns to the board without the life check that ButtonRetryAction
    /// makes.
    /// </summary>
    public void ButtonAdvertisementAction() {
        var levelToLoad = MonoSingleton<GameController>.Instance.GetMatch3Level();
        LevelLoadController.LoadLevel(levelToLoad);
        MonoSingleton<FieldCamera>.Instance.ShowField();
        MonoSingleton<HUDController>.Instance.HideInventory();
        MonoSingleton<HUDController>.Instance.ShowHUD();
        CloseWindow();
    }

    public void ButtonRetryAction() {
        if (IsWindowVisible()) {
            // With no lives left the level is not reloaded, but the window still closes.
            if (MonoSingleton<GameController>.Instance.GetLivesAmount() >= 1) {
                var levelToLoad = MonoSingleton<GameController>.Instance.GetMatch3Level();
                LevelLoadController.LoadLevel(levelToLoad);
                MonoSingleton<FieldCamera>.Instance.ShowField();
                MonoSingleton<HUDController>.Instance.HideInventory();
                MonoSingleton<HUDController>.Instance.ShowHUD();
            }

            CloseWindow();
        }
    }

    public void ButtonCloseAction() {
        if (IsWindowVisible()) {
            MonoSingleton<GameController>.Instance.QuitMatch3Level();
            CloseWindow();
        }
    }

    public void BuyBoostA() => OnBoosterButtonClick(BoosterType.TwoBombs);

    public void BuyBoostB() => OnBoosterButtonClick(BoosterType.Lightning);

    public void BuyBoostC() => OnBoosterButtonClick(BoosterType.DynamiteAndLightning);

    public void OnBoosterButtonClick(BoosterType type) {
        if (!MonoSingleton<GameController>.HasInstance) return;
        if (MonoSingleton<GameController>.Instance.IsBoosterLocked(type))
            return;

        // If none are owned, the buy popup opens with this type's price; otherwise the click
        // toggles selection and refreshes the booster elements.
        if (MonoSingleton<GameController>.Instance.GetBoosterCount(type) == 0) {
            MonoSingleton<UIMainController>.Instance.GetWindow<UIBuyBoosterWindow>("BuyBooster").SetData(type, MonoSingleton<GameController>.Instance.BoostersSettings.GetBoosterPrice(type)).OpenPopup((par) => {
                ProcessBuyPopupCallback(type, par);
            }, false);
        } else {
            if (MonoSingleton<GameController>.Instance.IsBoosterSelected(type)) {
                MonoSingleton<GameController>.Instance.DeselectBooster(type);
            } else {
                MonoSingleton<GameController>.Instance.SelectBooster(type);
            }
            UpdateBoosters();
            return;
        }

    }

    public void ShowBankPopup(BoosterType callBackBooster) {
        UIBankPopup bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
        string group = "main";
        // Any mode other than Default names the group after itself, so the first argument is
        // "match3_main" for Default and, for example, "match3_additional" for Additional.
        if (!LevelLoadController.Match3Type.ToString().Equals(Match3Type.Default.ToString())) {
            group = LevelLoadController.Match3Type.ToString();
        }

        bankPopup.OpenPopup("match3_" + group.ToLower(),
            "boosters_after_fail",
            string.IsNullOrEmpty(LevelLoadController.LevelKey) ? "main" : LevelLoadController.LevelKey, (x) => {
                OnBoosterButtonClick(callBackBooster);
            });

    }

    public void UpdateBoosters() {
        if (MonoSingleton<GameController>.HasInstance) {
            foreach (var item in boosterElements) {
                item.UpdateElement();
            }
        }
    }

    public void ProcessBuyPopupCallback(BoosterType booster, PopupCallbackParameters par) {
        if (!MonoSingleton<GameController>.HasInstance) return;
        if (par.CallbackType == PopupCallbackType.Accepted) {
            // Only these three types are bought here, three at a time; any other type goes
            // straight to the refresh.
            if (booster == BoosterType.DynamiteAndLightning || booster == BoosterType.TwoBombs || booster == BoosterType.Lightning) {
                bool b = MonoSingleton<GameController>.Instance.TryBuy3Boosters(booster, false, 3);
                if (b) {
                    // Add throws on a key that is already present, and the dictionary is only
                    // recreated in OpenWindow.
                    boughtBoostersBeforeLvl.Add(booster, MonoSingleton<GameController>.Instance.GetBoosterCount(booster));
                    MonoSingleton<GameController>.Instance.SelectBooster(booster);
                } else {
                    ShowBankPopup(booster);
                }
            }
        }

        UpdateBoosters();
    }

    public override void TryCloseWindowByEscapeButton() {
        // Escape acts only once the window is fully open, and then behaves like the close button.
        if (IsWindowCompletelyOpen())
            ButtonCloseAction();
    }
}
