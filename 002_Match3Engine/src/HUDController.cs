/*
 * Drives the match-3 level HUD. Start runs only when a GameController exists: it hides the game
 * window's own HUD elements, shows either the hearts count or the infinite-lives icon, and
 * subscribes to GameController events for hearts, coins, stars and infinite-lives changes.
 * OnDestroy removes those handlers and shows the game window's HUD again. The other public methods
 * pass level, moves, time, score and collect-task data to the progress panel, slide HUD panels in
 * and out through tween animations, and open the task panel, which closes itself after a delay.
 * Both countdown texts share one timerUpdater, so whichever branch runs last decides what
 * heartsTimerTextElement shows.
 */
using System;
using Match3Engine;
using Match3Engine.ObjectPool;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Most instance methods act on the singleton through Instance rather than on this, so calling them
/// on any reference drives the single live HUD.
/// </summary>
public class HUDController : MonoSingleton<HUDController> {
    public UICurrencyController currencyController;
    public TMP_Text heartsCountTextElement;
    public TMP_Text heartsTimerTextElement;
    public UIElementBaseAnimation ShufflePopup;
    public GameObject ExplosionChainPopup;
    public GameObject LevelCompleteTextPopup;
    public GameObject uiHeartsItem;
    public GameObject uiBoostersItem;
    public UIUpdater timerUpdater;
    public UITweenMoveAnimation ProgressPanelTrans;
    public UITweenMoveAnimation EnergyPanelTrans;
    public UITweenMoveAnimation BoosterPanelTrans;
    public UITweenMoveAnimation SettingsPanelTrans;
    public UITweenMoveAnimation UserPanelTrans;
    public UITweenMoveAnimation BoughtBoosterPanelTrans;
    public UITweenMoveAnimation SkipCollapseButtonTrans;
    public UIBoughtBoosterPanel BoughtBoosterPanel;
    public UILevelProgressPanel ProgressPanel;
    public EnergyBar EnergyBarSlider;
    public HammerBoosterButton hammerButton;
    public Toggle PauseButton;
    public Button QuitButton;
    public Button BoosterButton;
    public Button SkipCollapseButton;
    public GameObject BlackCarpet;
    public Image BlackCarpetView;
    public RectTransform SpecialItemsRoot;
    public GameObject[] debugElements;
    public Image infinityLivesIcon;

    /// <summary>
    /// These hold the last values given to SetLevelNum, SetMovesCount and SetTimeLeft, while the
    /// progress panel shows them.
    /// </summary>
    private int level;
    private int score;
    private int moves;
    private float timeLeft;
    
    /// <summary>
    /// Fetched in Start and left unset when Start returns early; the check in OnDestroy covers that
    /// case.
    /// </summary>
    protected UIGameWindow m_GameWindow;

    /// <summary>
    /// Set by ShowTaskPanel and cleared by mHideTaskPanel, so a non-null value means a task panel
    /// is open.
    /// </summary>
    private UITaskPanelWindow _taskPanelWindow;

    void Start()
    {
        // Without a GameController nothing is subscribed; OnDestroy checks the same condition
        // before unsubscribing.
        if (!MonoSingleton<GameController>.HasInstance)
            return;
        
        m_GameWindow = UIMainController.Instance.GetWindow<UIGameWindow>( "GameUI" );
        m_GameWindow.HideHUDElements();

        // Sets icon and text visibility before any event handler is attached, so the first frame
        // already matches the current lives state.
        OnInfiniteLivesChanged( GameController.Instance.IsInfiniteLivesActive<StandardLives>() );
        
        GameController.Instance.HeartsChanged += OnHeartsChanged;
        
        GameController.Instance.CoinsChanged += OnCoinsChanged;
        GameController.Instance.StarsChanged += OnStarsChanged;

        SubscribeIsInfiniteLivesChange();

        // Currency items must be generated before the loop below reads currencyController.items.
        currencyController.GenerateCurrency();
        // Returns at once when infinite lives are active, leaving the infinite-lives countdown
        // started above in place.
        UpdateHeartsCount();
    
        foreach (var currency in currencyController.items)
        {
            var key = currency.Value.type;
            // Old and New are both the current amount, so the handler just writes the present
            // value; for example, 250 coins shows "250".
            OnCurrencyChanged(new ValueChangedArgs<int>{Old = GameController.Instance.GetCurrency(key), New = GameController.Instance.GetCurrency(key)}, key);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (MonoSingleton<GameController>.HasInstance)
        {
            GameController.Instance.HeartsChanged -= OnHeartsChanged;
            
            GameController.Instance.CoinsChanged -= OnCoinsChanged;
            GameController.Instance.StarsChanged -= OnStarsChanged;
            
            UnsubscribeIsInfiniteLivesChange();
        }

        // Unity's boolean check is false both when Start never assigned the window and when the
        // window was already destroyed.
        if (m_GameWindow)
        {
            m_GameWindow.ShowHUDElements();
        }
    }

    public GameObject GetHeartsPlacement()
    {
        return uiHeartsItem;
    }

    public GameObject GetBoostersPlacement()
    {
        return uiBoostersItem;
    }
    
    public void RefreshInfinityLivesCounter()
    {
        OnInfiniteLivesChanged( GameController.Instance.IsInfiniteLivesActive<StandardLives>() );
    }

    private void OnHeartsChanged(ValueChangedArgs<int> args)
    {
        // The args are ignored; the count and timer are re-read from GameController.
        UpdateHeartsCount();
    }

    private void OnCurrencyChanged(ValueChangedArgs<int> args, SoftCurrencyType type)
    {
        currencyController.GetCurrencyItem(type).SetText(args.New.ToString());
    }
    
    private void OnCoinsChanged(ValueChangedArgs<int> args)
    {
        currencyController.GetCurrencyItem(SoftCurrencyType.Coins).SetText(args.New.ToString());
    }
    
    private void OnStarsChanged(ValueChangedArgs<int> args)
    {
        currencyController.GetCurrencyItem(SoftCurrencyType.Stars).SetText(args.New.ToString());
    }
    
    /// <summary>
    /// Shows exactly one of the icon and the count text, then hands the shared timer text to the
    /// matching countdown.
    /// </summary>
    private void OnInfiniteLivesChanged( bool infiniteLives )
    {
        infinityLivesIcon.gameObject.SetActive( infiniteLives );
        heartsCountTextElement.gameObject.SetActive( !infiniteLives );

        if ( infiniteLives )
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
        if ( !MonoSingleton<GameController>.HasInstance )
        {
            return;
        }

        // Stopping first removes any hearts-recovery callback, so only the infinite-lives
        // countdown writes the timer text; 1.0f is passed as the updater's second argument.
        timerUpdater.StopUpdater();
        timerUpdater.StartUpdater( () =>
                                   {
                                       heartsTimerTextElement.text =
                                           GetInfinityLivesTimeLeftString();
                                   }, 1.0f );

        return;
    }

    private void UpdateHeartsCount()
    {
        // In infinite mode the infinite-lives countdown owns the timer text, so this method leaves
        // it alone.
        if( GameController.Instance.IsInfiniteLivesActive<StandardLives>() )
        {
            return;
        }
        
        heartsCountTextElement.text = GameController.Instance.GetLivesAmount<StandardLives>().ToString();

        // Below the lives cap, the text shows the recovery countdown. At the cap, the updater
        // stops and the localized "HUD.HeartsFull" entry from "Common" is shown.
        if ( !GameController.Instance.IsHeartsLimitReached<StandardLives>() )
        {
            timerUpdater.StartUpdater( () =>
            {
                heartsTimerTextElement.text = GetHeartRecoveryTimeLeftString();
            }, 1.0f );
        }
        else
        {
            timerUpdater.StopUpdater();
            heartsTimerTextElement.text = Language.Get( "HUD.HeartsFull", "Common" );
        }
    }

    private string GetInfinityLivesTimeLeftString()
    {
        return GetTimeFormat( GameController.Instance.GetInfinityLivesTimeLeft<StandardLives>() );
    }
    
    private string GetHeartRecoveryTimeLeftString()
    {
        return GetTimeFormat( GameController.Instance.GetHeartRecoveryTimeLeft<StandardLives>() );
    } 

    /// <summary>
    /// TimeSpan normalizes the seconds: 125 gives "02:05" and 3725 gives 1 h 2 min 5 s, shown as
    /// "01:02:05". Days are not shown, so 90000 s (1 day 1 h) shows "01:00:00".
    /// </summary>
    private string GetTimeFormat(int seconds)
    {
        var timeSpan = new TimeSpan(0, 0, seconds);

        if (timeSpan.Hours == 0)
            return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        else
            return string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    /// <summary>
    /// isOn is cleared before the pause toggle is locked, so the game is not left paused with a
    /// toggle the player can't reach.
    /// </summary>
    public void DisableButtons()
    {
        if (HasInstance)
        {
            Instance.PauseButton.isOn = false;
            Instance.PauseButton.interactable = false;
            Instance.QuitButton.interactable = false;
            DisableBoosterButton();
        }
    }

    /// <summary>
    /// Does not restore the pause toggle's isOn state. The booster button comes back only if the
    /// hammer is not locked.
    /// </summary>
    public void EnableButtons()
    {
        if (HasInstance)
        {
            Instance.PauseButton.interactable = true;
            Instance.QuitButton.interactable = true;
            EnableBoosterButton();
        }
    }

    /// <summary>
    /// Outside test mode (game settings IsTest false), every object in debugElements is deactivated
    /// once when the singleton initializes.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        if (!ResourceManager.GetGameSettings().IsTest)
        {
            foreach (var debugElement in debugElements)
            {
                debugElement.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Stops the singleton's coroutines, empties the energy bar, sets level and moves to 0, then
    /// resets the rest of the progress panel.
    /// </summary>
    public void ResetToInitialState()
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.StopAllCoroutines();
            MonoSingleton<HUDController>.Instance.EnergyBarSlider.SetFilled(0f);
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetLevelNum(0);
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetMovesCount(0);
            MonoSingleton<HUDController>.Instance.ProgressPanel.ResetAll();
        }
    }

    public void ResetProgress()
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.ResetAll();
        }
    }

    public void ShowSkipFinishButton()
    {
        MonoSingleton<HUDController>.Instance.SkipCollapseButtonTrans.ShowElement();
    }

    public void HideSkipFinishButton()
    {
        MonoSingleton<HUDController>.Instance.SkipCollapseButtonTrans.HideElement();
    }
    
    /// <summary>
    /// Asks the session logic to finish, then makes the button non-interactable and hides it so it
    /// cannot fire a second time during the hide animation.
    /// </summary>
    public void SkipCollapseProcess()
    {
        SessionAssistant.Instance.logic.SkipCollapseProcessAndFinish();
        MonoSingleton<HUDController>.Instance.SkipCollapseButton.interactable = false;
        
        MonoSingleton<HUDController>.Instance.SkipCollapseButtonTrans.HideElement();    
    }

    /// <summary>
    /// Returns null when no HUD instance exists, so callers must check the result.
    /// </summary>
    public EnergyBar GetEnergyBar()
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            return MonoSingleton<HUDController>.Instance.EnergyBarSlider;
        }

        return null;
    }

    /// <summary>
    /// Blurring is done by showing the BlackCarpet overlay object; UnblurSlots hides it again.
    /// </summary>
    public void BlurSlots()
    {
        BlackCarpet.SetActive(true);
    }

    public void UnblurSlots()
    {
        BlackCarpet.SetActive(false);
    }

    public void SetLevelNum(int levelNum)
    {
        level = levelNum;

        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetLevelNum(levelNum);
        }
    }

    public void SetMovesCount(int count)
    {
        moves = count;

        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetMovesCount(count);
        }
    }

    public void SetTimeLeft(float time)
    {
        timeLeft = time;
       
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetTimeLeft(timeLeft);
        }
    }

    public void SetTimeLimitMode(bool enabled)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetTimeLimitMode(enabled);
        }
    }

    /// <summary>
    /// A new slot starts at 0 collected out of needChips; the overload below passes only the
    /// starting count.
    /// </summary>
    public void AddSlotToCollectPanel(int chipId, int needChips)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo info = MonoSingleton<HUDController>.Instance.ProgressPanel.AddSlot(chipId);
            info.SetData(0, needChips);
        }
    }

    public void AddSlotToCollectPanel(int chipId)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo info = MonoSingleton<HUDController>.Instance.ProgressPanel.AddSlot(chipId);
            info.SetData(0);
        }
    }

    /// <summary>
    /// Returns null both when there is no HUD and when no slot has that id, so a missing slot can
    /// be told apart from a real position.
    /// </summary>
    public Vector3? GetCollectPanelSlotPos(int id)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo info = MonoSingleton<HUDController>.Instance.ProgressPanel.GetSlot(id);

            if (info != null)
            {
                return info.GetPos();
            }
        }

        return null;
    }

    /// <summary>
    /// Unknown ids are ignored without error, as in the overload below.
    /// </summary>
    public void SetCollectPanelSlotData(int id, int count, int need)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo info = MonoSingleton<HUDController>.Instance.ProgressPanel.GetSlot(id);

            if (info != null)
            {
                info.SetData(count, need);
            }
        }
    }

    public void SetCollectPanelSlotData(int id, int count)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo info = MonoSingleton<HUDController>.Instance.ProgressPanel.GetSlot(id);

            if (info != null)
            {
                info.SetData(count);
            }
        }
    }

    /// <summary>
    /// Static, so it can be called without a reference; the score goes straight to SetFilled, the
    /// same call ResetToInitialState makes with 0f.
    /// </summary>
    public static void SetScore(float score)
    {
        if (Instance != null)
        {
            Instance.EnergyBarSlider.SetFilled(score);
        }
    }

    public void ShowShufflePopup()
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            ShufflePopup.ShowElement();
        }
    }

    public void HideShufflePopup()
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            ShufflePopup.HideElement();
        }
    }

    /// <summary>
    /// Each call creates a new popup copy under the UIMainController windows root. With
    /// worldPositionStays false it keeps the prefab's local layout. The method returns the popup's
    /// UILevelCompleteText component.
    /// </summary>
    public UILevelCompleteText ShowLevelCompleteTextPopup()
    {
        if (MonoSingleton<HUDController>.Instance)
        {
            var levelCompleteTextPopup = Instantiate(MonoSingleton<HUDController>.Instance.LevelCompleteTextPopup, MonoSingleton<UIMainController>.Instance.windowsRoot, false);
 
            var levelCompleteTextPopupTween = levelCompleteTextPopup.GetComponent<UILevelCompleteText>();
            return levelCompleteTextPopupTween;
        }
        return new UILevelCompleteText();
    }

    /// <summary>
    /// The pooled particle is popped at the full pos. pos is a struct copy, so setting z to 0
    /// afterwards affects only the popup tween's position.
    /// </summary>
    public void ShowExplosionChainPopup(Vector3 pos, int length)
    {
        if (MonoSingleton<HUDController>.Instance)
        {
            var explosionChainPopup = Instantiate(MonoSingleton<HUDController>.Instance.ExplosionChainPopup,
                MonoSingleton<UIMainController>.Instance.windowsRoot, false);
            var explosionChainPopupTween = explosionChainPopup.GetComponent<UIExplosionChainPopupTween>();
            SessionAssistant.Instance.Pool.Pop("ExplosionChainEffect", new AutoPushParticleEffect.Memento
            {
                position = pos,
                rotation = Quaternion.identity
            });
            pos.z = 0f;
            explosionChainPopupTween.pos = pos;
            explosionChainPopupTween.length = length;
            explosionChainPopupTween.ShowElement();
        }
    }

    /// <summary>
    /// Hides the HUD, fills the window with the level's tasks, opens it, and schedules
    /// mHideTaskPanel after the window's autoHideDelay.
    /// </summary>
    public void ShowTaskPanel(int levelNum)
    {
        _taskPanelWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UITaskPanelWindow>("TaskPanel");

        HideHUD();

        _taskPanelWindow.SetData(LevelLoadController.GetLevelTasks(levelNum));
        _taskPanelWindow.OpenWindow();
        InvokeHelper.Invoke(mHideTaskPanel, _taskPanelWindow.autoHideDelay);
    }

    public void HideTaskPanel()
    {
        // Manual close and the scheduled auto-hide share one path; because _taskPanelWindow is
        // cleared, whichever call comes second does nothing.
        Instance.mHideTaskPanel();
    }

    private void mHideTaskPanel()
    {
        if (_taskPanelWindow)
        {
            // The HUD and field are shown again before the window closes.
            ShowHUD();

            FieldCamera.Instance.ShowField();

            _taskPanelWindow.CloseWindow();
            _taskPanelWindow = null;
        }
    }
    
    public void ShowInventory()
    {
        Instance.UserPanelTrans.ShowElement();
        Instance.SettingsPanelTrans.ShowElement();
    }

    public void HideInventory()
    {
        Instance.UserPanelTrans.HideElement();
        Instance.SettingsPanelTrans.HideElement();
    }
    
    public void HideInventoryImmediately()
    {
        Instance.UserPanelTrans.HideElement(UIAnimationMode.Immediate);
        Instance.SettingsPanelTrans.HideElement(UIAnimationMode.Immediate);
    }

    /// <summary>
    /// Unlike HideHUD, this does not check HasInstance. The bought-booster panel is shown only when
    /// it reports IsReady, while HideHUD hides it unconditionally.
    /// </summary>
    public void ShowHUD()
    {
        Instance.ProgressPanelTrans.ShowElement();
        ShowLightingButton();
        Instance.SettingsPanelTrans.ShowElement();
        ShowBoosterButton();

        if (MonoSingleton<HUDController>.Instance.BoughtBoosterPanel.IsReady)
        {
            Instance.BoughtBoosterPanelTrans.ShowElement();
        }
    }

    public void HideHUD()
    {
        if(!HasInstance)
            return;
        Instance.ProgressPanelTrans.HideElement();
        HideLightingButton();
        Instance.SettingsPanelTrans.HideElement();
        HideBoosterButton();
        Instance.BoughtBoosterPanelTrans.HideElement();
    }

    public void RollOutSettingsPanel()
    {
        // The settings panel component sits on the same object as SettingsPanelTrans.
        SettingsPanelTrans.GetComponent<UIMatch3SettingsPanel>().Show();
    }

    public void RollInSettingsPanel()
    {
        SettingsPanelTrans.GetComponent<UIMatch3SettingsPanel>().Hide();
    }

    /// <summary>
    /// Passing true disables the hammer button and false enables it; no visibility change happens
    /// here.
    /// </summary>
    public void HiddenLockBoosterButton(bool locked)
    {
        if (locked)
        {
            Instance.hammerButton.Disable();
        }
        else
        {
            Instance.hammerButton.Enable();
        }
    }

    /// <summary>
    /// If a GameController exists and the OrangeLighting booster is locked, the energy panel stays
    /// hidden. With no GameController it is always shown.
    /// </summary>
    public void ShowLightingButton()
    {
        if ( MonoSingleton<GameController>.HasInstance )
        {
            if ( MonoSingleton<GameController>.Instance.IsBoosterLocked( BoosterType.OrangeLighting ) )
            {
                return;
            }
        }
        
        Instance.EnergyPanelTrans.ShowElement();
    }

    public void HideLightingButton()
    {
        Instance.EnergyPanelTrans.HideElement();
    }

    /// <summary>
    /// With a GameController, a locked hammer leaves interactable as it was, for example false
    /// after DisableButtons. Without one, the button is made interactable.
    /// </summary>
    public void EnableBoosterButton()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            if (MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.Hammer))
            {
                return;
            }
            Instance.BoosterButton.interactable = !MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.Hammer);
            
        }
        else
        {
            Instance.BoosterButton.interactable = true;
        }
    }

    public void DisableBoosterButton()
    {
        Instance.BoosterButton.interactable = false;
    }

    /// <summary>
    /// Follows the same lock rule as ShowLightingButton, but for the hammer booster panel.
    /// </summary>
    public void ShowBoosterButton()
    {
        if ( MonoSingleton<GameController>.HasInstance )
        {
            if ( MonoSingleton<GameController>.Instance.IsBoosterLocked( BoosterType.Hammer ) )
            {
                return;
            }
        }
        
        Instance.BoosterPanelTrans.ShowElement();
    }

    public void HideBoosterButton()
    {
        Instance.BoosterPanelTrans.HideElement();
    }

    public void RefreshBoosterButton()
    {
        // Finds the HammerBoosterButton anywhere under the booster panel rather than using the
        // hammerButton field.
        Instance.BoosterPanelTrans.GetComponentInChildren<HammerBoosterButton>().Refresh();
    }

    /// <summary>
    /// Called from Start and paired with the unsubscribe in OnDestroy; each call adds one more
    /// handler, so calling it twice makes the handler run twice per event.
    /// </summary>
    public void SubscribeIsInfiniteLivesChange()
    {
        GameController.Instance.OnIsInfiniteLivesChange += OnInfiniteLivesChanged;
    }
    
    public void UnsubscribeIsInfiniteLivesChange()
    {
        GameController.Instance.OnIsInfiniteLivesChange -= OnInfiniteLivesChanged;
    }
}
