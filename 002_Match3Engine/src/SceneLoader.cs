/*
 * Drives the game's scene flow: startup login, loading the main "ZooScene", entering and leaving
 * the additive "Match3Scene", and asset bundle loading. Start calls StartGame, which passes
 * through the privacy policy to Login; Login races the server login against ForceLogin. Load opens
 * the loading screen and, once its open animation ends, runs LoadSceneAsync through InvokeHelper
 * together with AfterLoadScene. The bundle callbacks set _isBundlesLoading, and LoadSceneAsync
 * waits on it. _loadingQueue blocks overlapping Load calls, and the static _asyncProgress feeds
 * GetSceneLoadingProgressValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Singleton that stays alive across scene loads, because Init calls DontDestroyOnLoad.
/// </summary>
public class SceneLoader : MonoSingleton<SceneLoader>
{

    /// <summary>
    /// Both events pass (LastSceneName, CurrentSceneName). The first fires before a load or unload
    /// starts, and the second fires after it finishes.
    /// </summary>
    public event Action<string, string> OnSceneStartChanged;
    public event Action<string, string> OnSceneChanged;

    /// <summary>
    /// Fired only in LoadSceneAsync when leaving Match3Scene. TryStartMatch3 adds
    /// ShowHudAfterMatch3 only when the event has no subscribers, and LoadSceneAsync removes it
    /// after firing.
    /// </summary>
    public event Action OnMatch3Changed;
    /// <summary>
    /// Raised from AfterLoadScene, and only when the current scene is ZooScene.
    /// </summary>
    public event Action OnLoadingScreenCompleteOnMainScene;

    [HideInInspector]
    public bool splashScene = true;

    private UISceneLoadingScreen sceneLoadingScreen;
    /// <summary>
    /// True from the start of Load until LoadAfterAnimation sees the loading screen fully open.
    /// While it is set, further Load calls are dropped.
    /// </summary>
    private bool _loadingQueue = false;

    public string LastSceneName = "GameStart";
    public string CurrentSceneName = string.Empty;

    /// <summary>
    /// Static so that the static GetSceneLoadingProgressValue can read it. It is reset to 0 when a
    /// load starts and set to 1 on activation or after unloading Match3Scene.
    /// </summary>
    private static float _asyncProgress = 0f;

    private InitialBundlesLoader _initialBundlesLoader = new InitialBundlesLoader();

    /// <summary>
    /// Set by OnUpdateBundlesStartLoadCallback and cleared by OnUpdateBundlesLoadCallback.
    /// LoadSceneAsync waits while it is true.
    /// </summary>
    private bool _isBundlesLoading = false;

    public bool SplashScene()
    {
        return splashScene;
    }

    /// <summary>
    /// Looks up the window on first use and caches it. A null lookup is retried on the next access.
    /// </summary>
    public UISceneLoadingScreen SceneLoadingScreen
    {
        get
        {
            if (sceneLoadingScreen == null)
            {
                sceneLoadingScreen =
                    MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen");
            }

            return sceneLoadingScreen;
        }
    }

    /// <summary>
    /// Returns true whenever the window is not completely closed, including while it is opening or
    /// closing.
    /// </summary>
    public bool SceneLoadingScreenOpened()
    {
        return !SceneLoadingScreen.IsWindowCompletelyClosed();
    }

    private bool IsBundlesLoading()
    {
        return _isBundlesLoading;
    }

    protected override void Init()
    {
        SceneManager.activeSceneChanged += SceneManagerOnActiveSceneChanged;

        DontDestroyOnLoad(gameObject);

        FacebookActions.InitFbSdk();
        FacebookActions.OnFbLogin += FbAlreadyLoginCallBack;

        // Stops the device screen from dimming or locking while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameController.OnChapterSwitchEvent += UpdateBundles;

        AndroidUtils.RequestAdvertisingIdAsync();
    }

    void Start()
    {
        StartGame();
    }

    public GameObject ResetButton
    {
        get { return MonoSingleton<UIMainController>.Instance.GetWindow<UIStartScreenWindow>("StartScreen").ResetButton; }
    }

    public GameObject CheatButton
    {
        get { return MonoSingleton<UIMainController>.Instance.GetWindow<UIStartScreenWindow>("StartScreen").CheatButton; }
    }

    public GameObject StartButton
    {
        get { return MonoSingleton<UIMainController>.Instance.GetWindow<UIStartScreenWindow>("StartScreen").StartButton; }
    }

    public GameObject FacebookButton
    {
        get { return MonoSingleton<UIMainController>.Instance.GetWindow<UIStartScreenWindow>("StartScreen").FacebookButton; }
    }

    public GameObject GameName
    {
        get { return MonoSingleton<UIMainController>.Instance.GetWindow<UIStartScreenWindow>("StartScreen").GameName; }
    }

    public GameObject Loading
    {
        get { return MonoSingleton<UIMainController>.Instance.GetWindow<UIStartScreenWindow>("StartScreen").Loading; }
    }

    private void FbAlreadyLoginCallBack(bool success)
    {
        if (success)
        {
            HideFacebookButton();
        }
    }

    /// <summary>
    /// Follows Unity's activeSceneChanged order, where arg0 is the previous active scene and scene
    /// is the new one. Leaving GameStart unloads it, and activating Match3Scene closes the loading
    /// screen.
    /// </summary>
    private void SceneManagerOnActiveSceneChanged(Scene arg0, Scene scene)
    {
        WebGLUtils.AppFocus();

        if ("GameStart".Equals(arg0.name))
        {
            SceneManager.UnloadSceneAsync("GameStart");
        }

        if ("Match3Scene".Equals(scene.name))
        {
            MonoSingleton<UIMainController>.Instance.GetWindow("SceneLoadingScreen").CloseWindow();
        }
    }

    /// <summary>
    /// Entering Match3 from ZooScene gives Last=ZooScene and Current=Match3Scene, with the loading
    /// view and logo on. Leaving Match3 for ZooScene gives Last=Match3Scene, sets WaitForReapply,
    /// keeps the loading view on, and turns the logo off.
    /// </summary>
    private void Load(string name, LoadSceneMode mode = LoadSceneMode.Single)
    {
        if (_loadingQueue == true)
        {
            return;
        }

        _asyncProgress = 0f;
        _loadingQueue = true;

        // The names change before the load actually runs, so LoadSceneAsync and every callback
        // already see the target scene.
        LastSceneName = CurrentSceneName;
        CurrentSceneName = name;

        if (LastSceneName == "Match3Scene")
        {
            MonoSingleton<StorageController>.Instance.WaitForReapply = true;
        }

        // Without a UI controller or loading screen, the scene loads synchronously and the queue
        // flag is cleared at once.
        if (MonoSingleton<UIMainController>.HasInstance && SceneLoadingScreen != null)
        {
            if (CurrentSceneName == "Match3Scene" || LastSceneName == "Match3Scene")
            {
                SceneLoadingScreen.SwitchLoadingView(true);
            }
            else if (!SceneLoadingScreen.progressBar.gameObject.activeInHierarchy && LastSceneName == "Match3Scene")
            {
                SceneLoadingScreen.SwitchLoadingView(false);
            }
            if (CurrentSceneName == "Match3Scene")
            {
                SceneLoadingScreen.SwitchLogo(true);
            }
            else
            {
                SceneLoadingScreen.SwitchLogo(false);
            }
            SceneLoadingScreen.OpenWindow();

            // The load is deferred while the window is not completely open.
            StartCoroutine(LoadAfterAnimation(name, () => !SceneLoadingScreen.IsWindowCompletelyOpen(), mode));
        }
        else
        {
            _loadingQueue = false;
            SceneManager.LoadScene(name, mode);
        }
    }

    /// <summary>
    /// Match3Scene is loaded additively, so leaving it only unloads it and never loads the
    /// requested scene. In every other case the scene loads with activation held back until
    /// progress reaches 0.9.
    /// </summary>
    private IEnumerator LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single,
        Func<bool> waitWhile = null)
    {
        if (waitWhile != null)
        {
            yield return new WaitWhile(waitWhile);
        }

        if (LastSceneName == "Match3Scene")
        {
            OnSceneStartChanged.SafeCall(LastSceneName, CurrentSceneName);
            yield return SceneManager.UnloadSceneAsync("Match3Scene");
            OnSceneChanged.SafeCall(LastSceneName, CurrentSceneName);
            OnMatch3Changed.SafeCall();

            _asyncProgress = 1f;
            OnMatch3Changed -= ShowHudAfterMatch3;

            yield break;
        }

        _asyncProgress = 0f;

        var _async = SceneManager.LoadSceneAsync(name, mode);
        _async.allowSceneActivation = false;

        OnSceneStartChanged.SafeCall(LastSceneName, CurrentSceneName);

        // Unity keeps progress at 0.9 while allowSceneActivation is false. The bar mirrors the raw
        // value meanwhile, so 0.45 shows as 0.45.
        while (!Mathf.Approximately(_async.progress, 0.9f))
        {
            _asyncProgress = _async.progress;
            yield return null;
        }

        // The bar jumps to full before activation finishes, because the remaining work reports no
        // separate progress.
        _asyncProgress = 1f;
        _async.allowSceneActivation = true;

        while (!_async.isDone)
        {
            yield return null;
        }

        CurrentSceneName = name;
        OnSceneChanged.SafeCall(LastSceneName, CurrentSceneName);
    }

    public void UpdateBundles()
    {
        _initialBundlesLoader.UpdateBundles(OnUpdateBundlesStartLoadCallback, OnUpdateBundlesLoadCallback);
    }

    /// <summary>
    /// The bundle update starts before Load, so LoadSceneAsync can wait on IsBundlesLoading once
    /// the start callback has set the flag.
    /// </summary>
    public void LoadGarden()
    {
        UpdateBundles();
        Load("ZooScene", LoadSceneMode.Single);
    }

    /// <summary>
    /// Calling Load("Match3Scene") while it is already current would make LastSceneName
    /// Match3Scene, and LoadSceneAsync would then only unload it. The reload path avoids that.
    /// </summary>
    public void LoadMatch3()
    {
        if (ResourceManager.GetGameSettings().UseNextButtonInMatch3 && CurrentSceneName == "Match3Scene")
        {
            ReloadMatch3Scene();
        }
        else
        {
            Load("Match3Scene", LoadSceneMode.Additive);
        }
    }

    public void ReloadMatch3Scene()
    {
        StartCoroutine(ReloadMatch3SceneRoutine());
    }

    /// <summary>
    /// Opens the loading screen and waits for it to be fully open. It then unloads Match3Scene,
    /// loads it again additively, and closes the screen.
    /// </summary>
    private IEnumerator ReloadMatch3SceneRoutine()
    {
        var sceneLoadingScreen = MonoSingleton<UIMainController>.Instance.GetWindow("SceneLoadingScreen");
        sceneLoadingScreen.OpenWindow();

        _asyncProgress = 0f;

        while (!sceneLoadingScreen.IsWindowCompletelyOpen())
        {
            yield return null;
        }

        yield return SceneManager.UnloadSceneAsync("Match3Scene");
        yield return StartCoroutine(LoadSceneAsync("Match3Scene", LoadSceneMode.Additive));

        sceneLoadingScreen.CloseWindow();
    }

    private void ShowHudAfterMatch3()
    {
        var mainWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        if (mainWindow != null)
        {
            mainWindow.ShowHUD();
        }
    }

    /// <summary>
    /// With lives left, it saves, fades, and loads Match3. Otherwise it opens the more-lives popup,
    /// and only when the GameUI window exists does it retry on Accepted or show the HUD again on
    /// any other result.
    /// </summary>
    public void TryStartMatch3(bool fromMatch3 = false)
    {
        if (OnMatch3Changed == null)
        {
            OnMatch3Changed += ShowHudAfterMatch3;
        }

        if (MonoSingleton<GameController>.Instance.GetLivesAmount() > 0)
        {
            MonoSingleton<StorageController>.Instance.SaveAll(fromMatch3);

            if (FadeManager.Instance != null)
            {
                FadeManager.Instance.Fade(true, 0.6f);
            }

            LoadMatch3();
        }
        else
        {
            var more_lives_popup = MonoSingleton<GameController>.Instance.GetMoreLivesPopup();
            more_lives_popup.OpenPopup(delegate(PopupCallbackParameters result)
            {
                if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
                {
                    if (result.CallbackType == PopupCallbackType.Accepted)
                    {
                        TryStartMatch3();
                        return;
                    }
                    var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
                    if (window != null)
                    {
                        window.ShowHUD();
                    }
                }
            }, false);
        }
    }

    /// <summary>
    /// Removing before adding keeps exactly one subscription, even if StartFacebook is called
    /// repeatedly.
    /// </summary>
    public void StartFacebook()
    {
        FacebookActions.OnFbLogin -= FbLoginCallBack;
        FacebookActions.OnFbLogin += FbLoginCallBack;
        FacebookActions.LoginToFbWithInternetChecking(FacebookActions.FbLoginRewardedType.None);
    }

    public void FbLoginCallBack(bool succes)
    {
        if (succes)
        {
            StartGame(true);
        }
    }

    public void StartGame()
    {
        StartGame(false);
    }

    /// <summary>
    /// When Facebook login is required and failed, nothing happens. needToCloseWindow is true when
    /// no data.json exists in persistentDataPath.
    /// </summary>
    private void StartGame(bool fbLoginRequired)
    {
        if (fbLoginRequired && !FacebookActions.IsFacebookLoggedIn())
        {
            Debug.Log("Problem with FB Login");
            return;
        }
        if (PrivacyPolicyUtils.HasPrivacyPolicyKey && PrivacyPolicyUtils.IsPrivacyPolicyShown)
        {
            Login();
        }
        else
        {
            bool needToCloseWindow = !System.IO.File.Exists(Application.persistentDataPath + "/data.json");
            PrivacyPolicyUtils.TryShowPrivacyPolicy(Login, needToCloseWindow);
        }
    }

    /// <summary>
    /// _waitServer marks the race between the server reply and ForceLogin. StopWatchLogin, passed
    /// as TryLogin's second callback, clears it so that a later ForceLogin does nothing.
    /// </summary>
    private void Login()
    {
        _waitServer = true;
        InvokeHelper.Invoke(ForceLogin, 5f);

        GameServer.Instance.TryLogin(OnLogin, StopWatchLogin);
    }

    public void OnLogin()
    {
        // After ForceLogin has entered the game, a late server reply is ignored.
        if (_forceLogin) return;

        Debug.Log("OnLogin");

        _waitServer = false;

        // Detaching these handlers stops later Facebook logins from hiding the button or
        // restarting the game.
        FacebookActions.OnFbLogin -= FbAlreadyLoginCallBack;
        FacebookActions.OnFbLogin -= FbLoginCallBack;

        if (FacebookActions.IsFacebookLoggedIn())
        {
            FacebookActions.FacebookGetFriendsList();
        }

        Assets.Scripts.Server.Server.Instance.EnterGame();
    }

    private bool _waitServer = false;
    private bool _forceLogin = false;

    /// <summary>
    /// Acts only if OnLogin or StopWatchLogin has not yet cleared _waitServer. It then sets
    /// _forceLogin, so OnLogin returns early afterwards.
    /// </summary>
    public void ForceLogin()
    {
        if (!_waitServer) return;

        Debug.Log("OnForceLogin");

        _waitServer = false;

        _forceLogin = true;

        FacebookActions.OnFbLogin -= FbAlreadyLoginCallBack;
        FacebookActions.OnFbLogin -= FbLoginCallBack;

        if (FacebookActions.IsFacebookLoggedIn())
        {
            FacebookActions.FacebookGetFriendsList();
        }

        Assets.Scripts.Server.Server.Instance.ForceEnterGame();
    }

    protected void StopWatchLogin()
    {
        _waitServer = false;
    }

    public void LoadInitialBundles()
    {
        _initialBundlesLoader.LoadInitialBundles(OnInitialAssetsStartLoadCallback, OnInitialAssetsLoadCallback);
    }

    public float GetBundlesLoadingProgressValue()
    {
        return _initialBundlesLoader.GetProgressValue();
    }

    public int GetBundlesTotalSize()
    {
        return _initialBundlesLoader.GetBundlesTotalSize();
    }

    /// <summary>
    /// Clamps the value to the range 0 to 1 for the progress bar.
    /// </summary>
    public static float GetSceneLoadingProgressValue()
    {
        return Mathf.Clamp01(_asyncProgress);
    }

    public void ContinueStartGame()
    {
        Load("ZooScene", LoadSceneMode.Single);
    }

    private void OnInitialAssetsStartLoadCallback()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen").ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Resources);
    }

    /// <summary>
    /// Both start callbacks switch the screen to Resources mode. Only the update path raises
    /// _isBundlesLoading.
    /// </summary>
    private void OnUpdateBundlesStartLoadCallback()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen").ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Resources);
        _isBundlesLoading = true;
    }

    /// <summary>
    /// On failure the screen stays in Resources mode, but the flag is still cleared so that a
    /// waiting scene load can proceed.
    /// </summary>
    private void OnUpdateBundlesLoadCallback(bool result)
    {
        if (result)
        {
            MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen").ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Default);
        }
        _isBundlesLoading = false;
    }

    /// <summary>
    /// On success, a first-time save while offline is wiped and the login retried, with
    /// LoadInitialBundles as the login callback. Otherwise the game continues to ZooScene. On
    /// failure nothing happens.
    /// </summary>
    private void OnInitialAssetsLoadCallback(bool result)
    {
        if (result)
        {
            MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen").ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Default);
            if (GlobalStorageController.Instance.LocalStorage.isInitialSave && !GameServer.Instance.IsOnline())
            {
                GlobalStorageController.Instance.LocalStorage.ClearSave();
                GameServer.Instance.TryLogin(LoadInitialBundles, null);
            }
            else
            {
                ContinueStartGame();
            }
        }
    }

    private const float START_BUTTON_OFFSET = 100f;

    /// <summary>
    /// Hides the start-screen controls by fetching each one through the StartScreen window
    /// properties.
    /// </summary>
    private void HideButtons()
    {
        ResetButton.SetActive(false);
        CheatButton.SetActive(false);
        StartButton.SetActive(false);
        HideFacebookButton(); GameName.SetActive(false);

    }

    public void HideFacebookButton()
    {
    }

    public void ShowFacebookButton()
    {
    }

    /// <summary>
    /// Clears _loadingQueue once the screen is fully open, so new Load calls are accepted from then
    /// on. It passes IsBundlesLoading as LoadSceneAsync's wait condition.
    /// </summary>
    private IEnumerator LoadAfterAnimation(string name, Func<bool> isAnimationPlaying, LoadSceneMode mode = LoadSceneMode.Single)
    {
        while (isAnimationPlaying.Invoke())
        {
            yield return null;
        }

        _loadingQueue = false;

        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log(_loadingQueue);
        }

        InvokeHelper.Invoke(AfterLoadScene, this.LoadSceneAsync(name, mode, IsBundlesLoading));
    }

    /// <summary>
    /// For Match3Scene it closes the loading screen directly. For ZooScene the main-scene event
    /// fires from the wait coroutine.
    /// </summary>
    private void AfterLoadScene()
    {
        var sceneLoadingScreen = MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen");

        if (SceneLoadingScreen != null)
        {
            StartCoroutine(OnLoadingScreenCompletlyClosed(() =>
                {
                    if (CurrentSceneName == "ZooScene")
                    {
                        if (OnLoadingScreenCompleteOnMainScene != null)
                        {
                            OnLoadingScreenCompleteOnMainScene();
                        }
                    }
                }));

            if (CurrentSceneName == "Match3Scene")
            {
                SceneLoadingScreen.CloseWindow();
            }
        }
    }

    /// <summary>
    /// Waits until SceneLoadingScreenOpened is true, meaning the window is not completely closed,
    /// then runs the action if one was given.
    /// </summary>
    private IEnumerator OnLoadingScreenCompletlyClosed(Action action)
    {
        yield return new WaitUntil(SceneLoadingScreenOpened);
        if (action != null)
        {
            action();
        }
    }


    /// <summary>
    /// Opens the loading window, skips its animation, and shows a random hint. It does nothing if
    /// the window lookup returns null.
    /// </summary>
    public void ShowLoadingScreen()
    {
        UISceneLoadingScreen sceneLoadingScreenWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen");
        if (sceneLoadingScreenWindow != null)
        {
            sceneLoadingScreenWindow.OpenWindow();
            sceneLoadingScreenWindow.ShowWindowImmediately();
            sceneLoadingScreenWindow.ShowRandomHintText();
        }
    }
}
