/*
 * Pre-level window that shows the level number and the level's collect tasks, and lets the player
 * pick or buy boosters before a match-3 level starts. The same window also works as the try-again
 * screen after a failed level. SetData and SetTryLevelAgain set mode flags. OpenWindow reads those
 * flags to choose the play button text, the advertisement play type and whether to check for a
 * booster-unlock tutorial. StartLevel either loads match 3 or, in try-again mode, reloads the
 * current level through ButtonRetryAction. Closing resets the try-again flag and shows the HUD
 * again.
 */
using System;
using Match3Engine;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMatch3TaskWindow : UIBaseWindow
{
    #region Public members

    public TMP_Text LevelNum;
    public RectTransform LevelTasksContainer;
    public UICollectTaskInfo LevelTaskTemplate;
    public List<Button> windowButtons = new List<Button>();
    public List<UIBoosterElement> boosterElements;
    public UIAdvertisementButton advertisementBtn;

    /// <summary>
    /// Play-button text and ad play type used when the window opens in try-again mode.
    /// </summary>
    public PlayType playTypeTryAgain = PlayType.OnTryAgainLevel;
    public string placement = "Level_fail";
    public string sheetTitleMatch3 = "Match3";
    public string textKeyMathc3 = "TryLevelAgainWindow.ButtonRetry";

    /// <summary>
    /// The matching values used when the window opens before a level from the scene.
    /// </summary>
    public PlayType playTypeFromScene;
    public string sheetTitleScene = string.Empty;
    public string textKeyScene = "TasksForLevelWindow.Play";

    /// <summary>
    /// Indices into windowButtons; PLAY_BTN is used to find the play button's localized text, so
    /// the list order in the inspector must match.
    /// </summary>
    private const int BG_BTN = 0;
    private const int CLOSE_BTN = 1;
    private const int PLAY_BTN = 2;
    #endregion

    #region Public methods
    /// <summary>
    /// Rebuilds everything shown each time it opens. The level shown is CurrentOverrideLevel when
    /// it is not 0, otherwise the current level number, and the title and the task list both use
    /// that same number.
    /// </summary>
    public override void OpenWindow()
    {
        windowButtons.ForEach(x => x.interactable = true);
        fromMatch3 = false;
        string reckonedLevelKey = LevelLoadController.LevelKey;
        Match3Type matchType = LevelLoadController.Match3Type;
        int currentLevelNum = LevelLoadController.GetCurrentLevelNum();
        int levelOverride = LevelLoadController.CurrentOverrideLevel;

        // Update level numbers
        string levelNumTemplate;
        // Main, additional and event levels show a localized title followed by the number. Other
        // types show number/maximum, where the maximum is GetMaxMatch3Level minus one.
        if (matchType == Match3Type.Default || matchType == Match3Type.Additional || matchType == Match3Type.Event)
        {
            levelNumTemplate = $"{Language.Get("TasksForLevelWindow.TitleFmt", "Common")} {(levelOverride != 0 ? levelOverride : currentLevelNum)}";
        }
        else
        {
            var settings = ResourceManager.GetGameSettings();
            var maxOutsideLevel = settings.GetMaxMatch3Level(matchType, reckonedLevelKey) - 1;
            levelNumTemplate = $"{(levelOverride != 0 ? levelOverride : currentLevelNum)}/{maxOutsideLevel}";
            // With a maximum of 0 the text ends in "/0", and cutting the last two characters
            // leaves only the number, e.g. "5/0" becomes "5".
            if (maxOutsideLevel == 0)
                levelNumTemplate = levelNumTemplate.Remove(levelNumTemplate.Length - 2, 2);
        }
        LevelNum.text = levelNumTemplate;

        // Add tasks templates
        foreach (Transform t in LevelTasksContainer)
        {
            // Old task entries are destroyed before new ones are added, so entries from an earlier
            // open don't pile up.
            Destroy(t.gameObject);
        }
        var levelTasks = LevelLoadController.GetLevelTasks(levelOverride != 0 ? levelOverride : currentLevelNum);
        if (levelTasks != null)
        {
            // Each task maps a format string to a pair of icon id and count. The count, padded
            // with spaces, fills the string's {0} placeholder, e.g. count 12 inserts " 12 ".
            foreach (KeyValuePair<string, KeyValuePair<int, int>> t in levelTasks)
            {
                var taskInfo = Instantiate(LevelTaskTemplate, LevelTasksContainer, false);
                taskInfo.SetIcon(t.Value.Key);
                taskInfo.SetData(string.Format(t.Key, " " + t.Value.Value + " "), t.Value.Value);
                taskInfo.parentWindow = this;
                taskInfo.SubscribeForBaseEvents();
            }
        }

        //Update Booster area
        UpdateBoosters();
        // The booster-unlock tutorial check is skipped in try-again mode.
        if (!isTryAgain)
            CheckForFUE();
        // The game HUD is hidden while this window is open; CloseWindow shows it again outside
        // try-again mode.
        if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
        {
            var gameUi = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (gameUi != null)
            {
                gameUi.HideHUD();
            }
        }

        // The same window serves both modes, so the play text and the ad button are set up again
        // on every open. RemoveAllListeners keeps click handlers from stacking up across opens.
        var playBtnText = windowButtons[PLAY_BTN].GetComponentInChildren<TMPLocalize>(true);
        if (isTryAgain)
        {
            playBtnText.sheetTitle = sheetTitleMatch3;
            playBtnText.textKey = textKeyMathc3;
            advertisementBtn.playType = playTypeTryAgain;
            advertisementBtn.button.onClick.RemoveAllListeners();
            advertisementBtn.button.onClick.AddListener(() => advertisementBtn.OnShowButtonClick(placement));
        }
        else
        {
            playBtnText.sheetTitle = sheetTitleScene;
            playBtnText.textKey = textKeyScene;
            advertisementBtn.playType = playTypeFromScene;
            advertisementBtn.button.onClick.RemoveAllListeners();
            advertisementBtn.button.onClick.AddListener(() => advertisementBtn.OnShowButtonClick(placement));
        }
        // Refreshes the label after its sheet and key change.
        playBtnText.OnLanguageSwitch();
        base.OpenWindow();
    }

    /// <summary>
    /// fromMatch3 marks a window opened from inside a match-3 level. isTryAgain marks try-again
    /// mode and is cleared by SetData and CloseWindow.
    /// </summary>
    protected bool fromMatch3 = false;
    protected bool isTryAgain = false;
    /// <summary>
    /// Booster count recorded after each successful pre-level purchase, keyed by type; buying the
    /// same type again overwrites its entry.
    /// </summary>
    private Dictionary<BoosterType, int> boughtBoostersBeforeLvl = new Dictionary<BoosterType, int>();

    public void SetData(bool inMatch3)
    {
        fromMatch3 = inMatch3;
        isTryAgain = false;
    }

    public void SetTryLevelAgain(bool isTry)
    {
        isTryAgain = isTry;
    }

    /// <summary>
    /// The passed level number is used only for default and additional types. Other types ignore it
    /// and show the override or current level, as a plain titled number for the "InfinityLevels"
    /// key and as number/maximum otherwise.
    /// </summary>
    public void SetLevel(int levelNum)
    {
        int levelOverride = LevelLoadController.CurrentOverrideLevel;
        if (LevelLoadController.Match3Type == Match3Type.Default ||
            LevelLoadController.Match3Type == Match3Type.Additional)
            LevelNum.text = Language.Get("PopupTitle.Level", "Match3") + " " + LevelLoadController.GetCurrentLevelNum(levelNum);
        else
        {
            var settings = ResourceManager.GetGameSettings();
            var maxOutsideLevel = settings.GetMaxMatch3Level(LevelLoadController.Match3Type, LevelLoadController.LevelKey) - 1;
            var shownLevel = (levelOverride != 0 ? levelOverride : LevelLoadController.GetCurrentLevelNum());
            if (LevelLoadController.LevelKey == "InfinityLevels")
            {
                LevelNum.text = Language.Get("PopupTitle.Level", "Match3") + " " + shownLevel;
                return;
            }

            LevelNum.text = shownLevel + "/" + maxOutsideLevel;
            if (maxOutsideLevel == 0)
                LevelNum.text = LevelNum.text.Remove(LevelNum.text.Length - 2, 2);
        }
    }

    /// <summary>
    /// Does nothing if the window is already hidden. In try-again mode it only shows the match-3
    /// HUD. Otherwise it clears booster selections when a game controller exists and shows the game
    /// window's HUD.
    /// </summary>
    public override void CloseWindow()
    {
        if (!IsWindowVisible())
        {
            return;
        }

        if (isTryAgain)
        {
            MonoSingleton<HUDController>.Instance.ShowHUD();
        }
        else
        {
            if (MonoSingleton<GameController>.HasInstance)
            {
                MonoSingleton<GameController>.Instance.ClearSelectedBoosters();
            }
            if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
            {
                var gameUi = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
                if (gameUi != null)
                {
                    gameUi.ShowHUD();
                }
            }
        }
        // Reset here so the next open starts in normal mode unless SetTryLevelAgain is called
        // again.
        isTryAgain = false;
        base.CloseWindow();
    }

    /// <summary>
    /// All buttons are disabled first, so further clicks are ignored while closing.
    /// </summary>
    public void CloseWindowButton()
    {
        windowButtons.ForEach(x => x.interactable = false);
        // Clears boosters and quits the level only when the settings enable the next button and
        // the window came from match 3.
        if (ResourceManager.GetGameSettings().UseNextButtonInMatch3)
            if (fromMatch3)
            {
                if (MonoSingleton<GameController>.HasInstance)
                {
                    MonoSingleton<GameController>.Instance.ClearSelectedBoosters();
                    MonoSingleton<GameController>.Instance.QuitMatch3Level();
                }

            }
        // Checked before CloseWindow, which clears isTryAgain and hides the window.
        if (isTryAgain && IsWindowVisible())
        {
            MonoSingleton<GameController>.Instance.QuitMatch3Level();
        }

        CloseWindow();
    }

    /// <summary>
    /// The level reloads only if at least one life remains, but the window closes either way. A
    /// click while the window is hidden does nothing.
    /// </summary>
    public void ButtonRetryAction()
    {
        if (IsWindowVisible())
        {
            if (MonoSingleton<GameController>.Instance.GetLivesAmount() >= 1)
            {
                int match3Level = MonoSingleton<GameController>.Instance.GetMatch3Level();
                LevelLoadController.LoadLevel(match3Level);
                MonoSingleton<FieldCamera>.Instance.ShowField();
                MonoSingleton<HUDController>.Instance.HideInventory();
                MonoSingleton<HUDController>.Instance.ShowHUD();
            }
            CloseWindow();
        }
    }

    /// <summary>
    /// Same reload as the retry path, but without the life check or visibility check.
    /// </summary>
    public void ButtonAdvertisementAction()
    {
        int match3Level = MonoSingleton<GameController>.Instance.GetMatch3Level();
        LevelLoadController.LoadLevel(match3Level);
        MonoSingleton<FieldCamera>.Instance.ShowField();
        MonoSingleton<HUDController>.Instance.HideInventory();
        MonoSingleton<HUDController>.Instance.ShowHUD();
        CloseWindow();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Escape is ignored during the close animation, once closed, or while a tutorial blocks
        // it; otherwise it acts like the close button.
        if (CurrentWindowState.Equals(WindowState.CloseAnimation) || IsWindowCompletelyClosed() || _preventEscape)
        {
            return;
        }
        CloseWindowButton();
    }

    /// <summary>
    /// Try-again mode reuses the retry path. Otherwise buttons are disabled and queued windows are
    /// dropped. The match-3 scene is loaded directly when there is no scene loader. With a loader,
    /// the loader starts match 3 and base.CloseWindow closes without this class's HUD and booster
    /// handling.
    /// </summary>
    public void StartLevel()
    {
        if (isTryAgain)
        {
            ButtonRetryAction();
            return;
        }
        windowButtons.ForEach(x => x.interactable = false);
        MonoSingleton<UIMainController>.Instance.ClearToOpenQueue();
        if (MonoSingleton<SceneLoader>.Instance == null)
        {
            SceneManager.LoadScene("Match3Scene");
        }
        else
        {
            MonoSingleton<SceneLoader>.Instance.TryStartMatch3();
            base.CloseWindow();
        }
    }

    public void BuyBoostA()
    {
        OnBoosterButtonClick(BoosterType.TwoBombs);
    }
    public void BuyBoostB()
    {
        OnBoosterButtonClick(BoosterType.Lightning);
    }
    public void BuyBoostC()
    {
        OnBoosterButtonClick(BoosterType.DynamiteAndLightning);
    }

    /// <summary>
    /// Ignored when there is no game controller or the booster is locked. With none owned, it opens
    /// the buy popup at the booster's price and ProcessBuyPopupCallback handles the result. With
    /// some owned, it toggles the selection and refreshes the elements.
    /// </summary>
    public void OnBoosterButtonClick(BoosterType type)
    {
        if (!MonoSingleton<GameController>.HasInstance)
        {
            return;
        }
        if (MonoSingleton<GameController>.Instance.IsBoosterLocked(type))
        {
            return;
        }

        if (MonoSingleton<GameController>.Instance.GetBoosterCount(type) == 0)
        {
            MonoSingleton<UIMainController>.Instance
                .GetWindow<UIBuyBoosterWindow>("BuyBooster")
                .SetData(type, MonoSingleton<GameController>.Instance.BoostersSettings.GetBoosterPrice(type))
                .OpenPopup(par => ProcessBuyPopupCallback(type, par), false);
        }
        else
        {
            if (MonoSingleton<GameController>.Instance.IsBoosterSelected(type))
            {
                MonoSingleton<GameController>.Instance.DeselectBooster(type);
            }
            else
            {
                MonoSingleton<GameController>.Instance.SelectBooster(type);
            }
            UpdateBoosters();
        }
    }

    /// <summary>
    /// On acceptance, for the three pre-level boosters, a successful TryBuy3Boosters records the
    /// new count and selects the booster, while a failed purchase opens the bank popup. Elements
    /// refresh whatever the answer, but not when the controller is missing.
    /// </summary>
    void ProcessBuyPopupCallback(BoosterType booster, PopupCallbackParameters par)
    {
        if (!MonoSingleton<GameController>.HasInstance)
        {
            return;
        }
        if (par.CallbackType == PopupCallbackType.Accepted)
        {
            if (booster == BoosterType.TwoBombs || booster == BoosterType.Lightning ||
                booster == BoosterType.DynamiteAndLightning)
            {
                if (MonoSingleton<GameController>.Instance.TryBuy3Boosters(booster))
                {
                    if (!boughtBoostersBeforeLvl.ContainsKey(booster))
                        boughtBoostersBeforeLvl.Add(booster, MonoSingleton<GameController>.Instance.GetBoosterCount(booster));
                    else
                        boughtBoostersBeforeLvl[booster] = MonoSingleton<GameController>.Instance.GetBoosterCount(booster);
                    MonoSingleton<GameController>.Instance.SelectBooster(booster);
                }
                else
                {
                    ShowBankPopup(booster);
                }
            }
        }
        UpdateBoosters();
    }

    /// <summary>
    /// The first label is "match3_" plus the lowercased match-3 type name, or "match3_main" for the
    /// default type. The second names the level, e.g. "boosters_pre_level_12". The third is the
    /// level key, or "main" when it is empty. The callback runs OnBoosterButtonClick again for the
    /// same booster.
    /// </summary>
    private void ShowBankPopup(BoosterType callBackBooster)
    {
        var bankPopup = MonoSingleton<UIMainController>.Instance
            .GetWindow<UIBankPopup>("BankPopup");
        string eventKey;
        if (!LevelLoadController.Match3Type.ToString().Equals(Match3Type.Default.ToString()))
            eventKey = LevelLoadController.Match3Type.ToString();
        else
            eventKey = "main";
        bankPopup.OpenPopup(
            string.Format("match3_{0}", eventKey.ToLower()),
            string.Format("boosters_pre_level_{0}", LevelLoadController.CurrentLevel),
            !string.IsNullOrEmpty(LevelLoadController.LevelKey) ? LevelLoadController.LevelKey : "main",
            x => OnBoosterButtonClick(callBackBooster));
    }

    /// <summary>
    /// Booster elements are refreshed only while a game controller exists.
    /// </summary>
    private void UpdateBoosters()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            foreach (var e in boosterElements)
            {
                e.UpdateElement();
            }
        }
    }


    /// <summary>
    /// Returns the first element of that type, or null when none matches.
    /// </summary>
    UIBoosterElement GetBoosterElementByType(BoosterType type)
    {
        foreach (var e in boosterElements)
        {
            if (e.boosterType == type)
            {
                return e;
            }
        }
        return null;
    }

    /// <summary>
    /// Opens the booster-unlock tutorial when the current match-3 level unlocks a new booster and
    /// that booster's tutorial is scheduled. The scheduled entry is cleared before the tutorial
    /// window opens and loads it.
    /// </summary>
    void CheckForFUE()
    {
        BoosterType boosterType;
        int nextLevel = MonoSingleton<GameController>.Instance.GetMatch3Level();
        bool isBoosterUnlocked = MonoSingleton<GameController>.Instance.BoostersSettings.IsNewBoosterUnlocked(nextLevel, out boosterType);
        if (isBoosterUnlocked)
        {
            string fueKey = MonoSingleton<GameController>.Instance.FUE.GetUnlockBoosterFUEKey(boosterType);
            if (MonoSingleton<GameController>.Instance.FUE.IsFUEScheduled(fueKey))
            {
                MonoSingleton<GameController>.Instance.FUE.ClearScheduledFUE(fueKey);
                UIGameFUEWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
                if (window)
                {
                    window.OpenWindow();
                    window.LoadFUE(fueKey);
                }
            }
        }
    }
    #endregion
}
