/*
 * Acts as the central controller of a match-3 game with a garden scene, kept alive across scenes.
 * It creates the other singleton controllers and reads saved progress through StorageController,
 * and it runs that setup again when a soft reset is followed by a scene change. Lives are a list
 * of BaseLives objects with one chosen as current; the plain heart calls use that current object
 * and the generic ones use the entry of an exact type. Currency, boosters, match-3 levels, fail
 * counts and streaks live in StorageController's Progress, and changes raise events carrying old
 * and new values. It also keeps name-keyed maps of scene characters and particles, and ticks lives
 * and daily stats every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Match3Engine;

/// <summary>
/// Unity calls Start once and Update every frame on this component; Start runs the full Reset plus
/// later setup, and Update drives UpdateGame, which ticks all lives and the daily stats.
/// </summary>
public class GameController : MonoSingleton<GameController> {
    public UnityEngine.Events.UnityEvent OnLoseLife;
    /// <summary>
    /// One-shot callback: SceneManager_activeSceneChanged invokes it when ZooScene becomes active
    /// and then sets it to null, so a caller who also wants the next garden load must assign it
    /// again.
    /// </summary>
    public Action OnGardenLoaded;
    public Action OnLocationAssetsLoad;

    /// <summary>
    /// Raised once near the end of Start, after Reset and the controller setup have finished.
    /// </summary>
    public static event Action OnGameReady;
    private Products.ProductsPackStorage productsStorage;
    /// <summary>
    /// Loaded lazily from the asset bundle on first read and cached in productsStorage; if the load
    /// returns null, the next read simply tries again.
    /// </summary>
    public Products.ProductsPackStorage ProductsStorage {
        get {
            if (productsStorage == null) {
                productsStorage = AssetBundlesLoader.Instance.GetProductsPackStorage(null, "ProductsPackStorage");
            }
            return productsStorage;
        }
    }

    public static event Action OnChapterSwitchEvent;

    public event GameEventDelegate<GameEventArgs> ProgressLoaded;

    public event GameEventDelegate<ValueChangedArgs<int>> CoinsChanged;

    public event GameEventDelegate<ValueChangedArgs<int>> HeartsChanged;

    public event GameEventDelegate<ValueChangedArgs<int>> StarsChanged;

    /// <summary>
    /// Raised by AddCurrency for every currency change, with the amount before and after the
    /// change.
    /// </summary>
    public event Action<SoftCurrencyType, ValueChangedArgs<int>> OnCurrencyChanged;

    public event Action OnUpdateCurrencyChanged;

    /// <summary>
    /// Raised by AddMatch3Level each time the main match-3 level goes up.
    /// </summary>
    public event GameEventDelegate<ValueChangedArgs<int>> Mathc3LevelChanged;

    private Assets.Scripts.AI.AIActions _aiActions;

    public Assets.Scripts.AI.AIActions Actions;

    public float AbsenceTimeInMinutes { get; private set; }

    /// <summary>
    /// Turns true at the first CompleteLoading call and is never set back to false here.
    /// </summary>
    public bool InitLoad { get; private set; }

    public bool GameStarted { get; private set; }

    /// <summary>
    /// Set to true by DoMatch3LevelWasStarted when the previous session ended in the middle of a
    /// level; no member shown here sets it back to false.
    /// </summary>
    public bool wasLoadedFromMatch3;

    public JournalController Journal { get; private set; }

    public NotificationsController Notifications { get; private set; }

    public LocationController Locations { get; set; }

    public FUEController FUE {
        get;
        set;
    }

    public SpecialOffersController SpecialOffers {
        get;
        set;
    }

    public EventController EventController { //reset in GameController.Start()
        get;
        set;
    }

	public Business.BuildManager BuildManager { get { return Business.BuildManager.Instance; } }

	public RepairSaveManager RepairSaveManager {
		get;
		set;
	}

    public UINotificationController UINotificationController { get; private set; }

    private GameSettings _settings;
    public GameSettings GameSettings {
        get;
        protected set;
    }
    public BoostersSettings BoostersSettings {
        get;
        protected set;
    }
    public LevelBoostersSettingsPack LevelBoosterSettings {
        get;
        protected set;
    }

    private CharacterSystem.BaseCharacter _mainCharacter;

    /// <summary>
    /// The lives object the non-generic heart methods use. It stays null until Reset calls
    /// SetCurrentLives, so those methods must not run before Reset.
    /// </summary>
    private BaseLives currentLives = null;

    /// <summary>
    /// Reads and writes go to currentLives only; the setter raises OnIsInfiniteLivesChange just
    /// when the flag really changes, so setting the same value twice notifies once.
    /// </summary>
    public bool IsInfiniteLives {
        get { return (currentLives.IsInfiniteLivesActive); }
        set {
            if (value != currentLives.IsInfiniteLivesActive) {
                currentLives.IsInfiniteLivesActive = value;
                EventHelper.SafeCall(OnIsInfiniteLivesChange, currentLives.IsInfiniteLivesActive);
            }
        }
    }
    /// <summary>
    /// Like the other generic lives helpers, this works on the collection entry of exactly type T
    /// and gives a neutral answer, here false, when no such entry exists.
    /// </summary>
    public bool IsInfiniteLivesActive<T>() where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        return (lives != null) && lives.IsInfiniteLivesActive;
    }
    public void SetInfiniteLivesActive<T>(bool value) where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            lives.IsInfiniteLivesActive = value;
        }
    }
    //if you planning to get this manager to get lives in future, call this before this code
    public void AddLivesToCollection<T>() where T : BaseLives, new() {
        // A second call for a type already present is ignored, so allLives holds at most one
        // object of each exact type and GetLivesFromCollection never has to choose between two.
        T lives = GetLivesFromCollection<T>();
        if (lives == null) {
            allLives.Add(new T());
        }
    }
    public void RemoveLivesFromCollection<T>() where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            allLives.Remove(lives);
        }
    }
    /// <summary>
    /// Asking for the type already current returns early without saving; otherwise the outgoing
    /// lives object is saved before being replaced. If T is not in allLives, a new T becomes
    /// current but is not added to the collection, so the generic helpers will not see it; call
    /// AddLivesToCollection first, as Reset does.
    /// </summary>
    public void SetCurrentLives<T>() where T : BaseLives, new() {
        if (currentLives != null) {
            if (currentLives.GetType() == typeof(T)) { return; }
            else {
                currentLives.Save();
            }
        }
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            currentLives = lives;
        }
        else {
            currentLives = new T();
        }
    }
    public Type GetCurrentLivesType() {
        return currentLives.GetType();
    }
    /// <summary>
    /// Compares exact runtime types, so a subclass of T does not match. The loop condition also
    /// tests lives == null, which stops the scan at the first match. Returns null when nothing
    /// matches.
    /// </summary>
    public T GetLivesFromCollection<T>() where T : BaseLives {
        T lives = null;
        Type lookingFor = typeof(T);
        for (int i = 0; i < allLives.Count && lives == null; i++) {
            if (lookingFor == allLives[i].GetType()) {
                lives = (T)allLives[i];
            }
        }
        return lives;
    }
    public int GetLivesAmount() {
        return currentLives.LivesAmount;
    }
    /// <summary>
    /// Returns -1 when T is not registered, which callers can tell apart from a real count of zero.
    /// </summary>
    public int GetLivesAmount<T>() where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            return lives.LivesAmount;
        }
        return -1;
    }
    /// <summary>
    /// Infinite-lives timers are refreshed first, so a period that has just run out no longer
    /// protects the heart. A heart is needed even with infinite lives active: at 0 lives the call
    /// returns false. On success the winning streak is zeroed and the losing streak grows by one,
    /// and true is returned whether or not a life was really removed; e.g. 3 lives with infinite
    /// lives active stay at 3 but still count a loss.
    /// </summary>
    public bool TrySubstractHeart() {
        UpdateInfiniteLives();
        if (currentLives.LivesAmount > 0) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.WinningStreak = 0;
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.LosingStreak++;
            if (!IsInfiniteLives) {
                currentLives.RemoveLife();
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns false with no streak change when T is not registered. The infinite check reads T's
    /// own object through IsInfiniteLivesActive&lt;T&gt;, not currentLives, while
    /// UpdateInfiniteLives still refreshes every lives object.
    /// </summary>
    public bool TrySubstractHeart<T>() where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives == null) { return false; }
        UpdateInfiniteLives();
        if (lives.LivesAmount > 0) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.WinningStreak = 0;
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.LosingStreak++;
            if (!IsInfiniteLivesActive<T>()) {
                lives.RemoveLife();
            }
            return true;
        }
        return false;
    }
    public bool IsHeartsLimitReached() {
        return currentLives.IsLivesLimitReached;
    }
    /// <summary>
    /// False both when T is missing and when its limit is not reached.
    /// </summary>
    public bool IsHeartsLimitReached<T>() where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        return (lives != null) && lives.IsLivesLimitReached;
    }
    public int GetHeartRecoveryTimeLeft() {
        return currentLives.LivesRecoveryTimeLeft;
    }
    /// <summary>
    /// As with GetLivesAmount&lt;T&gt;, -1 marks an unregistered T.
    /// </summary>
    public int GetHeartRecoveryTimeLeft<T>() where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            return lives.LivesRecoveryTimeLeft;
        }
        return -1;
    }
    public int GetInfinityLivesTimeLeft() {
        return currentLives.InfiniteLivesTimeLeft;
    }
    /// <summary>
    /// Here a missing T gives 0, the same value as no infinite time left.
    /// </summary>
    public int GetInfinityLivesTimeLeft<T>() where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            return lives.InfiniteLivesTimeLeft;
        }
        return 0;
    }
    /// <summary>
    /// Works over every registered lives object, not just the current one; UpdateGame calls this
    /// and UpdateHearts each frame once progress is loaded.
    /// </summary>
    private void UpdateInfiniteLives() {
        allLives.ForEach(x => x.UpdateInfiniteLives());
    }
    private void UpdateHearts() {
        allLives.ForEach(x => x.UpdateLives());
    }
    public void UseInfinityLives<T>(int seconds) where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            lives.AddInfiniteLives(seconds);
        }
    }
    public void AddHearts<T>(int addValue) where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            lives.AddLives(addValue);
        }
    }
    public void RefillHearts<T>() where T : BaseLives {
        // The null-conditional call makes this a no-op for an unregistered T.
        GetLivesFromCollection<T>()?.RefillLives();
    }
    /// <summary>
    /// Raised by the IsInfiniteLives setter with the new value.
    /// </summary>
    public Action<bool> OnIsInfiniteLivesChange;
    /// <summary>
    /// Set by SoftReset and cleared after the deferred Reset in SceneManager_activeSceneChanged.
    /// </summary>
    protected bool _softReset;
    public event Action OnSoftReset;

    /// <summary>
    /// Get more lives popup.
    /// </summary>
    /// <returns>The more lives popup.</returns>
    public UIPopupWindow GetMoreLivesPopup() {
        return currentLives.GetMoreLivesPopup();
    }
    /// <summary>
    /// Returns null when T2 is not registered or when the popup is not a T1, since the as cast
    /// yields null instead of throwing.
    /// </summary>
    public T1 GetMoreLivesPopup<T1, T2>() where T1 : UIBaseWindow where T2 : BaseLives {
        T2 lives = GetLivesFromCollection<T2>();
        if (lives != null) {
            return lives.GetMoreLivesPopup() as T1;
        }
        return null;
    }

    /// <summary>
    /// Get lose life sprite.
    /// </summary>
    /// <returns>The lose life sprite.</returns>
    public Sprite GetLoseLifeSprite() {
        return currentLives.GetLoseLifeSprite();
    }
    public Sprite GetLoseLifeSprite<T>() where T : BaseLives {
        T lives = GetLivesFromCollection<T>();
        if (lives != null) {
            return lives.GetLoseLifeSprite();
        }
        return null;
    }

    protected override void Init() {
        base.Init();
        // DontDestroyOnLoad keeps this object, with its lives list and its character and particle
        // maps, alive across scene loads, so that state survives switching between ZooScene and
        // Match3Scene.
        DontDestroyOnLoad(gameObject);

        Actions = new Assets.Scripts.AI.AIActions();

        // StorageController is created here when missing because nearly every member below reaches
        // it through its Instance, starting with Reset.
        if (!MonoSingleton<Assets.Scripts.Core.StorageController>.HasInstance) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.CreateInstance(false);
        }

        // Game, booster and level-booster settings are loaded once here; Reset does not reload
        // them.
        GameSettings = ResourceManager.GetGameSettings();

        BoostersSettings = AssetBundlesLoader.Instance.GetBoosterSettings(null, "BoostersSettings");
        LevelBoosterSettings = AssetBundlesLoader.Instance.GetLevelBoosterSettingsPack(null, "LevelBoostersSettingsPack");
    }

    protected CharacterAssetDataBase m_CharactersDataBase;

    /// <summary>
    /// Rebuilds the game state; called from Start and again from SceneManager_activeSceneChanged
    /// after SoftReset. Stale character entries are dropped first, and GameStarted stays false
    /// until buildings are loaded. ReadAll runs before lives are set up and before GetUserProgress
    /// raises ProgressLoaded, so those steps and their listeners work on the data just read.
    /// </summary>
    public void Reset() {
        RemoveNullCharacters();

        GameStarted = false;

        Debug.Log("GameController start");
        Journal = new JournalController();
        Journal.ReadXml();

        Notifications = new NotificationsController();

        FUE = new FUEController();
		Locations = new LocationController();

		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.ReadAll();

        // Clearing both currentLives and allLives before adding StandardLives drops every other
        // lives type registered earlier; nulling currentLives also skips the save SetCurrentLives
        // would make for the outgoing object.
        currentLives = null;
        allLives.Clear();
        //SetCurrentLives classic for info
        AddLivesToCollection<StandardLives>();
        SetCurrentLives<StandardLives>();

		GetUserProgress();

        SocialServices.Init();
		MonoSingleton<Achievements>.CreateInstance();

		LoadNavigationPointsToScene();

		// A running cutscene is stopped so it does not carry over into the rebuilt state.
		if (MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.HasInstance && MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
			MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Stop();

		MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.Initialize();
		MonoSingleton<AdvertisementManager>.CreateInstance();
		MonoSingleton<RequestsManager>.CreateInstance();
		MonoSingleton<MailManager>.CreateInstance();
		BuildManager.OnInit();
		UINotificationController = new UINotificationController();
        // These singletons are created only when absent, so a later Reset keeps the existing
        // instances; Achievements, AdvertisementManager, RequestsManager and MailManager above are
        // created without that check.
        if (!MonoSingleton<Match3ChestRewardController>.HasInstance) {
            MonoSingleton<Match3ChestRewardController>.CreateInstance();
        }
        if (!MonoSingleton<Shop.ShopController>.HasInstance) {
            MonoSingleton<Shop.ShopController>.CreateInstance();
        }
        if (!MonoSingleton<Training.TrainingController>.HasInstance) {
            MonoSingleton<Training.TrainingController>.CreateInstance();
        }
        if (!MonoSingleton<Puzzle.PuzzleController>.HasInstance) {
            MonoSingleton<Puzzle.PuzzleController>.CreateInstance();
        }
        if (!MonoSingleton<DailyBonusController>.HasInstance) {
            MonoSingleton<DailyBonusController>.CreateInstance();
        }
        

        // data.Apply runs only after all the controllers above exist; zero quests and building
        // loading follow it.
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data.Apply();
		MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.RunZeroQuests();

		BuildManager.LoadBuildings();

        if (!MonoSingleton<SharingManager>.HasInstance) {
            MonoSingleton<SharingManager>.CreateInstance();
        }

	    GameStarted = true;

        // Difference between the current time and the saved last session time, in DateTimeUtils
        // units; it stays set until ResetAbsenceTime zeroes it.
        AbsenceTimeInMinutes = DateTimeUtils.GetCurrentTime() - MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.GetLastSessionTime();
        CheckForReturnBonus();

        SimpleMonoSingleton<MessagesManager>.Instance.Init();

        // When the player is not logged in yet, OnFbLogin is hooked so that a later successful
        // login sets EverLoginToFacebook.
        if (FacebookActions.IsFacebookLoggedIn()) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.EverLoginToFacebook = true;
        } else {
            FacebookActions.OnFbLogin += OnFbLogin;
        }

        UINotificationController.Init();

        FUE.TryShowScheduledFUE();
        EventHelper.SafeCall(OnUpdateCurrencyChanged);

        if (!MonoSingleton<Tooltips.TooltipsController>.HasInstance) {
            MonoSingleton<Tooltips.TooltipsController>.CreateInstance(true);
        }

        // The save repair runs near the end, after storage, quests and buildings are loaded, so it
        // works on the complete state.
        RepairSaveManager = new RepairSaveManager();
        RepairSaveManager.RepairSave();

        // Requires the window named GameUI to be present when Reset runs.
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>( "GameUI" ).UpdateMatch3Button();
		MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>( "GameUI" ).rewardChestButton.SetStartProgressValues();
    }

    /// <summary>
    /// Nothing is rebuilt at once: windows close, StorageController is told to wait for reapply and
    /// _softReset is set. The next scene change, in SceneManager_activeSceneChanged, runs Reset and
    /// clears both flags.
    /// </summary>
    public void SoftReset() {
        MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.WaitForReapply = true;
        _softReset = true;
    }


    /// <summary>
    /// RepairFUE runs only while InitLoad is still false, so it fires on the first call that finds
    /// ZooScene active with no cutscene running. InitLoad is set on every call, so if the first
    /// call comes from another scene the repair never runs from here.
    /// </summary>
    public void CompleteLoading() {
        if(MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "ZooScene" && !MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning) {
            if(FUE != null) {
                FUE.TryShowScheduledFUE();
            }

            if(!InitLoad) {
                RepairSaveManager.RepairFUE();
            }
        }
        InitLoad = true;
    }

    public void FullCompleteLoading() {
    }

    /// <summary>
    /// An empty scene name counts like ZooScene. The old and new daily bonus flags are checked
    /// independently, so with both set both paths run.
    /// </summary>
    private void CheckDailyBonus() {
        if(MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "ZooScene" ||
            MonoSingleton<SceneLoader>.Instance.CurrentSceneName == string.Empty) {
            if(MonoSingleton<DailyBonusController>.Instance.Settings.oldDailyBonus) {
                CheckForReturnBonus();
            }

            if(MonoSingleton<DailyBonusController>.Instance.Settings.newDailyBonus) {
                MonoSingleton<DailyBonusController>.Instance.Subscribe();
            }
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start() {
        // EmergingHandler is created before Reset, and the IAP, special-offer and event
        // controllers after it, once storage has been read.
        MonoSingleton<EmergingHandler>.CreateInstance();
        Reset();

        MonoSingleton<IapController>.CreateInstance();
        MonoSingleton<IapController>.Instance.ReadAdditionalProductsData();
        SpecialOffers = new SpecialOffersController();
        EventController = new EventController();
        EventController.Init();

        // Match3LevelStarted is kept in saved progress, so if it is still true here the previous
        // session ended inside a level. That is treated as a loss: the flag is cleared, the fail
        // count rises and a heart is taken.
        if (IsMatch3LevelWasStarted()) {
            DoMatch3LevelWasStarted();
            TrySubstractHeart();
        }

        // The SceneLoader handlers are attached once, here; since this object survives scene loads
        // they stay attached for the whole run.
        Locations.LoadLocationAssets();
        SceneLoader.Instance.OnSceneChanged += SceneManager_activeSceneChanged;
        SceneLoader.Instance.OnLoadingScreenCompleteOnMainScene += OnLoadingScreenCompleteOnMainScene;

        LoadStartCharactersIdles();
        // Replaces the NotificationsController that Reset created with a new one.
        Notifications = new NotificationsController();

        if (OnGameReady != null) {
            OnGameReady();
        }
        // Mobile user marketing data 
        if (MarketingAnalyticsController.Instance) {
            // 86400 is the number of seconds in a day, so with times in seconds this gives whole
            // days since first entry, rounded down by integer division; e.g. a difference of
            // 200000 gives 2.
            MarketingAnalyticsController.Instance.Days = (DateTimeUtils.GetCurrentTime() - MarketingAnalyticsController.Instance.FirstEntryTime)/86400;
            MarketingAnalyticsController.Instance.SessionsCountOnInstallDay += 1;
            MarketingAnalyticsController.Instance.IsActiveDepositor = true;
        }

        InitABTesting();

        // The currency dictionary is copied, so the tracked balance is a snapshot that later
        // changes to Progress do not alter.
        TrackBalanceData trackBalanceData = new TrackBalanceData() {
            currency = new Dictionary<int, int>(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Currency),
            isDepositor = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory.IsDepositor(),
            booster = GetBoosters(),
            totalFriendsCount = FacebookActions.GetFacebookFriendsCount()
        };

        MonoSingleton<AnalyticsController>.Instance.TrackBalance(trackBalanceData);
		Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Clears the saved level-started flag and adds one fail for the level whose key is in
    /// Progress.mk. An empty key goes to Progress.Fails, e.g. 2 becomes 3. For a non-empty key
    /// without stored data, GetMatch3Fails returns -1, giving 0, and SetMatch3Fails stores nothing
    /// because the data is missing.
    /// </summary>
    public void DoMatch3LevelWasStarted() {
        Match3LevelStarted(false);
        wasLoadedFromMatch3 = true;

        string key = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.mk;
        int matchFails = GetMatch3Fails(key) + 1;
        SetMatch3Fails(key, matchFails);
    }

    /// <summary>
    /// Called from Start after Reset; each character in the map loads its start-of-game AI actions.
    /// </summary>
    private void LoadStartCharactersIdles() {
		if (_characters.Count == 0) {
			return;
		}

        foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> character in _characters) {
            character.Value.CharacterAI.LoadStartGameActions();
        }
    }

    /// <summary>
    /// Subscribed in Reset only when the player was not logged in; a failed login changes nothing.
    /// </summary>
    void OnFbLogin(bool succes) {
        Debug.Log("OnFbLogin " + succes);
        if (succes) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.EverLoginToFacebook = true;
            FacebookActions.SendUserProfile();
        }

    }

	#region Push Notifications
    /// <summary>
    /// Enables the push notifications.
    /// </summary>
	public void EnablePushNotifications() {
		PushEnabled = true;
	}

    /// <summary>
    /// Disables the push notifations.
    /// </summary>
	public void DisablePushNotifications() {
		PushEnabled = false;
	}

    /// <summary>
    /// Determines if the user allows/denys notifications
    /// </summary>
    public static bool HasPush {
        // True once the key exists with any value, which is the case after PushEnabled has been
        // set at least once.
        get {
            return PlayerPrefs.HasKey(Constants.PushDisableKey);
        }
    }

    /// <summary>
    /// With no key, push counts as enabled; a stored 0 also means enabled and a stored 1 means
    /// disabled. The setter writes 0 for enabled and 1 for disabled and saves PlayerPrefs right
    /// away.
    /// </summary>
    public static bool PushEnabled {
		get {
			int val = PlayerPrefs.GetInt(Constants.PushDisableKey);
			return !HasPush || val != 1;
		}
		set {
			PlayerPrefs.SetInt(Constants.PushDisableKey, (value) ? 0 : 1);
			PlayerPrefs.Save();
		}
	}
	#endregion

	/// <summary>
	/// Holds the snapshot taken by SaveCharacters until RestoreCharacters copies it back and clears
	/// it.
	/// </summary>
	private Dictionary<string, CharacterSystem.BaseCharacter> _savedCharacters = new Dictionary<string, CharacterSystem.BaseCharacter>();

	#region Characters in scene
	/// <summary>
	/// Keyed by each character's characterName; values can become null in Unity's sense when their
	/// objects are destroyed, which RemoveNullCharacters cleans up.
	/// </summary>
	private Dictionary<string, CharacterSystem.BaseCharacter> _characters = new Dictionary<string, CharacterSystem.BaseCharacter>();
	private List<AnimationObject> _animationObjects = new List<AnimationObject>();
	private Dictionary<string, BaseParticle> _particles = new Dictionary<string, BaseParticle>();
	#endregion

    private List<UserData.UserInput> _userInput = new List<UserData.UserInput>();

    private List<BoosterType> _selectedBoosters = new List<BoosterType>();
    /// <summary>
    /// One object per exact BaseLives type, kept so by AddLivesToCollection; currentLives may point
    /// at one of these or at a separate instance.
    /// </summary>
    List<BaseLives> allLives = new List<BaseLives>();


    /// <summary>
    /// arg0 is handled as the scene being left and arg1 as the one being entered. A pending soft
    /// reset runs first: Reset rebuilds the state, the event controller is cleared and restarted,
    /// and listeners get OnSoftReset. Only then is the reapply wait lifted and progress saved, so
    /// the save writes the rebuilt state.
    /// </summary>
    void SceneManager_activeSceneChanged(string arg0, string arg1) {
        if (_softReset) {
            Reset();
            _softReset = false;

            this.EventController.Clear();
            this.EventController.Restart();

            RemoveNullCharacters();

            EventHelper.SafeCall(OnSoftReset);

            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.WaitForReapply = false;
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
        }

        // Entering ZooScene re-enables the camera, resumes cutscenes, turns multitouch back on and
        // reloads location assets, undoing what entering Match3Scene below turns off.
        if (arg1 == "ZooScene") {
            CheckDailyBonus();
            CameraController.Instance.Enable();
            MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Pause(false);
            Input.multiTouchEnabled = true;

            Locations.LoadLocationAssets();

            // The reapply wait is lifted here only when storage reports ready; otherwise it stays
            // set.
            if (MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.isReady) {
                MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.WaitForReapply = false;
            }

            // Booster choices made for a level do not carry over once the player is back in the
            // garden.
            ClearSelectedBoosters();

            if (OnGardenLoaded != null) {
                OnGardenLoaded();
                OnGardenLoaded = null;
            }

            UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (gameWindow != null) {
                gameWindow.UpdateMatch3Button();
            }

            // The camera goes to the main character when one is known; the check uses Unity's
            // object test, so a destroyed main character falls through to the saved camera
            // position from user data.
            if (_mainCharacter) {
                CameraController camController = CameraController.Instance;
                if (camController != null) {
                    camController.MoveCameraByTargetPosition(_mainCharacter.transform.position, camController.defaultLerpValue);
                }
            } else {
                CameraController camController = CameraController.Instance;
                camController.MoveCameraToPosition(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data.userData.cameraPosition, camController.defaultLerpValue);
            }

            if (SpecialOffers != null) {
                SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
            }
        }

        // Runs only on a return from Match3Scene to ZooScene with a winning streak above zero, so
        // OnMatch3Completed always receives true here. CheckForLevelCompletedReminders is hooked
        // to the end of the game window animations.
        if (MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.WinningStreak > 0 && arg0 == "Match3Scene" && arg1 == "ZooScene") {
            MonoSingleton<Tooltips.TooltipsController>.Instance.ShowTooltip();
            EventHelper.SafeCall(OnMatch3Completed, (MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.WinningStreak > 0));

            try {
                UIGameWindow.OnAnimationsCompleted += CheckForLevelCompletedReminders;
            }
            catch (Exception ex) {
                Debug.LogException(ex);
            }
        }

        // Entering a level turns off the garden camera and pauses cutscenes until ZooScene is
        // entered again.
        if (arg1 == "Match3Scene") {
            CameraController.Instance.Disable();
            MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Pause(true);
        }
    }

    /// <summary>
    /// Keys are collected first and removed afterwards, since removing from a Dictionary while
    /// enumerating it throws InvalidOperationException. pair.Value == null uses Unity's comparison,
    /// so destroyed characters are removed too.
    /// </summary>
    private void RemoveNullCharacters() {
        if (_characters == null) { return; }

        List<string> removeKeys = new List<string>();
        foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> pair in _characters) {
            if (pair.Value == null) { removeKeys.Add(pair.Key); }
        }

        foreach (string key in removeKeys) {
            _characters.Remove(key);
        }
    }

    private void OnLoadingScreenCompleteOnMainScene() {
        MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.UpdateFromLoadScene();
        if (EventController != null) { //Game can load either Match3 or ZooScene. If it was Match3, EventController will be null
            EventController.UpdateEvents();
        }
    }

    public event Action<bool> OnMatch3Completed;
    #region Match3
    /// <summary>
    /// The flag is saved with progress; Start reads it back through IsMatch3LevelWasStarted to
    /// detect a level left running. Notification objects are cleared on every change of the flag.
    /// </summary>
    public void Match3LevelStarted(bool started) {
		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3LevelStarted = started;
        UINotificationController.ClearNotificationObjects();
	}

	public bool IsMatch3LevelWasStarted() {
		return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3LevelStarted;
	}
    #endregion

    /// <summary>
    /// The level-started flag is cleared and progress saved before the garden loads, so a restart
    /// after this point does not count the level as abandoned.
    /// </summary>
    public void QuitMatch3Level () {
        MonoSingleton<HUDController>.Instance.HideHUD();
        MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Pause(false);
        Match3LevelStarted(false);
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll();
        MonoSingleton<SceneLoader>.Instance.LoadGarden();
        MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
    }

    /// <summary>
    /// Exceptions from the Facebook reminder calls are logged and swallowed, so they cannot break
    /// the animation callback that calls this.
    /// </summary>
    public void CheckForLevelCompletedReminders() {
        try {
            FacebookActions.CheckForInviteFriendsByLevelCompleted();
            FacebookActions.TryOpenFacebookReminder();
        }
        catch (Exception ex) {
            Debug.LogException(ex);
        }
    }

    private void Update() {
        UpdateGame();
    }

    #region AB Testing
    /// <summary>
    /// The stored level is reset to 0 in both branches. With no server ids, groupId keeps the value
    /// read before the stored one is cleared, and ABAnalytics is initialised with that value.
    /// </summary>
    private void InitABTesting() {
        ABTestData abData = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data.abData;
        var serverGroupIds = GameServer.Instance.GetABTestGroupIds();

        var groupId = GetABTestGroupId();
        if (serverGroupIds.Count > 0) {
            // Random.Range with int bounds excludes the upper bound, so every index from 0 to
            // Count-1 can come out; e.g. three ids give 0, 1 or 2.
            groupId = serverGroupIds[UnityEngine.Random.Range(0, serverGroupIds.Count)];
            abData.groupId = groupId;
            abData.level = 0;
        } else {
            abData.groupId = string.Empty;
            abData.level = 0;
        } 

        if (MonoSingleton<ABAnalytics>.HasInstance) {
            MonoSingleton<ABAnalytics>.Instance.Init(groupId);
        }
    }

    public string GetABTestGroupId() {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data.abData.groupId;
    }

    public int GetABTestVariant() {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data.abData.variant;
    }
    #endregion

    #region UserInput
    public List<UserData.UserInput> GetUserInputDict() {
        return _userInput;
    }

    public void SetUserInputDict(List<UserData.UserInput> value) {
        _userInput = value;
    }

    /// <summary>
    /// FindIndex gives -1 for a missing key; Equals makes the match exact.
    /// </summary>
    public bool UserInputHasKey(string key) {
        if (_userInput.FindIndex(x => x.key.Equals(key)).Equals(-1)) {
            return false;
        }

        return true;
    }

    public string GetUserInput(string key) {
        return _userInput.Find(x => x.key.Equals(key)).name;
    }

    /// <summary>
    /// An empty key is ignored. An existing key has its name replaced by reading the element,
    /// changing it and storing it back, which also works if UserInput is a struct whose list
    /// indexer returns a copy. Only a newly added key leads to SaveAll(false); an update returns
    /// before it.
    /// </summary>
    public void SetUserInput(string key, string value) {
        if(key == string.Empty) {
            return;
        }

        int findedKeyIndex = _userInput.FindIndex(x => x.key.Equals(key));
        if (findedKeyIndex != -1) {
            UserData.UserInput tempInput = _userInput[findedKeyIndex];
            tempInput.name = value;
            _userInput[findedKeyIndex] = tempInput;

            return;
        }

        _userInput.Add(new UserData.UserInput() { key = key, name = value });

        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
    }
    #endregion

    public void ResetAbsenceTime() {
        AbsenceTimeInMinutes = 0;
    }

    #region Score
    /// <summary>
    /// Raises ProgressLoaded and, if an AnalyticsController exists, passes it the current main
    /// match-3 level.
    /// </summary>
    public void GetUserProgress() {
        InvokeProgressLoaded(new GameEventArgs());

        if (MonoSingleton<AnalyticsController>.HasInstance) {
            MonoSingleton<AnalyticsController>.Instance.SetLevel(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3Level);
        }
    }

	/// <summary>
	/// Stars are reported as the Keys product in the movement event. The level is raised before
	/// AddBoostersReward runs, so a booster unlocked at the new level is granted; AddStars and
	/// AddCoins then save each change.
	/// </summary>
	public void CompleteMatch3Level(int starsReward, int coinsReward) {
		AddMatch3Level(); //also here could be booster rewards
		AddBoostersReward();

		UIGameWindow.LastMoneyChange = coinsReward;
		UIGameWindow.LastKeysChange = starsReward;
		AddStars(starsReward);
        GameServer.Instance.SessionTracker.AddProductMovementEvent(
            4,
            "Keys",
            AnalyticsConstants.GetMovementSourceId(LevelLoadController.Match3Type), 
            8, 
            starsReward, 
            0,
            string.Empty,
            string.Empty);
        AddCoins(coinsReward);
        GameServer.Instance.SessionTracker.AddProductMovementEvent(
            1,
            "Gold",
            AnalyticsConstants.GetMovementSourceId(LevelLoadController.Match3Type),
            8, 
            coinsReward, 
            0,
            string.Empty, 
            string.Empty);

		// The winning streak grows and the losing streak resets, the opposite of
		// TrySubstractHeart.
		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.WinningStreak++;
		ResetLosingStreakValue();
        LevelLoadController.Completed = true;

        FUE.TryScheduleNewFUE();
    }

    /// <summary>
    /// Each reward goes through AddCurrency with ignoreSave true, so this loop saves nothing; the
    /// later AddMatch3Level in the default branch calls SaveAll(false).
    /// </summary>
    public void CompleteMatch3Level(List<Match3Level.LevelReward> rewards, bool isAdditionalReward = false) {
        for (int i = 0; i < rewards.Count; i++) {
            AddCurrency(rewards[i].count, rewards[i].type, true);
        }

        string levelSourceId = string.Format("level_{0}",LevelLoadController.CurrentLevel);
        string source = string.Format("match3_{0}", AnalyticsConstants.GetMatch3SourceTypeID(LevelLoadController.Match3Type.ToString()).ToLower());
        TrackCoinsData coinsData = new TrackCoinsData(levelSourceId, source, AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey));
        // totalRewardCoins is the count of the first Coins entry that Find returns.
        int totalRewardCoins = rewards.Find(x => x.type == SoftCurrencyType.Coins).count;
        MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(totalRewardCoins, coinsData);

        // An additional reward only adds currency and reports it to analytics; level progress,
        // streaks and tutorial steps are left alone.
        if (isAdditionalReward) {
            MonoSingleton<AnalyticsController>.Instance.TrackReward("coins", totalRewardCoins, coinsData.sourceId, coinsData.category, coinsData.levelSourceTypeId);
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData.SetData("coins", totalRewardCoins, GetCoins(), "received",
                LevelLoadController.CurrentLevel.ToString(), AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey));
            MonoSingleton<AnalyticsController>.Instance.ProductMovement();
        }

        if (!isAdditionalReward) {
            MonoSingleton<Match3Engine.SessionAssistant>.Instance.logic.TrackLevelCompleted(totalRewardCoins);

            AnalyticsSettings analyticsSettings = MonoSingleton<AnalyticsController>.Instance.Settings;
            AnalyticsSettings.Match3LevelTutorialStep step = analyticsSettings.match3TutorialSteps.Find(x => x.level == LevelLoadController.CurrentLevel &&
            x.match3Type == LevelLoadController.Match3Type && x.key == LevelLoadController.LevelKey);
            if (step != null) {
                MonoSingleton<AnalyticsController>.Instance.TutorialStep(step.tutorialStepFinish);
            }

            // Additional, Event, Training and Puzzle levels advance their own per-key data, while
            // Business and any other type advance the main Progress.Match3Level and may unlock a
            // booster.
            switch (LevelLoadController.Match3Type) {
                case Match3Type.Additional:
                case Match3Type.Event:
                case Match3Type.Training:
                case Match3Type.Puzzle:
                    AdditionalMatch3Data data = GetMatch3Data(LevelLoadController.LevelKey, LevelLoadController.Match3Type);
                    data.level++;
                    break;
                case Match3Type.Business:
                default:
                    AddMatch3Level(); //also here could be booster rewards
                    AddBoostersReward();
                    break;
            }

            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.WinningStreak++;
            ResetLosingStreakValue();
            LevelLoadController.Completed = true;

            FUE.TryScheduleNewFUE();
        }
    }

	#endregion

    /// <summary>
    /// Does nothing until progress exists. Going to the background saves and schedules local
    /// notifications; coming back checks the infinite-lives clock and cancels them.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress == null) { return; }

        if (pauseStatus) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll();
            Notifications.ScheduleAllLocalNotifications();
        } else {
            CheckInfinityLifeTime();
            Notifications.CancelAllLocalNotifications();
        }
    }

    public void OnApplicationQuit()
    {
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll();
        Notifications.ScheduleAllLocalNotifications();
    }

    /// <summary>
    /// A current time earlier than the last session time means the clock went backwards, and
    /// infinite lives are cleared by zeroing their start and finish times; e.g. last session at
    /// 5000 and now 4000 zeroes both, while now 6000 leaves them.
    /// </summary>
    public void CheckInfinityLifeTime() {
        int currentTime = DateTimeUtils.GetCurrentTime();
        int lastSessionTime = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.GetLastSessionTime();
        ProgressData staticData = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress;
        if (staticData == null) {
            return;
        }
        if (currentTime < lastSessionTime) {
            staticData.InfinityLivesFinishTime = 0;
            staticData.InfinityLivesStartTime = 0;
        }
    }

    public bool IsProgressLoaded() {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.isReady;
    }

	/// <summary>
	/// Opens the reward popup only while GiveFBGift is false; the coins are granted by the popup's
	/// callback, not here. The return value says whether the popup opened, not whether coins were
	/// given.
	/// </summary>
	public bool TryAddRewardFBCoins(int amount) {
		if (!MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GiveFBGift) {
            UISimpleRewardPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UISimpleRewardPopup>("SimpleRewardPopup");

            window.SetData(amount, RewardType.Coins, () => AddRewardFBCoins(amount));

            window.OpenWindow();
            return true;
		}
		return false;
	}

	/// <summary>
	/// GiveFBGift is set before the coins are added, so TryAddRewardFBCoins will not offer the gift
	/// again. TrackReward reports the configured facebook_login_reward_coins, while the other
	/// events report amount.
	/// </summary>
	private void AddRewardFBCoins(int amount) {
		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GiveFBGift = true;
		AddCoins(amount);
		if (MonoSingleton<AnalyticsController>.HasInstance) {
            MonoSingleton<AnalyticsController>.Instance.TrackReward("coins", ResourceManager.GetGameSettings().facebook_login_reward_coins, "fb_reward", "location", "none");
            TrackCoinsData coinsData = new TrackCoinsData("fb_reward", "location", "none");
            MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(amount, coinsData);
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData.SetData("coins", amount, GetCoins(), "rewarded", "first_login", "facebook");
            MonoSingleton<AnalyticsController>.Instance.ProductMovement();
        }
	}
    public void AddRewardCoins(int amount)
    {
        AddCoins(amount);
    }

    /// <summary>
    /// Unlike AddCurrency(int, SoftCurrencyType), this path saves at once by passing ignoreSave
    /// false.
    /// </summary>
    public void AddRewardCurrency(int amount, SoftCurrencyType type) {
        AddCurrency(amount, type, false);

        KeyValuePair<int, string> productInfo = AnalyticsConstants.GetProductByCurrency(type);
        GameServer.Instance.SessionTracker.AddProductMovementEvent(
            productInfo.Key, 
            productInfo.Value,
            4, 
            8,
            amount, 
            0,
            string.Empty, 
            string.Empty);
    }

    /// <summary>
    /// Refuses negative amounts and amounts above the balance, and 0 always succeeds; e.g. with 100
    /// coins, 100 succeeds and leaves 0 while 101 fails.
    /// </summary>
    public bool TrySpendCoins(int amount) {
        if (amount >= 0 && amount <= GetCoins()) {
            AddCoins(-amount);
            return true;
        }
        return false;
    }

    #region Currency helper
    public int GetStars() {
        return GetCurrency(SoftCurrencyType.Stars);
    }

    public bool HasCurrency(SoftCurrencyType type) {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.HasCurrency(type);
    }

    public int GetCurrency(SoftCurrencyType type) {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetCurrency(type);
    }

    public int GetCoins() {
        return GetCurrency(SoftCurrencyType.Coins);
    }
    #endregion

    #region Match3 helper
    public int GetMatch3Fails()
    {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Fails;
    }

    public int GetMatch3Fails(string key, Match3Type type) {
        if (type == Match3Type.Business && string.IsNullOrEmpty(key)) { //Business, because it doesn't have separate LevelKey
            return GetMatch3Fails();
        }

        // Other types, or Business with a key, read per-key data, and -1 means none exists.
        AdditionalMatch3Data data = GetMatch3Data(key, type);
        return data == null ? -1 : data.fails;
    }

    /// <summary>
    /// Without a type, any empty key means the main counter.
    /// </summary>
    public int GetMatch3Fails(string key) {
        if (string.IsNullOrEmpty(key)) {
            return GetMatch3Fails();
        }

        AdditionalMatch3Data data = GetMatch3Data(key);
        return data == null ? -1 : data.fails;
    }

    /// <summary>
    /// Mirrors GetMatch3Fails(string): an empty key sets Progress.Fails and a key with no stored
    /// data is ignored.
    /// </summary>
    public void SetMatch3Fails(string key, int value)
    {
        if(string.IsNullOrEmpty(key))
        {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Fails = value;
            return;
        }

        var fails = GetMatch3Data(key);
        if (fails != null) fails.fails = value;
    }

    public void SetMatch3Fails(string key, Match3Type type, int value) {
        if (type == Match3Type.Business && string.IsNullOrEmpty(key)) { //Business, because it doesn't have separate LevelKey
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Fails = value;
            return;
        }

        AdditionalMatch3Data data = GetMatch3Data(key, type);
        if (data != null) {
            data.fails = value;
        }
    }

    public int GetMatch3Level()
    {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3Level;
    }

    public int GetMatch3Level(string key, Match3Type type) {
        // The key Materials is rejected with an error and level 0. Other non-empty keys read
        // per-key data, so that data must exist for the key and type.
        if (key == "Materials") {
            Debug.LogError(" We do not have materials levels");
            return 0;
        }

        // Business and main (Default) levels with no key use the main match-3 level and fails counter.
        if ((type == Match3Type.Business || type == Match3Type.Default) && string.IsNullOrEmpty(key)) { //Business, because it doesn't have separate LevelKey
            return GetMatch3Level();
        }

        AdditionalMatch3Data data = GetMatch3Data(key, type);
        return data.level;
    }

    public int LastRewardChestMatch3Level() {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.LastRewardChestMatch3Level;
    }

    public AdditionalMatch3Data GetMatch3Data(string key)
    {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetMatch3Data(key);
    }

    public AdditionalMatch3Data GetMatch3Data(string key, Match3Type type) {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetMatch3Data(key, type);
    }

    /// <summary>
    /// Only values strictly between 0 and the Default maximum are stored; e.g. with a maximum of
    /// 500, 1 to 499 are kept and 0 or 500 are silently ignored.
    /// </summary>
    public void SetMatch3Level(int match3Level)
    {
        if(match3Level > 0 && match3Level < GameSettings.GetMaxMatch3Level(Match3Type.Default)) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3Level = match3Level;
        }
    }
    #endregion

    #region Currency helper (common functions for both stars and coins)

    /// <summary>
    /// Checks the currency.
    /// </summary>
    /// <returns><c>true</c>, if currency was checked, <c>false</c> otherwise.</returns>
    /// <param name="count">Amount of Stars or Coins</param>
    /// <param name="type">Type of the soft currency</param>
    public bool HasCurrencyAmount(int count, SoftCurrencyType type)
    {
        // Having exactly count is enough; e.g. 50 held and 50 asked gives true.
        if (MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetCurrency(type) >= count) { return true; }
        return false;
    }

    public void UpdateCurrencyChanged() {
        EventHelper.SafeCall(OnUpdateCurrencyChanged);
    }

    /// <summary>
    /// Subtracts the whole current balance, leaving 0; the change is not saved because
    /// TrySubstractCurrency passes ignoreSave true.
    /// </summary>
    public void SetZeroCurrency(SoftCurrencyType type)
    {
        TrySubstractCurrency(GetCurrency(type), type);
    }

    /// <summary>
    /// Negative amounts throw instead of returning false. The amount is removed only if the balance
    /// covers it; e.g. 30 from 30 leaves 0, while 31 from 30 changes nothing and returns false.
    /// </summary>
    public bool TrySubstractCurrency(int starsToSubstract, SoftCurrencyType type)
    {
        if (starsToSubstract < 0)
        {
            throw new Exception("stars to substract must be greater or equal than zero");
        }

        if (MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetCurrency(type) >= starsToSubstract)
        {
            AddCurrency(-starsToSubstract, type, true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The public overload accepts only non-negative amounts and does not save; spending goes
    /// through TrySubstractCurrency.
    /// </summary>
    public void AddCurrency(int currencyToAdd, SoftCurrencyType type) {
        if (currencyToAdd < 0) {
            throw new Exception("stars to add must be greater or equal than zero");
        }

        AddCurrency(currencyToAdd, type, true);
    }
    #endregion

    #region win and losing streak
    public int GetWinningStreakValue() {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.WinningStreak;
    }

    public int GetLosingStreakValue() {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.LosingStreak;
    }

    public void ResetLosingStreakValue() {
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.LosingStreak = 0;
    }
    #endregion

    /// <summary>
    /// Loads the assets for the current chapter's location index, then stores that chapter's id in
    /// quest data before notifying OnChapterSwitchEvent listeners.
    /// </summary>
    public void OnChapterSwitch() {
		Locations.LoadLocationAssets( MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.GetCurrentChapter().LocationIndex );
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data.questData.currentChapter = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.GetCurrentChapter().Id;

        EventHelper.SafeCall(OnChapterSwitchEvent);
    }

    #region Booster
    /// <summary>
    /// The price pays for the whole pack: one price in coins is spent and boosterCount boosters, 3
    /// unless given, are added. Nothing is added if the coins do not cover the price. Analytics
    /// records the coin spend first and the booster receipt second, each reading the balance after
    /// the change.
    /// </summary>
    public bool TryBuy3Boosters(BoosterType boosterType, bool fromMatch3 = false, int boosterCount = 3)
    {
        int cost = BoostersSettings.GetBoosterPrice(boosterType);

        bool result = TrySpendCoins(cost);
        if (result)
        {
            AddBooster(boosterType, boosterCount);

            KeyValuePair<int, string> productInfo = AnalyticsConstants.GetProductByBooster(boosterType);
            string levelSourceTypeId = AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey);

            TrackCoinsData coinsData = new TrackCoinsData(string.Format("booster_{0}", AnalyticsConstants.GetBoosterId(boosterType)), "boosters", levelSourceTypeId);
            MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(cost, coinsData);
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData.SetData("coins", cost, GetCoins(), "spend",
                string.Format("booster_{0}", AnalyticsConstants.GetBoosterId(boosterType)), "boosters");
            MonoSingleton<AnalyticsController>.Instance.ProductMovement();

            string itemId = string.Format("booster_{0}", AnalyticsConstants.GetBoosterId(boosterType));
            string sourceId = string.Format("level_{0}", LevelLoadController.CurrentLevel);
            string source = string.Format("match3_{0}", AnalyticsConstants.GetMatch3SourceTypeID(LevelLoadController.Match3Type.ToString()).ToLower());
            MonoSingleton<AnalyticsController>.Instance.TrackReward(itemId, boosterCount, sourceId, source, levelSourceTypeId);
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData.SetData(string.Format("booster_{0}",
                AnalyticsConstants.GetBoosterId(boosterType)), boosterCount, GetBoosterCount(boosterType), "received", "coins", "buy");
            MonoSingleton<AnalyticsController>.Instance.ProductMovement();
        }
        return result;
    }

    public void AddBooster(BoosterType type, int amount)
    {
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.AddBooster(type, amount);
    }

    /// <summary>
    /// Takes exactly one booster when at least one is held; with none, nothing changes and no
    /// analytics event is sent.
    /// </summary>
    public bool UseBooster(BoosterType type)
    {
        bool result = false;

        int boosterCount = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetBooster(type);
        if (boosterCount > 0)
        {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.AddBooster(type, -1);
            result = true;

            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData.SetData(string.Format("booster_{0}",
                AnalyticsConstants.GetBoosterId(type)), 1, GetBoosterCount(type), "spend", LevelLoadController.CurrentLevel.ToString(),
                AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey));
            MonoSingleton<AnalyticsController>.Instance.ProductMovement();
        }

        return result;
    }

    public int GetBoosterCount(BoosterType type)
    {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetBooster(type);
    }

    /// <summary>
    /// Covers only these four booster types, in this order; other BoosterType values are left out
    /// of the result.
    /// </summary>
    public Dictionary<BoosterType, int> GetBoosters() {
        Dictionary<BoosterType, int> boosters = new Dictionary<BoosterType, int>();
        boosters.Add(BoosterType.TwoBombs, GetBoosterCount(BoosterType.TwoBombs));
        boosters.Add(BoosterType.Lightning, GetBoosterCount(BoosterType.Lightning));
        boosters.Add(BoosterType.DynamiteAndLightning, GetBoosterCount(BoosterType.DynamiteAndLightning));
        boosters.Add(BoosterType.Hammer, GetBoosterCount(BoosterType.Hammer));
        return boosters;
    }

    public void ClearSelectedBoosters()
    {
        _selectedBoosters.Clear();
    }

    /// <summary>
    /// The Contains check keeps each type at most once, so the list acts as a set;
    /// ClearSelectedBoosters empties it when ZooScene is entered.
    /// </summary>
    public void SelectBooster(BoosterType type)
    {
        if (!_selectedBoosters.Contains(type))
        {
            _selectedBoosters.Add(type);
        }
    }

    public void DeselectBooster(BoosterType type)
    {
        _selectedBoosters.Remove(type);
    }

    public bool IsBoosterSelected(BoosterType type)
    {
        return _selectedBoosters.Contains(type);
    }


    public bool IsAnyBoosterSelected()
    {
        return _selectedBoosters.Count > 0;
    }

    /// <summary>
    /// Locked while the main match-3 level is below the booster's minimum; e.g. with minimum 10,
    /// level 9 is locked and level 10 is not.
    /// </summary>
    public bool IsBoosterLocked(BoosterType type)
    {
        return GetMatch3Level() < BoostersSettings.GetBoosterMinMatch3Level(type);
    }


    public bool IsAnyBoosterExists() {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.HasAnyBooster();
    }
    #endregion

    #region AnimationObject component

    /// <summary>
    /// Clears the list of AnimationObjects on scene
    /// </summary>
    public void ClearAnimationObjList() {
        _animationObjects.Clear();
    }

    /// <summary>
    /// Init the specified AnimationObject on scene
    /// </summary>
    /// <param name="animationObject">Animation object.</param>
    public void AddAnimationObject(AnimationObject animationObject) {
        // An object already in the list is logged as an error and moved to the end instead of
        // being added twice.
        if (_animationObjects.Contains(animationObject)) {
            _animationObjects.Remove(animationObject);
            Debug.LogErrorFormat("This object already present in dictionary _animationObjects. ObjectName: {0}", (object)animationObject.ObjectName);
        }
        _animationObjects.Add(animationObject);
    }

    /// <summary>
    /// May be equals null
    /// 
    /// <para></para>
    /// Do not delete. For check and optimization.
    /// </summary>
    /// <param name="animationObject">Animation object.</param>
    private void RemoveAnimationObject(AnimationObject animationObject) {
        if (_animationObjects.Contains(animationObject)) {
            _animationObjects.Remove(animationObject);
        }
    }

    /// <summary>
    /// for script on actions 
    /// </summary>
    /// <returns>The animation object by name.</returns>
    /// <param name="objName">Object name.</param>
    public List<AnimationObject> GetAnimationObjectByName(string objName) {
        // Returns null for an empty name but an empty list when nothing matches; several objects
        // can share one name.
        if (string.IsNullOrEmpty(objName)) {
            return null;
        }

        List<AnimationObject> objects = new List<AnimationObject>();

        foreach (var animationObject in _animationObjects) {
            if (animationObject.ObjectName == objName) {
                objects.Add(animationObject);
            }
        }

        return objects;
    }
    #endregion

    #region Characters
    #region Characters in scene helper functions

    /// <summary>
    /// Adds the character.
    /// </summary>
    /// <param name="character">Character.</param>
    private void AddCharacter(CharacterSystem.BaseCharacter character) {
        // A character with the same characterName replaces the stored one, so the map keeps only
        // the latest object per name.
        if (!_characters.ContainsKey(character.characterName)) {
            _characters.Add(character.characterName, character);
        }
        else {
            _characters[character.characterName] = character;
        }
    }

    /// <summary>
    /// Removes the character.
    /// </summary>
    /// <param name="character">Character.</param>
    private void RemoveCharacter(CharacterSystem.BaseCharacter character) {
        // Also drops the character from StorageController's cache when storage exists; the
        // GameObject itself is destroyed by the caller.
        if (_characters.ContainsKey(character.characterName)) {
            _characters.Remove(character.characterName);
            
            if(MonoSingleton<Assets.Scripts.Core.StorageController>.HasInstance) {
                MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.RemoveCharacterFromCache(character);
            }
        }
    }

    /// <summary>
    /// Gets the character by name.
    /// </summary>
    /// <returns>The character by name.</returns>
    /// <param name="charName">Char name.</param>
    public CharacterSystem.BaseCharacter GetCharacterByName(string charName) {
        if (string.IsNullOrEmpty(charName)) {
            return null;
        }

        return _characters.ContainsKey(charName) ? _characters[charName] : null;
    }

    /// <summary>
    /// Gets all characters.
    /// </summary>
    /// <returns>The all characters.</returns>
    public Dictionary<string, CharacterSystem.BaseCharacter> GetAllCharacters() {
		return _characters;
	}
    #endregion

    protected CharacterAssetDataBase CharactersDataBase
    {
        get
        {
            // The database is fetched on first use and cached; while loading fails, every read
            // logs the error and returns null.
            if (m_CharactersDataBase == null)
                GetCharacterDataBase();

            if (m_CharactersDataBase == null)
                Debug.LogError("Cannot get character database from bundle");

            return m_CharactersDataBase;
        }
    }

    protected void GetCharacterDataBase()
    {
        m_CharactersDataBase = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<CharacterAssetDataBase>("characters", "Characters", "CharacterDataBase", "asset");
    }

    public GameObject GetCharacterGameObject(string characterPrefabName)
	{
        return CharactersDataBase.GetAsset(characterPrefabName);
    }

    /// <summary>
    /// Unlike CreateCharacterInScene, the new instance is not added to the character map, its AI is
    /// not touched and it cannot become the main character.
    /// </summary>
    public CharacterSystem.BaseCharacter InstantiateCharacter(string characterPrefabName, Vector3 position, Vector3 rotation)
    {
        GameObject go = GetCharacterGameObject(characterPrefabName);
        GameObject instance = Instantiate<GameObject>(go);
        instance.name = characterPrefabName;
        instance.transform.position = position;
        instance.transform.rotation = Quaternion.Euler(rotation);

        return instance.GetComponent<CharacterSystem.BaseCharacter>();
    }

    public void CreateCharacterInScene(string characterPrefabName, Vector3 position, Vector3 rotation, bool idleEnabled = true) {
        // Reuse is keyed by the prefab name, while AddCharacter below stores by the component's
        // characterName, so an existing character is found here only when those names match. A
        // reused character has its movement reset and is placed again, and idle is started before
        // the AI is enabled.
        if (_characters.ContainsKey(characterPrefabName) && _characters[characterPrefabName] != null) {
            CharacterSystem.BaseCharacter existingCharacter = _characters[characterPrefabName];

            if (existingCharacter.MovementController != null) {
                existingCharacter.MovementController.ResetMovement();
            }
            
            existingCharacter.SetPosition(position);
            existingCharacter.SetRotation(rotation);

            if (existingCharacter.CharacterAI != null) {
                if(idleEnabled) {
                    existingCharacter.CharacterAI.StartIdle();
                }
                
                existingCharacter.CharacterAI.Enable(idleEnabled);

                if (existingCharacter.CharacterAI.MainCharacter) {
                    _mainCharacter = existingCharacter;
                }
            }

            return;
        }

        // A missing prefab is logged and nothing is created. For a new instance the AI is enabled
        // before idle starts, the reverse of the reuse path.
        GameObject go = GetCharacterGameObject(characterPrefabName);
        if(go == null) {
            Debug.LogErrorFormat("Not found character {0}", characterPrefabName);
            return;
        }
        GameObject instance = Instantiate<GameObject>(go);
        instance.name = characterPrefabName;
        instance.transform.position = position;
        instance.transform.rotation = Quaternion.Euler(rotation);
        CharacterSystem.BaseCharacter character = instance.GetComponent<CharacterSystem.BaseCharacter>();
        if (character) {
            if (character.CharacterAI) {
                character.CharacterAI.Enable(idleEnabled);
                if(idleEnabled) {
                    character.CharacterAI.StartIdle();
                }

                if (character.CharacterAI.MainCharacter) {
                    _mainCharacter = character;
                }
            }

            AddCharacter(character);
        }
    }

    public void CreateCharacterInScene(string characterPrefabName, string instanceName, Vector3 position, Vector3 rotation, bool idleEnabled = true) {
        // Here the map key is instanceName, and both the component's and its AI's characterName
        // are set to instanceName before AddCharacter, so one prefab can be placed several times
        // under different names. This overload enables the AI but never calls StartIdle.
        if (_characters.ContainsKey(instanceName) && _characters[instanceName] != null) {
            CharacterSystem.BaseCharacter existingCharacter = _characters[instanceName];

            if (existingCharacter.MovementController != null) {
                existingCharacter.MovementController.ResetMovement();
            }
            existingCharacter.SetPosition(position);
            existingCharacter.SetRotation(rotation);

            if (existingCharacter.CharacterAI != null) {
                existingCharacter.CharacterAI.Enable(idleEnabled);
                if (existingCharacter.CharacterAI.MainCharacter) {
                    _mainCharacter = existingCharacter;
                }
            }
            return;
        }

        GameObject go = GetCharacterGameObject(characterPrefabName);
        if (go == null) {
            return;
        }
        
        GameObject instance = Instantiate<GameObject>(go);
        instance.name = characterPrefabName;
        instance.transform.position = position;
        instance.transform.rotation = Quaternion.Euler(rotation);
        CharacterSystem.BaseCharacter character = instance.GetComponent<CharacterSystem.BaseCharacter>();
        character.CharacterAI.characterName = instanceName;
        character.characterName = instanceName;
        if (character) {
            if (character.CharacterAI) {
                character.CharacterAI.Enable(idleEnabled);

                if (character.CharacterAI.MainCharacter) {
                    _mainCharacter = character;
                }
            }

            AddCharacter(character);
        }
    }


    /// <summary>
    /// The out value is looked up by name after creation, so it is null if the prefab was missing,
    /// and with this overload it is found only when characterName equals the prefab name.
    /// </summary>
    public void CreateCharacterInScene(string characterPrefabName, Vector3 position, Vector3 rotation, out CharacterSystem.BaseCharacter character, bool idleEnabled = true) {
        character = null;
        CreateCharacterInScene(characterPrefabName, position, rotation, idleEnabled);
        character = GetCharacterByName(characterPrefabName);
    }

    /// <summary>
    /// Same as the overload above, with the lookup done by instanceName.
    /// </summary>
    public void CreateCharacterInScene(string characterPrefabName, string instanceName, Vector3 position, Vector3 rotation, out CharacterSystem.BaseCharacter character, bool idleEnabled = true) {
        character = null;
        CreateCharacterInScene(characterPrefabName, instanceName, position, rotation, idleEnabled);
        character = GetCharacterByName(instanceName);
    }

    public void CreateInstanceCharacterInScene(string characterPrefabName, string instanceName, Vector3 position, Vector3 rotation, out CharacterSystem.BaseCharacter character, bool idleEnabled = true) {
        character = null;
        CreateCharacterInScene(characterPrefabName, instanceName, position, rotation, idleEnabled);
        character = GetCharacterByName(instanceName);
    }

    /// <summary>
    /// Movement is force-stopped before the character leaves the map and cache, and the GameObject
    /// is destroyed last.
    /// </summary>
    public void RemoveCharacterFromScene(string characterName) {
        CharacterSystem.BaseCharacter character = GetCharacterByName(characterName);

        if (character) {
            if (character.MovementController) {
                character.MovementController.ForceStop();
            }
            RemoveCharacter(character);
            Destroy(character.gameObject);
        }
    }

    /// <summary>
    /// Freezes every character: animator off, AI paused, waypoints ignored and movement reset.
    /// </summary>
    public void DisableCharacters() {
		Dictionary<string, CharacterSystem.BaseCharacter> charDict = GetAllCharacters();

		foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> keyValue in charDict) {
			keyValue.Value.AnimController.AnimatorActivate(false);

			keyValue.Value.CharacterAI.Pause(true);
			keyValue.Value.MovementController.SetIgnoreWaypoints(true);
            keyValue.Value.MovementController.ResetMovement();
        }
	}

	public void EnableCharacters() {
		Dictionary<string, CharacterSystem.BaseCharacter> charDict = GetAllCharacters();

		foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> keyValue in charDict) {
			keyValue.Value.AnimController.AnimatorActivate(true);
			
			// AI and waypoints resume only when no cutscene is running; animators are switched
			// back on either way.
			if (!MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning) {
				keyValue.Value.CharacterAI.Pause(false);
				keyValue.Value.MovementController.SetIgnoreWaypoints(false);
			}
		}
	}

    public void LoadNavigationPointsToScene()
    {
    }

    #region Particles
    /// <summary>
    /// Same replace-by-name rule as AddCharacter, keyed by ParticleName.
    /// </summary>
    private void AddParticle(BaseParticle particle)
    {
        if (!_particles.ContainsKey(particle.ParticleName))
        {
            _particles.Add(particle.ParticleName, particle);
        }
        else
        {
            _particles[particle.ParticleName] = particle;
        }
    }

    private void RemoveParticle(BaseParticle particle)
    {
        if (_particles.ContainsKey(particle.ParticleName))
        {
            _particles.Remove(particle.ParticleName);
            
            if(MonoSingleton<Assets.Scripts.Core.StorageController>.HasInstance)
            {
                MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.RemoveParticleFromCache(particle);
            }
        }
    }

    public BaseParticle GetParticleByName(string prtName)
    {
        if (string.IsNullOrEmpty(prtName))
        {
            return null;
        }

        return _particles.ContainsKey(prtName) ? _particles[prtName] : null;
    }

    public Dictionary<string, BaseParticle> GetAllParticles()
    {
        return _particles;
    }

    public void CreateParticleInScene(string particlePrefabName, Vector3 position, Vector3 rotation)
    {
        CharacterSystem.BaseCharacter character;

        if (_characters.ContainsKey(particlePrefabName) && _characters[particlePrefabName] != null)
        {
            character = _characters[particlePrefabName];

            if (character.MovementController != null)
            {
                character.MovementController.ResetMovement();
            }
            character.SetPosition(position);
            character.SetRotation(rotation);

            return;
        }

        // A new particle is loaded from the particles bundle and kept in the map only if its
        // instance has a BaseParticle component.
        GameObject go = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObject>("particles", "Particles", particlePrefabName, "prefab");
        GameObject instance = Instantiate<GameObject>(go);
        instance.name = particlePrefabName;
        instance.transform.position = position;
        instance.transform.rotation = Quaternion.Euler(rotation);
        BaseParticle particle = instance.GetComponent<BaseParticle>();

        if (particle)
        {
            AddParticle(particle);
        }
    }

    public void RemoveParticleFromScene(string particleName)
    {
        BaseParticle particle = GetParticleByName(particleName);

        if (particle)
        {
            particle.ForceStopEmit();
            RemoveParticle(particle);
            Destroy(particle.gameObject);
        }
    }

    public bool IsWaitingForNextHeart(out int scheduledFillingTime) {
        // Gives false and 0 when no heart is pending.
        if (!MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.WaitingForNextHeart) {
            scheduledFillingTime = 0;
            return false;
        }
        scheduledFillingTime = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.NextHeartRecoveryTime;
        // Adds the recovery time of every heart still missing after the next one, giving when all
        // are full; e.g. next heart at 1000, recovery 300, max 5 and 2 held gives 1000 + 300 * (5
        // - 2 - 1) = 1600.
        scheduledFillingTime += GameSettings.heartRecoveryTime * (GameSettings.maxHearts - GetLivesAmount() - 1);
        return true;
    }
    #endregion
    #endregion

    #region Tick
    /// <summary>
    /// Called from Update each frame and skipped while progress is not loaded yet.
    /// </summary>
    private void UpdateGame() {
		if(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress != null) {
            UpdateInfiniteLives();
            UpdateHearts();
            #region devtodev
            UpdatePrevTime();
            #endregion
        }
    }

    #region devtodev
    /// <summary>
    /// Compares calendar dates, not elapsed time: a save late one day and a check just after
    /// midnight reset the stats, while 23 hours within one day do not. lastSaveTime is then set to
    /// now on every frame.
    /// </summary>
    private void UpdatePrevTime() {
        DateTime previousSavetime = DateTimeUtils.UnixTimeToDateTime(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.devToDev.lastSaveTime);
        if(DateTimeUtils.UnixTimeToDateTime(DateTimeUtils.GetCurrentTime()).Date > previousSavetime.Date) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.ResetDevToDevStats();
        }
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.devToDev.lastSaveTime = DateTimeUtils.GetCurrentTime();
    }
    #endregion

    private void UpdateTimedOffers() {
		if (SpecialOffers != null) {
			SpecialOffers.UpdateTimedOffers();
		}
	}
    #endregion

    #region Currency
    /// <summary>
    /// A negative value is a spend and is recorded as a positive amount, e.g. -20 records 20.
    /// ignoreSave defaults to false, so coin changes are saved at once; the earn event is tracked
    /// only when earned is true and analytics exists.
    /// </summary>
    public void AddCoins(int addValue, bool earned = false, bool ignoreSave = false) {
        if(addValue < 0) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.SpendDevToDevCoins(addValue * -1);
        }

        AddCurrency(addValue, SoftCurrencyType.Coins, ignoreSave);

        if (MonoSingleton<AnalyticsController>.HasInstance) {
            if (earned) {
                MonoSingleton<AnalyticsController>.Instance.TrackEarnCoins(addValue);
            }
        }
    }

    private void AddStars(int addValue, bool ignoreSave = false) {
        AddCurrency(addValue, SoftCurrencyType.Stars, ignoreSave);
    }

    /// <summary>
    /// Old is read before the change and New after it and after any save, so OnCurrencyChanged
    /// listeners get both values. ignoreSave true skips the save and leaves it to a later SaveAll.
    /// </summary>
    private void AddCurrency(int addValue, SoftCurrencyType type, bool ignoreSave) {
        ValueChangedArgs<int> currencyChanged = new ValueChangedArgs<int> {
            Old = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetCurrency(type)
        };

        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.AddCurrency(addValue, type);

        if (!ignoreSave) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
        }

        currencyChanged.New = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetCurrency(type);

        InvokeCurrencyChanged(type, currencyChanged);
    }
	#endregion

	/// <summary>
	/// Raises the main level by exactly one, saves, then fires Mathc3LevelChanged with old and new
	/// values, e.g. 12 to 13.
	/// </summary>
	private void AddMatch3Level() {
		ValueChangedArgs<int> level = new ValueChangedArgs<int> {
			Old = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3Level
		};
		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3Level++;
		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
		level.New = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3Level;

		InvokeMathc3LevelChanged(level);
	}

    private void AddBoostersReward() {
        //add boosters - hardcoded chance of 3 bosters
        BoosterType boosterType;

        // Checked against the level as it stands after AddMatch3Level has run. An unlocked booster
        // is granted as 3 pieces and its unlock FUE is scheduled.
        if (BoostersSettings.IsNewBoosterUnlocked(GetMatch3Level(), out boosterType)) {
			AddBooster(boosterType, 3);
            KeyValuePair<int, string> productInfo = AnalyticsConstants.GetProductByBooster(boosterType);
            GameServer.Instance.SessionTracker.AddProductMovementEvent(productInfo.Key, productInfo.Value, AnalyticsConstants.GetMovementSourceId(LevelLoadController.Match3Type), 8, 3, 0, string.Empty, string.Empty);
            FUE.ScheduleFUE(FUE.GetUnlockBoosterFUEKey(boosterType));
        }
    }
    #region ReturnBonus
    private void CheckForReturnBonus() {
	}

	private void AddReturnBonus(int rewardDay, double absenceTotalDays) {
	}
    #endregion

    #region SchedulableFUE
    private void InitSchedulableFUEs() {
    }
    #endregion

    #region Delegates invocations
    /// <summary>
    /// Each invoker checks for null because invoking an event with no subscribers throws
    /// NullReferenceException.
    /// </summary>
    private void InvokeProgressLoaded(GameEventArgs args) {
        if (ProgressLoaded != null) {
            ProgressLoaded(args);
        }
    }

    public void InvokeHeartsChanged(ValueChangedArgs<int> args) {
        if (HeartsChanged != null) {
            HeartsChanged(args);
        }
    }

    private void InvokeCoinsChanged(ValueChangedArgs<int> args) {
        if (CoinsChanged != null) {
            CoinsChanged(args);
        }
    }

    private void InvokeStarsChanged(ValueChangedArgs<int> args) {
        if (StarsChanged != null) {
            StarsChanged(args);
        }
    }

    public void InvokeCurrencyChanged(SoftCurrencyType type, ValueChangedArgs<int> args) {
        if (OnCurrencyChanged != null) {
            OnCurrencyChanged(type, args);
        }
    }

    private void InvokeMathc3LevelChanged(ValueChangedArgs<int> args) {
        if (Mathc3LevelChanged != null) {
            Mathc3LevelChanged(args);
        }
    }
    #endregion

    public ProgressData GetProgress() {
		return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress;
	}

    #region AssetBundles Garbage Collector controll
    /// <summary>
    /// The copy keeps the original comparer so lookups behave the same; values are the same object
    /// references, not clones.
    /// </summary>
    private Dictionary<TKey, TValue> CloneDictionary<TKey, TValue>(Dictionary<TKey, TValue> original) {
        Dictionary<TKey, TValue> ret = new Dictionary<TKey, TValue>(original.Count, original.Comparer);
        foreach (KeyValuePair<TKey, TValue> entry in original) {
            ret.Add(entry.Key, entry.Value);
        }
        return ret;
    }

    /// <summary>
    /// Characters are frozen, snapshotted into _savedCharacters, and then the live map is emptied.
    /// </summary>
    public void SaveCharacters() {
        DisableCharacters();

        CharactersOnOff.SetOffChars();

        _savedCharacters = CloneDictionary(_characters);

        _characters.Clear();

        foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> savedCharacter in _savedCharacters) {
            RemoveCharacterFromScene(savedCharacter.Value.characterName);
        }
    }

    /// <summary>
    /// Current characters are first copied to a list and then removed from the scene, since
    /// RemoveCharacterFromScene changes _characters and a Dictionary cannot change while being
    /// enumerated. The snapshot then becomes the live map, characters are re-enabled and added back
    /// to StorageController's cache.
    /// </summary>
    public void RestoreCharacters() {
        List<CharacterSystem.BaseCharacter> savedList = new List<CharacterSystem.BaseCharacter>();
        foreach(KeyValuePair<string,CharacterSystem.BaseCharacter> keyValue in _characters) {
            savedList.Add(keyValue.Value);
        }

        foreach(CharacterSystem.BaseCharacter character in savedList) {
            RemoveCharacterFromScene(character.characterName);
        }

        _characters.Clear();

        _characters = CloneDictionary(_savedCharacters);

        _savedCharacters.Clear();


        CharactersOnOff.SetOnChars();

        EnableCharacters();

        foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> restored in _characters) {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.AddCharactersInCache(restored.Value);
        }
    }
    #endregion
    #region Game stats

    /// <summary>
    /// Calculating this can take a few miliseconds, use it not frequently
    /// </summary>
    public int GetUserCost() {
        // Each held booster counts at GetSingleBoosterPrice with the argument 3, plus the coin
        // balance, and the array index is used as the BoosterType value. The int cast truncates
        // the float sum; e.g. 2 boosters at 45.5 plus 100 coins gives 191.
        float userCost = 0;
        int[] boosters = GetProgress().GetBoosters();
        for (int i = 0; i < boosters.Length; i++) {
            if (boosters[i] != 0) {
                userCost += boosters[i] * BoostersSettings.GetSingleBoosterPrice((BoosterType)i, 3);
            }
        }

        userCost += GetProgress().Coins;
        return (int)userCost;
    }
    #endregion
}
