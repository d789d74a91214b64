/*
 * Drives the main game HUD: it shows hearts with a recovery or infinite-lives countdown, the
 * match-3 level and soft-currency counters, and routes button clicks to popups and to the match-3
 * start flow. CreateWindow subscribes to GameController events and refreshes at once if storage is
 * ready, or otherwise waits for ProgressLoaded; OnDestroy removes those handlers. Opening a
 * full-screen window hides the bottom HUD (sometimes the top as well), and popup close callbacks
 * bring it back through ShowHUD or ShowDefaultPanel. A single timerUpdater is shared by the hearts
 * recovery and infinite-lives countdowns, so each one stops the updater before it starts its own.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class UIGameWindow : UISimpleWindow, ILocalize, IUIDisableAutoClose
{
	/// <summary>
	/// Signature of the static OnAnimationsCompleted event, which takes no arguments.
	/// </summary>
	public delegate void ProgressAnimationsCallBack();

	public TMP_Text heartsCountTextElement;
	public TMP_Text heartsTimerTextElement;
	public TMP_Text levelMatch3TextElement;
	public Image infinityLivesIcon;
	public UIUpdater timerUpdater;
	public UIDialogueBubble dialogueBubble;
	public UIBubbles bubbles;
	public UIElementBaseAnimation match3LevelButtonAnimation;
	public UIElementBaseAnimation topElementsAnimation;
	public UITrainingJournalButton trainingJournalButton;
	public UIJournalButton journalButton;
	public UIRewardChestButton rewardChestButton;
	public UIBlackoutScreen blackoutScreen;
	public UINotificationsPanel notificationsPanel;
	public UIEventNotificationController eventNotificationController;
	public UIBuildingIconsContainer iconsContainer;
	public UIQuestNotification questNotification;
	[SerializeField]
	private GameObject _gpButton;
	public List<GameObject> cloudManagers = new List<GameObject>();
	public GameObject hudElements;
	public GameObject additionalMatch3Play;
	public GameObject sharingButton;
	/// <summary>
	/// Static, so it is shared by every instance; PlayCoinAnimation resets it to zero.
	/// </summary>
	public static int LastMoneyChange;
	/// <summary>
	/// Static counterpart for stars; PlayStarAnimation resets it to zero.
	/// </summary>
	public static int LastKeysChange;
	/// <summary>
	/// When true, hiding and showing the bottom HUD also hides and shows the journal button's
	/// notification sign.
	/// </summary>
	public bool newQuestReady;
	public bool schoolAvailableLevels;
	public UICurrencyController currencyController;
	/// <summary>
	/// One-shot event: AnimationsCompleted raises it and then drops every subscriber, so handlers
	/// must subscribe again for each round.
	/// </summary>
	public static event ProgressAnimationsCallBack OnAnimationsCompleted;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        // If storage is missing or not ready, progress data isn't available yet, so the first
        // refresh waits for ProgressLoaded; otherwise the event may already have fired, so the
        // refresh runs now.
        if (!MonoSingleton<Assets.Scripts.Core.StorageController>.HasInstance || !MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.isReady)
        {
            MonoSingleton<GameController>.Instance.ProgressLoaded += OnProgressLoaded;
        }
        else
        {
            UpdateElements();
        }
        MonoSingleton<GameController>.Instance.HeartsChanged += OnHeartsChanged;
        MonoSingleton<GameController>.Instance.CoinsChanged += OnCoinsChanged;
        // OnCurrencyChanged binds to the OnCoinsChanged overload that takes a currency type, so
        // any currency can be refreshed; CoinsChanged binds to the coins-only overload.
        MonoSingleton<GameController>.Instance.OnCurrencyChanged += OnCoinsChanged;
        MonoSingleton<GameController>.Instance.StarsChanged += OnStarsChanged;
        MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange += OnInfiniteLivesChanged;
        // Both of these events fall through to the same full refresh; the bool overload of
        // UpdateElements exists only to fit an event signature that passes a flag.
        MonoSingleton<GameController>.Instance.OnSoftReset += UpdateElements;
        MonoSingleton<GameController>.Instance.OnMatch3Completed += UpdateElements;
        MonoSingleton<GameController>.Instance.OnUpdateCurrencyChanged += UpdateCurrencysCount;
        GameSettings gameSettings = MonoSingleton<GameController>.Instance.GameSettings;
        // The share button's visibility is read once at creation, so later changes to the setting
        // are not picked up here.
        sharingButton.SetActive(gameSettings.sharingSettings.enableZooShare);
    }

    private void OnDestroy()
    {
        // The controller may be gone already during teardown. Removing a handler that was never
        // added, such as ProgressLoaded when storage was ready, does nothing.
        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.ProgressLoaded -= OnProgressLoaded;
            MonoSingleton<GameController>.Instance.HeartsChanged -= OnHeartsChanged;
            MonoSingleton<GameController>.Instance.CoinsChanged -= OnCoinsChanged;
            MonoSingleton<GameController>.Instance.StarsChanged -= OnStarsChanged;
            MonoSingleton<GameController>.Instance.OnCurrencyChanged -= OnCoinsChanged;
            MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange -= OnInfiniteLivesChanged;
            MonoSingleton<GameController>.Instance.OnUpdateCurrencyChanged -= UpdateCurrencysCount;
            MonoSingleton<GameController>.Instance.OnSoftReset -= UpdateElements;
            MonoSingleton<GameController>.Instance.OnMatch3Completed -= UpdateElements;
        }
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Escape never closes this window. It opens the quit prompt, and only while no cutscene
        // action is running.
        if (!MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
        {
            MonoSingleton<UIMainController>.Instance.ShowQuitGameWindow();
        }
    }

    public void UpdateMatch3Button()
    {
        // When additionalMatch3Play is assigned, this always hides it.
        if (additionalMatch3Play == null)
        {
            return;
        }
        additionalMatch3Play.SetActive(false);
        
    }

    public void OnHeartsButtonClick()
    {
        // With hearts at or above the configured maximum there is nothing to buy, so an info popup
        // opens with an empty callback; otherwise the more-lives purchase popup opens.
        if (MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>() >= ResourceManager.GetGameSettings().maxHearts)
        {
            UILivesPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UILivesPopup>("LivesPopup");
            window.OpenPopup(delegate
            {
            });
            return;
        }
        UIMoreLivesPopUp moreLivesPopUp = MonoSingleton<GameController>.Instance.
            GetMoreLivesPopup<UIMoreLivesPopUp, StandardLives>();
        moreLivesPopUp.OpenWindow();
    }

    public void RefreshInfinityLivesCounter()
    {
        OnInfiniteLivesChanged(MonoSingleton<GameController>.Instance.IsInfiniteLivesActive<StandardLives>());
    }

    public void OnCoinsButtonClick()
    {
        // The HUD is hidden while the bank is open and comes back only through the popup's close
        // callback.
        HideHUD();
        UIBankPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
        window.IsForceOpen = true;
        window.OpenPopup("coins_button","coins","none", delegate
        {
            ShowHUD();
        });
    }

    public void OnStarsButtonClick()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow("ReceiveKeys").OpenWindow();
    }

    public void OnCurrencyButtonClick(SoftCurrencyType currencyType)
    {
        var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIReceiveCurrencyPopup>("ReceiveCurrencyPopup");
        window.currencyType = currencyType;
        window.OpenWindowInQueue();
    }

    public void OnSettingsButtonClick()
    {
        MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
        MonoSingleton<UIMainController>.Instance.GetWindow("Settings").OpenWindow();
        // Hides the HUD of the window registered as "GameUI" rather than calling HideHUD on this
        // instance directly.
        UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        window.HideHUD();
    }

    public void OnShareButtonClick()
    {
        SharingItem item = MonoSingleton<SharingManager>.Instance.settings.GetItem(SharingManager.SharingType.Zoo);
        UIZooShareWindow zooShareWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIZooShareWindow>("ZooShareWindow");
        // Title, subject and body are localized from the "Facebook" category using keys held by
        // the Zoo sharing item.
        string title = Language.Get(item.title, "Facebook");
        string subject = Language.Get(item.subject, "Facebook");
        string body = Language.Get(item.body, "Facebook");
        string imagePath = item.imagePath;
        zooShareWindow.SetData(title, subject, body, imagePath);
        // The delegate is declared before it is assigned so the lambda can refer to its own
        // variable. When the share window captures its screenshot, the dialogue bubble is hidden.
        UnityAction onCaptureScreenShot = null;
        onCaptureScreenShot = () => {
            dialogueBubble.gameObject.SetActive(false);
            onCaptureScreenShot = null;
        };

        zooShareWindow.onCaptureScreenShot += onCaptureScreenShot;
        MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
        MonoSingleton<UIMainController>.Instance.GetWindow("ZooShareWindow").OpenWindow();
        HideHUD();
        CharactersOnOff.SetOnChars();
    }

    public void OnGpButtonClick()
    {
        // If already connected, shows the achievements UI; otherwise it only starts initialization
        // and connection, and a second tap is needed to see achievements.
        if (GplayServices.Connected)
        {
            Social.Active.ShowAchievementsUI();
        }
        else
        {
            GplayServices.InitAndConnect(true);
        }
    }

    /// <summary>
    /// Default-mode entry point. Lives are set to StandardLives before the level check. Example:
    /// level 40 with a maximum of 50 continues to the typed overload with an empty key, while level
    /// 50 with a maximum of 50 shows the max-level popup.
    /// </summary>
    public void OnStartMatch3ButtonClick()
    {
        int match3Level = MonoSingleton<GameController>.Instance.GetMatch3Level();
        int maxMatch3Level = ResourceManager.GetGameSettings().GetMaxMatch3Level(Match3Type.Default);
        MonoSingleton<GameController>.Instance.SetCurrentLives<StandardLives>();
        if (match3Level < maxMatch3Level)
        {
            OnStartMatch3ButtonClick(Match3Type.Default);
        }
        else
        {
            UIMaxMatch3LevelPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMaxMatch3LevelPopup>("MaxMatch3LevelPopup");
            window.blockType = UIMaxMatch3LevelPopup.BlockProgressType.Level;
            window.OpenPopup(delegate
            {
            });
        }
    }

    public void OnStartMatch3ButtonClick(Match3Type type)
    {
        OnStartMatch3ButtonClick(type, string.Empty);
    }

    /// <summary>
    /// Event levels branch off to their own flow before any max-level check or save. Every other
    /// type is checked against its per-key maximum, saved, and queued into the tasks window.
    /// </summary>
    public void OnStartMatch3ButtonClick(Match3Type type, string key)
    {
        if (type.Equals(Match3Type.Event))
        {
            OnStartEvenMatch3ButtonClick(type, key);
            return;
        }
        CharactersOnOff.SetOffChars();
        UIBaseWindow window = MonoSingleton<UIMainController>.Instance.GetWindow("Journal");
        // The bool cast uses Unity's object check, so a null or destroyed journal window is
        // skipped.
        if((bool)window)
        {
            window.CloseWindow();
        }
        int maxMatch3Level = ResourceManager.GetGameSettings().GetMaxMatch3Level(type, key);
        int match3Level = MonoSingleton<GameController>.Instance.GetMatch3Level(key, type);
        // Example: type Default, key "", level 50 with a maximum of 50, so the check fails and
        // nothing is loaded or saved.
        if (match3Level >= maxMatch3Level)
        {
            UIMaxMatch3LevelPopup maxLevelPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIMaxMatch3LevelPopup>("MaxMatch3LevelPopup");
            maxLevelPopup.blockType = UIMaxMatch3LevelPopup.BlockProgressType.Level;
            maxLevelPopup.OpenPopup(delegate
            {
            });
            return;
        }
        // Progress is saved before the level load state is set, so nothing is lost when the
        // match-3 scene takes over.
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll();
        // Key and type are set before SetCurrentLevelNum, which is called with no argument here
        // and so presumably resolves the level from them.
        LevelLoadController.SetKey(key);
        LevelLoadController.SetMatch3Type(type);
        LevelLoadController.SetCurrentLevelNum();
        UIMatch3TaskWindow tasksWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
        tasksWindow.OpenWindowInQueue();
        HideBottomElements();
    }

    /// <summary>
    /// Explicit-level entry: it skips the max-level check and SaveAll, and stores overrideLevel (0
    /// by default) for the level loader.
    /// </summary>
    public void OnStartMatch3ButtonClick(Match3Type type, string key, int level, int overrideLevel = 0)
    {
        CharactersOnOff.SetOffChars();
        UIBaseWindow modeWindow = MonoSingleton<UIMainController>.Instance.GetWindow("Journal");
        if ((bool)modeWindow)
        {
            modeWindow.CloseWindow();
        }

        LevelLoadController.SetKey(key);
        LevelLoadController.SetMatch3Type(type);
        LevelLoadController.SetCurrentLevelNum(level);
        LevelLoadController.CurrentOverrideLevel = overrideLevel;
        UIMatch3TaskWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
        window.OpenWindowInQueue();
        HideBottomElements();
    }

    /// <summary>
    /// Event flow: it closes the journal, sets the key and type, and opens the event tasks window
    /// instead of the standard one, with no max-level check and no save.
    /// </summary>
    public void OnStartEvenMatch3ButtonClick(Match3Type type, string key)
    {
        CharactersOnOff.SetOffChars();
        UIBaseWindow journalWindow = MonoSingleton<UIMainController>.Instance.GetWindow("Journal");
        if ((bool)journalWindow)
        {
            journalWindow.CloseWindow();
        }
        LevelLoadController.SetKey(key);
        LevelLoadController.SetMatch3Type(type);
        LevelLoadController.SetCurrentLevelNum();
        UIEventsMatch3TasksWindow tasksWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIEventsMatch3TasksWindow>("EventTasksForLevel");
        tasksWindow.OpenWindowInQueue();
        HideBottomElements();
    }

    public void OnRewardChestButtonClick()
    {
        // When a reward is available, the chest popup opens and the button's pulse stops;
        // otherwise a locked-info popup opens.
        if (rewardChestButton.RewardAvailable)
        {
            UIRewardChestPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardChestPopup>("RewardChestPopup");
            window.OpenPopup();
            rewardChestButton.PulseButtonAnim(false);
            return;
        }

        UIRewardLockedPopup lockedPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardLockedPopup>("RewandLockedPopup");
        lockedPopup.OpenPopup();
    }

    public void ShowDefaultPanel()
    {
        ShowHUD();
    }

    public void OpenCutScene()
    {
        UICharacterDialogueWindow characterDialogueWindow =MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
        characterDialogueWindow.OpenCutScene();
        HideHUD();
    }

    public void OpenCustomizeBuildingWindow(Building building, Action<PopupCallbackParameters> callback, bool freeCustomization = false)
    {
        UICustomizeBuildingWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UICustomizeBuildingWindow>("CustomizeBuilding");
        // The caller's callback is wrapped so the full HUD comes back after customization closes;
        // the bottom HUD is hidden until then.
        window.OpenCustomizeBuildingWindow(building, delegate(PopupCallbackParameters x)
        {
            callback(x);
            ShowDefaultPanel();
        }, freeCustomization);
        HideBottomElements();
    }

    public void OpenCustomizeShopBuildingWindow(Building building, Action<PopupCallbackType> callback, bool freeCustomization = false)
    {
        var window = MonoSingleton<UIMainController>.Instance.GetWindow<UICustomizeBuildingShopWindow>("CustomizeBuildingShop");
        // The shop callback is registered first and the window is opened as a separate step;
        // ShowDefaultPanel runs after the caller's callback.
        window.OpenBuildingShopWindow(delegate(PopupCallbackType x)
        {
            callback(x);
            ShowDefaultPanel();
        });
        window.OpenWindow();
        HideBottomElements();
    }

    public void OpenTrainingJournal()
    {
        UIQuestJournalWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        // The journal tab and bottom HUD change only if the window exists, but lives are set to
        // StandardLives in either case.
        if (window != null)
        {
            window.SetTabType(UIQuestJournalWindow.Tabs.Training);
            window.OpenWindow();
            HideBottomElements();
        }
        
        MonoSingleton<GameController>.Instance.SetCurrentLives<StandardLives>();
    }

    public void OpenJournal()
    {
        HideBottomElements();
        MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal").OpenWindowInQueue();
    }

    /// <summary>
    /// Does exactly what OpenJournal does.
    /// </summary>
    public void ForceOpenJournal()
    {
        HideBottomElements(); 
        MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal").OpenWindowInQueue();
    }

    public void OnLanguageSwitch()
    {
        if (!MonoSingleton<GameController>.HasInstance)
        {
            return;
        }
        // Only the hearts text holds a localized string ("HUD.HeartsFull"), so it is the only part
        // refreshed.
        UpdateHeartsCount();
    }

    public void ShowHUD()
    {
        ShowBottomElements();
        ShowTopElements();
    }

    public void HideHUD()
    {
        HideBottomElements();
        HideTopElements();
    }

    public void ShowHUDElements()
    {
        // Shows the HUD root and refreshes the match-3 button and level label shown inside it.
        hudElements.SetActive(true);
        UpdateMatch3Button();
        UpdateLevelMatch3();
    }

    public void HideHUDElements()
    {
    }

    private void UpdateElements()
    {
        // Currency items are generated first, so UpdateCurrencysCount has items to fill; the
        // infinite-lives call at the end picks which hearts display and timer are active.
        currencyController.GenerateCurrency(this);
        UpdateHeartsCount();
        UpdateCurrencysCount();
        UpdateLevelMatch3();
        OnInfiniteLivesChanged(MonoSingleton<GameController>.Instance.IsInfiniteLivesActive<StandardLives>());
    }

    private void UpdateElements(bool status)
    {
        UpdateElements();
    }

    /// <summary>
    /// The infinity icon and the hearts count are mutually exclusive, and the shared timer is given
    /// to the matching countdown.
    /// </summary>
    private void OnInfiniteLivesChanged(bool infiniteLives)
    {
        infinityLivesIcon.gameObject.SetActive(infiniteLives);
        heartsCountTextElement.gameObject.SetActive(!infiniteLives);
        if (infiniteLives)
        {
            UpdateInfinityLives();
        }
        else
        {
            UpdateHeartsCount();
        }
    }

    private void UpdateInfinityLives()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            // Stopped first so the hearts countdown cannot keep writing to the shared timer text;
            // the text then refreshes every second.
            timerUpdater.StopUpdater();
            timerUpdater.StartUpdater(delegate
            {
                heartsTimerTextElement.text = GetInfinityLivesTimeLeftString();
            }, 1f);
        }
    }

    private void UpdateLevelMatch3()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            levelMatch3TextElement.text = MonoSingleton<GameController>.Instance.GetMatch3Level().ToString();
        }
    }

    private void UpdateHeartsCount()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            // With infinite lives active, the hearts count is hidden and the timer belongs to the
            // infinite-lives countdown, so nothing is changed here.
            if (MonoSingleton<GameController>.Instance.IsInfiniteLivesActive<StandardLives>())
            {
                return;
            }

            heartsCountTextElement.text = MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>().ToString();
            // Below the limit, the timer counts down to the next heart once per second; at the
            // limit, the timer stops and a localized "full" label is shown.
            if (!MonoSingleton<GameController>.Instance.IsHeartsLimitReached<StandardLives>())
            {
                timerUpdater.StopUpdater();
                timerUpdater.StartUpdater(delegate
                {
                    heartsTimerTextElement.text = GetHeartRecoveryTimeLeftString();
                }, 1f);
                return;
            }
            
            timerUpdater.StopUpdater();
            heartsTimerTextElement.text = Language.Get("HUD.HeartsFull", "Common");
        }
    }

    private string GetInfinityLivesTimeLeftString()
    {
        return GetTimeFormat(MonoSingleton<GameController>.Instance.GetInfinityLivesTimeLeft<StandardLives>());
    }

    private string GetHeartRecoveryTimeLeftString()
    {
        return GetTimeFormat(MonoSingleton<GameController>.Instance.GetHeartRecoveryTimeLeft<StandardLives>());
    }

    /// <summary>
    /// Days are not printed. Examples: 125 s gives "02:05", 3725 s gives "01:02:05", and 90000 s (1
    /// day, 1 hour) gives "01:00:00".
    /// </summary>
    private string GetTimeFormat(int seconds)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
        if (timeSpan.Hours == 0)
        {
            return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        }
        return string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    private void UpdateCurrencysCount()
    {
        // Each currency item is shown only if the player has that currency, and its text is set to
        // the current amount; the rest are hidden.
        foreach (KeyValuePair<int, global::UICurrencyItem> item in currencyController.items)
        {
            if (MonoSingleton<GameController>.Instance.HasCurrency(item.Value.type))
            {
                item.Value.gameObject.SetActive(true);
                item.Value.SetText(MonoSingleton<GameController>.Instance.GetCurrency(item.Value.type).ToString());
            } else
            {
                item.Value.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateCurrencyCount(SoftCurrencyType type)
    {
        // Used by currency-change events, which refresh one counter rather than all of them.
        currencyController.GetCurrencyItem(type).SetText(MonoSingleton<GameController>.Instance.GetCurrency(type).ToString());
    }

    private void UpdateCoinsCount()
    {
        UpdateCurrencyCount(SoftCurrencyType.Coins);
    }

    private void UpdateStarsCount()
    {
        UpdateCurrencyCount(SoftCurrencyType.Stars);
    }

    private void PlayCoinAnimation()
    {
        global::UICurrencyItem uiSoftCurrency = currencyController.GetCurrencyItem(SoftCurrencyType.Coins);
        Vector3 startPosition = uiSoftCurrency.GetIconTransform().localPosition;
        Vector3 endPosition = uiSoftCurrency.GetIconTransform().localPosition;
        // The middle point sits a quarter of the way along x and halfway along y. Example: start
        // (0,0) and end (100,200) give a middle point of (25,100).
        Vector3 middlePathPoint = new Vector3((endPosition.x - startPosition.x) / 4f + startPosition.x, startPosition.y + (endPosition.y - startPosition.y) / 2f);
        Vector3[] path = new Vector3[3] { startPosition, middlePathPoint, endPosition };
        Transform rewardedCoinsAnimation = uiSoftCurrency.transform;
        rewardedCoinsAnimation.gameObject.SetActive(true);
        // After a one-second delay, the currency item's transform moves along a smooth CatmullRom
        // curve for one second and is deactivated when it finishes.
        rewardedCoinsAnimation.DOLocalPath(path, 1f, PathType.CatmullRom).SetDelay(1f).OnComplete(delegate
        {
            rewardedCoinsAnimation.gameObject.SetActive(false);
        });
        LastMoneyChange = 0;
    }

    private void PlayStarAnimation()
    {
        Vector3 startPosition = currencyController.GetCurrencyItem(SoftCurrencyType.Stars).GetIconTransform().localPosition;
        Vector3 endPosition = currencyController.GetCurrencyItem(SoftCurrencyType.Stars).GetIconTransform().localPosition;
        Vector3 middlePathPoint = new Vector3((endPosition.x - startPosition.x) / 4f + startPosition.x, startPosition.y + (endPosition.y - startPosition.y) / 2f);
        Vector3[] path = new Vector3[3] { startPosition, middlePathPoint, endPosition };
        // Unlike the coin version, this tweens the item's separate rewardedAnimation transform
        // rather than the item itself.
        Transform rewardedStarsAnimation = currencyController.GetCurrencyItem(SoftCurrencyType.Stars).rewardedAnimation;
        rewardedStarsAnimation.gameObject.SetActive(true);
        rewardedStarsAnimation.DOLocalPath(path, 1f, PathType.CatmullRom).SetDelay(1f).OnComplete(delegate
        {
            rewardedStarsAnimation.gameObject.SetActive(false);
        });
        LastKeysChange = 0;
    }

    private void OnProgressLoaded(GameEventArgs args)
    {
        UpdateElements();
    }

    private void OnHeartsChanged(ValueChangedArgs<int> args)
    {
        UpdateHeartsCount();
    }

    private void OnCoinsChanged(SoftCurrencyType type, ValueChangedArgs<int> args)
    {
        UpdateCurrencyCount(type);
    }

    private void OnCoinsChanged(ValueChangedArgs<int> args)
    {
        UpdateCoinsCount();
    }

    private void OnStarsChanged(ValueChangedArgs<int> args)
    {
        UpdateStarsCount();
    }

    public void HideClouds()
    {
        // Shown and hidden together with the bottom HUD.
        for (int i = 0; i < cloudManagers.Count; i++)
        {
            cloudManagers[i].SetActive(false);
        }
    }

    public void ShowClouds()
    {
        for (int i = 0; i < cloudManagers.Count; i++)
        {
            cloudManagers[i].SetActive(true);
        }
    }

    public void HideBottomElements()
    {
        // Notification and chest elements are hidden through their own animations, while the
        // notifications panel and clouds are switched off directly.
        if (newQuestReady)
        {
            journalButton.HideNotificationSign();
        }
        trainingJournalButton.HideButton();
        eventNotificationController.HideNotifications();
        journalButton.journalButtonAnimation.HideElement();
        match3LevelButtonAnimation.HideElement();
        rewardChestButton.rewardChestButtonAnimation.HideElement();
        notificationsPanel.gameObject.SetActive(false);
        HideClouds();
    }

    public void ShowBottomElements()
    {
        if (newQuestReady)
        {
            journalButton.ShowNotificationSign();
        }
        // The reward chest comes back only if the button is currently available, so hiding and
        // then showing the HUD does not reveal a chest that should stay hidden.
        if (rewardChestButton.IsButtonAvailable)
        {
            rewardChestButton.rewardChestButtonAnimation.ShowElement();
        }
        eventNotificationController.ShowNotifications();
        trainingJournalButton.ShowButton();
        journalButton.journalButtonAnimation.ShowElement();
        match3LevelButtonAnimation.ShowElement();
        notificationsPanel.gameObject.SetActive(true);
        ShowClouds();
    }

    public void HideTopElements()
    {
        topElementsAnimation.HideElement();
    }

    public void ShowTopElements()
    {
        topElementsAnimation.ShowElement();
    }

    protected virtual void AnimationsCompleted()
    {
        if (OnAnimationsCompleted != null)
        {
            OnAnimationsCompleted();
        }
        // All handlers are dropped after one raise, so each subscriber is notified at most once
        // per completion.
        OnAnimationsCompleted = null;
    }
}
