/*
 * Rewarded-ad button that shows itself only when an ad of its play type can be watched. On click
 * it checks the connection before asking the advertisement manager to show the ad. While the check
 * runs, a wait window is open, and the same result callback closes it. When the manager reports a
 * completed reward, the button refreshes and forwards the reward to the try-again task window or
 * to the more-lives popup, depending on playType.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdvertisementButton : MonoBehaviour
{
    public PlayType playType;

    [Header("Check connection params")]
    public float minWaitTime;
    public float maxWaitTime;
    public Button button;

    /// <summary>
    /// Set only by the placement overload of OnShowButtonClick and never cleared, so later
    /// parameterless clicks reuse the last placement.
    /// </summary>
    private string adPlacement;
    private InternetReachabilityCheck connectionChecker;

    void Awake()
    {
        // Built here because Awake runs before OnEnable, whose ActivateButton call already uses
        // the checker.
        connectionChecker = new InternetReachabilityCheck(minWaitTime, maxWaitTime);
    }

    private void OnCompleteVideo()
    {
        ActivateButton();
        if (playType == PlayType.OnTryAgainLevel)
        {
            UIMatch3TaskWindow uiMatch3TaskWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
            if (uiMatch3TaskWindow)
            {
                uiMatch3TaskWindow.ButtonAdvertisementAction();
            }
        }
        else if (playType == PlayType.OnGetMoreLives)
        {
            UIMoreLivesPopUp uiMoreLivesPopUp = MonoSingleton<GameController>.Instance.GetMoreLivesPopup<UIMoreLivesPopUp, StandardLives>();
            if (uiMoreLivesPopUp)
            {
                uiMoreLivesPopUp.ButtonAdvertisementAction();
            }
        }
    }

    public void ActivateButton()
    {
        bool activationResult = false;

        // The button needs four things at once: infinite lives off, the hearts limit not reached,
        // an ad of this play type ready, and a passing non-waited reachability check.
        activationResult = !MonoSingleton<GameController>.Instance.IsInfiniteLivesActive<StandardLives>()
            && !MonoSingleton<GameController>.Instance.IsHeartsLimitReached<StandardLives>()
            && MonoSingleton<AdvertisementManager>.Instance.IsReadyByType(playType)
            && connectionChecker.CheckReachability(false);

        // Retrying a level by ad also requires the current lives type to be StandardLives.
        if (playType == PlayType.OnTryAgainLevel)
        {
            activationResult = activationResult 
                && MonoSingleton<GameController>.Instance.GetCurrentLivesType() == typeof(StandardLives);
        }

        button.gameObject.SetActive(activationResult);
    }

    public void OnShowButtonClick()
    {
        CheckConnection();
    }

    public void OnShowButtonClick(string placement)
    {
        Debug.Log("placement = " + placement);
        this.adPlacement = placement;
        CheckConnection();
    }

    private void CheckConnection()
    {
        // Assigning with = drops any handlers left from an earlier click before this click's
        // handlers are attached.
        connectionChecker.resultCallback = OnButtonClickResult;

        // If a check starts, the wait window opens now and SwitchWaitLoadingWindow is appended so
        // that the same result toggles it closed. If no check starts, the lost-connection popup
        // shows at once.
        bool isStarted = connectionChecker.CheckReachability(true);
        if (isStarted)
        {
            SwitchWaitLoadingWindow(true);
            connectionChecker.resultCallback += SwitchWaitLoadingWindow;
        }
        else
        {
            ShowLostConnectionPopup();
        }
    }

    private void OnButtonClickResult(bool result)
    {
        if (result)
        {
            if (string.IsNullOrEmpty(adPlacement))
            {
                MonoSingleton<AdvertisementManager>.Instance.Show(playType);
            }
            else
            {
                MonoSingleton<AdvertisementManager>.Instance.Show(playType, adPlacement);
            }
        }
        else
        {
            ShowLostConnectionPopup();
        }
        // Clearing the callback ends this click's handler chain, so the next click starts empty.
        connectionChecker.resultCallback = null;
    }

    private void ShowLostConnectionPopup()
    {
        UILostConnectionPopup popup = MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection");
        popup.OpenPopupWaitForIAPInitialized(delegate { });
    }

    /// <summary>
    /// Toggles rather than sets: it opens the window when it is fully closed and closes it
    /// otherwise, so the open in CheckConnection and the result callback pair up.
    /// </summary>
    private void SwitchWaitLoadingWindow(bool callbackArg)
    {
        UIBaseWindow waitWindow = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackgroundWindow");
        if (waitWindow.IsWindowCompletelyClosed())
        {
            waitWindow.OpenWindow();
        }
        else
        {
            waitWindow.CloseWindow();
        }
    }

    void OnEnable()
    {
        ActivateButton();
        MonoSingleton<AdvertisementManager>.Instance.OnRewardComplete += OnCompleteVideo;
    }

    void OnDisable()
    {
        // Guarded so that disabling does nothing when no advertisement manager instance exists.
        if (MonoSingleton<AdvertisementManager>.HasInstance)
        {
            MonoSingleton<AdvertisementManager>.Instance.OnRewardComplete -= OnCompleteVideo;
        }
    }
}
