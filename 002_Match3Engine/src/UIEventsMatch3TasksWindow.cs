/*
 * Pre-level popup for a match-3 level. On open it reads the current level from LevelLoadController
 * and either lists that level's tasks with a booster panel and Play button, or, past the last
 * level, shows a completion block whose buttons only close the window. Booster buttons toggle
 * selection on GameController, or open a buy popup when none are owned; if a purchase fails, the
 * bank opens and its callback replays the booster click. Closing clears selected boosters and
 * restores the game HUD. StartLevel either loads the match-3 scene or asks the scene loader to
 * start the level.
 */
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class UIEventsMatch3TasksWindow : UIBaseWindow
{
    [Header("UI Events Match3 Tasks Window")]
    public string eventId;

    public GameObject completeLevelsBlock;

    public GameObject boosterPanel;

    public RectTransform LevelTasksContainer;

    public TMP_Text LevelNum;
    public TMP_Text playButtonText;

    public Button playButton;

    public Button backgroundButton;

    public Button infoButton;

    public UICollectTaskInfo LevelTaskTemplate;

    /// <summary>
    /// OpenWindow resets this to false, so SetData(true) only takes effect when called after
    /// OpenWindow.
    /// </summary>
    private bool fromMatch3 = false;

    private string _localizedTitle = string.Empty;

    private string _playButtonTitle = string.Empty;

    /// <summary>
    /// Holds, per booster type, the owned count read right after each successful purchase; a later
    /// purchase of the same type overwrites it.
    /// </summary>
    private Dictionary<BoosterType, int> boughtBoostersBeforeLvl = new Dictionary<BoosterType, int>(); 

    [SerializeField]
    public List<UIBoosterElement> boosterElements;

    public override void OpenWindow()
    {
        fromMatch3 = false;
        string levelKey = LevelLoadController.LevelKey;
        var match3Type = LevelLoadController.Match3Type;

        int currentLevelNum = LevelLoadController.GetCurrentLevelNum();
        // The configured maximum minus one. E.g. a setting of 21 means levels up to 20 show tasks
        // and level 21 shows the completed state.
        int maxLevelNum = ResourceManager.GetGameSettings().GetMaxMatch3Level(match3Type, levelKey) - 1;

        // All three buttons are rewired on every open, so listeners from a previous open do not
        // stack.
        playButton.onClick.RemoveAllListeners();
        backgroundButton.onClick.RemoveAllListeners();
        infoButton.onClick.RemoveAllListeners();
        infoButton.interactable = true;

        if (currentLevelNum <= maxLevelNum)
        {
            SetPopupObjects(true);

            
            var tasksDictionary = LevelLoadController.GetLevelTasks(currentLevelNum);
            // Builds the title from the localized prefix, for example "<prefix> 5/20".
            _localizedTitle = $"{Language.Get("TasksForLevelWindow.TitleFmt", "Common")} {currentLevelNum}/{maxLevelNum}";
            _playButtonTitle = Language.Get("TasksForLevelWindow.Play", "Common");
            playButton.onClick.AddListener(StartLevel);
            backgroundButton.onClick.AddListener(CloseWindowButton);
            infoButton.onClick.AddListener(InfoButton);

            // Task views from a previous open are destroyed before the current level's tasks are
            // built.
            foreach (Transform child in LevelTasksContainer)
            {
                Destroy(child.gameObject);
            }

            if (tasksDictionary != null)
            {
                foreach (var task in tasksDictionary)
                {
                    var taskView = Instantiate(LevelTaskTemplate, LevelTasksContainer, false);
                    taskView.SetIcon(task.Value.Key);
                    // The key is a format string and Value.Value its count, padded with spaces.
                    // E.g. "Collect{0}gems" with 12 gives "Collect 12 gems"; Value.Key is the
                    // icon.
                    taskView.SetData(string.Format(task.Key, $" {task.Value.Value} "), task.Value.Value);
                    taskView.parentWindow = this;
                    taskView.SubscribeForBaseEvents();
                }
            }

            UpdateBoosters();

            CheckForFUE();

            if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
            {
                var gameWindow =
                    MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
                if (gameWindow != null)
                {
                    // The HUD stays hidden while the popup is up; CloseWindow shows it again.
                    gameWindow.HideHUD();
                }
            }
        }
        else
        {
            SetPopupObjects(false);
            _localizedTitle = Language.Get("ReceiveKeysPopup.Completed", "Common");
            _playButtonTitle = Language.Get("UserInput.Submit", "Common");
            playButton.onClick.AddListener(CloseWindowButton);
            backgroundButton.onClick.AddListener(CloseWindowButton);
            // The info button is hidden in the completed state.
            infoButton.gameObject.SetActive(false);
        }

        playButtonText.text = _playButtonTitle;
        LevelNum.text = _localizedTitle;
        base.OpenWindow();
    }

    public void OpenJournal()
    {
            CloseWindowButton();
            MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
    }

    private void InfoButton()
    {
        if (!string.IsNullOrEmpty(eventId))
        {
            EventItem currentEvent = MonoSingleton<GameController>.Instance.EventController.GetByKey(eventId);
            if (currentEvent != null)
            {
                // The callback hides the HUD again once the info popup reports back.
                currentEvent.OpenEventInfoPopup(x =>
                {
                    var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
                    window.HideHUD();
                });
            }
        }
    }

    public void SetData(bool inMatch3)
    {
        fromMatch3 = inMatch3;
    }

    public override void CloseWindow()
    {
        // An invisible window returns here, so boosters are not cleared and the HUD is not shown a
        // second time.
        if (!IsWindowVisible())
        {
            return;
        }
        // Disabled while closing; the next OpenWindow enables it again.
        infoButton.interactable = false;
        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.ClearSelectedBoosters();
        }

        if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
        {
            var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (gameWindow != null)
            {
                gameWindow.ShowHUD();
            }
        }
        

        base.CloseWindow();
    }

    public void CloseWindowButton()
    {
        // Leaves the match-3 level only when the next-button setting is on, the popup was opened
        // from match-3 and a GameController exists.
        if (ResourceManager.GetGameSettings().UseNextButtonInMatch3 && fromMatch3 && MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.ClearSelectedBoosters();
            MonoSingleton<GameController>.Instance.QuitMatch3Level();
        }
        CloseWindow();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        CloseWindowButton();
    }

    public void StartLevel()
    {
        MonoSingleton<UIMainController>.Instance.ClearToOpenQueue();
        // Without a SceneLoader the scene is loaded directly and this popup is not closed here.
        if (MonoSingleton<SceneLoader>.Instance == null)
        {
            SceneManager.LoadScene("Match3Scene");
        }
        else
        {
            infoButton.interactable = false;
            MonoSingleton<SceneLoader>.Instance.TryStartMatch3(false);
            // Calls the base close directly, skipping this class's CloseWindow, so selected
            // boosters are not cleared and ShowHUD is not called.
            base.CloseWindow();
        }
    }

    /// <summary>
    /// Each of the three wrappers maps to one fixed booster type.
    /// </summary>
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

    public void OnBoosterButtonClick(BoosterType type)
    {
        if (!MonoSingleton<GameController>.HasInstance)
            return;

        if (MonoSingleton<GameController>.Instance.IsBoosterLocked(type))
            return;

        var booster = MonoSingleton<GameController>.Instance.GetBoosterCount(type);

        // With none owned the buy popup opens with the price from the booster settings; otherwise
        // the click toggles selection.
        if (booster == 0)
        {
            var windowBooster = MonoSingleton<UIMainController>.Instance.GetWindow<UIBuyBoosterWindow>("BuyBooster");
            windowBooster.SetData(type, MonoSingleton<GameController>.Instance.BoostersSettings.GetBoosterPrice(type)).OpenPopup(par => ProcessBuyPopupCallback(type, par), false);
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

    private void ProcessBuyPopupCallback(BoosterType booster, PopupCallbackParameters par)
    {
        if (!MonoSingleton<GameController>.HasInstance)
            return;

        if (par.CallbackType == PopupCallbackType.Accepted)
        {
            // Only these three types can be bought here; any other accepted purchase falls through
            // to the refresh.
            if (booster == BoosterType.TwoBombs ||
                booster == BoosterType.Lightning ||
                booster == BoosterType.DynamiteAndLightning)
            {

                // On a successful purchase of 3, the new count is stored and the booster selected;
                // on failure the bank opens.
                if (MonoSingleton<GameController>.Instance.TryBuy3Boosters(booster, false, 3))
                {
                    if (!boughtBoostersBeforeLvl.ContainsKey(booster))
                    {
                        boughtBoostersBeforeLvl.Add(booster, MonoSingleton<GameController>.Instance.GetBoosterCount(booster));
                    }
                    else
                    {
                        boughtBoostersBeforeLvl[booster] = MonoSingleton<GameController>.Instance.GetBoosterCount(booster);
                    }

                    MonoSingleton<GameController>.Instance.SelectBooster(booster);
                }
                else
                {
                    ShowBankPopup(booster);
                }
            }
        }
        // Runs on every callback outcome, declined included.
        UpdateBoosters();
    }

    private void ShowBankPopup(BoosterType callBackBooster)
    {
        UIBankPopup bank = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
        string mType;
        // Types are compared by name: the default type maps to "main" and any other uses its own
        // name. E.g. Additional gives the source "match3_additional".
        if (!LevelLoadController.Match3Type.ToString().Equals(Match3Type.Default.ToString()))
        {
            mType = LevelLoadController.Match3Type.ToString();
        }
        else
        {
            mType = "main";
        }
        
        // The bank's callback replays the booster click, so the buy popup opens again if the count
        // is still zero.
        bank.OpenPopup($"match3_{mType.ToLower()}", $"boosters_pre_level_{LevelLoadController.CurrentLevel}", !string.IsNullOrEmpty(LevelLoadController.LevelKey) ? LevelLoadController.LevelKey : "main", _ => OnBoosterButtonClick(callBackBooster));
    }

    private void UpdateBoosters()
    {
        // Does nothing when no GameController exists.
        if (MonoSingleton<GameController>.HasInstance)
        {
            foreach (var element in boosterElements)
            {
                element.UpdateElement();
            }
        }
    }

    /// <summary>
    /// Returns the first element with the given type, or null when none match.
    /// </summary>
    private UIBoosterElement GetBoosterElementByType(BoosterType type)
    {
        foreach (var element in boosterElements)
        {
            if (element.boosterType == type)
            {
                return element;
            }
        }

        return null;
    }

    private void SetPopupObjects(bool state)
    {
        boosterPanel.SetActive(state);
        LevelTasksContainer.gameObject.SetActive(state);
        // The completion block is always shown in the opposite state to the task and booster
        // views.
        completeLevelsBlock.gameObject.SetActive(!state);
        AdditionalRoots.ForEach(x => x.gameObject.SetActive(state));
    }

    /// <summary>
    /// When the player's match-3 level unlocks a new booster whose first-use tutorial is scheduled,
    /// it clears the schedule and opens the GameFUE window with that tutorial, so it runs at most
    /// once per scheduling.
    /// </summary>
    private void CheckForFUE()
    {
        BoosterType booster;
        bool isUnlockBooster = MonoSingleton<GameController>.Instance.BoostersSettings.IsNewBoosterUnlocked(
            MonoSingleton<GameController>.Instance.GetMatch3Level(), out booster);

        if (isUnlockBooster)
        {
            string key = MonoSingleton<GameController>.Instance.FUE.GetUnlockBoosterFUEKey(booster);
            if (MonoSingleton<GameController>.Instance.FUE.IsFUEScheduled(key))
            {
                MonoSingleton<GameController>.Instance.FUE.ClearScheduledFUE(key);
                var gameFUE = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
                // Unity's object check also treats a destroyed window as absent.
                if (gameFUE)
                {
                    gameFUE.OpenWindow();
                    gameFUE.LoadFUE(key);
                }
            }
        }
    }
}
