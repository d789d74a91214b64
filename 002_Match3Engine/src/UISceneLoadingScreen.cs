/*
 * Loading screen whose progress bar and text come from a swappable loading mode, one per
 * LoadingMode value. Opening starts an updater that polls the current mode, and ChangeLoadingMode
 * swaps the mode and restarts the updater if the window is visible. Closing stops the updater,
 * animates the bar to full and tells GameController that loading is complete. Once the window
 * state reports it fully closed, GameController also gets FullCompleteLoading. Escape can't close
 * it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UISceneLoadingScreen : UIBaseWindow, ILocalize, IUIDisableAutoClose
{
    public enum LoadingMode
    {
        Default,
        Resources,
        Locations,
    }
    
    [SerializeField]
    private Animator screenAnimator;

    [SerializeField]
    private string immediateCloseTrigger = "closed";    
    
    public float startDelay = 0;

    public TMPro.TMP_Text firstTextElement;
    public TMPro.TMP_Text firstTextAlternative;
    public TMPro.TMP_Text lastTextElement;
    public Slider progressBar;
    public UIUpdater progressBarUpdater;

    public TMPro.TMP_Text hintTextElement;
    public string[] hintTextKeys;

    public Image logo;
    public Sprite defaultLogo;

    [SerializeField] private Match3LoadingAdvice match3LoadAdvice;

    private bool hint;

    private Tween _loadingTextTween;
    private BaseLoadingMode _currentLoadingMode;

    /// <summary>
    /// Holds an instance for every LoadingMode value, so ChangeLoadingMode's lookup always finds
    /// one.
    /// </summary>
    private Dictionary<LoadingMode, BaseLoadingMode> _loadingModes = new Dictionary<LoadingMode, BaseLoadingMode>()
    {
        { LoadingMode.Default, new DefaultLoadingMode() },
        { LoadingMode.Resources, new ResourcesLoadingMode() },
        { LoadingMode.Locations, new LocationsLoadingMode() }
    };

    private static float doValueDuration = 0.5f;

    protected override void CreateWindow()
    {
        base.CreateWindow();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        progressBarUpdater.StartUpdater(UpdateProgressBar, 0f);
    }

    public void SwitchLoadingView(bool isMatch3 = true)
    {
        // The last text is hidden in both views; the match-3 view also hides the first text and
        // the bar.
        lastTextElement.gameObject.SetActive(false);

        if (isMatch3)
        {
            firstTextElement.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);
        }
        else
        {
            firstTextElement.gameObject.SetActive(true);
            progressBar.gameObject.SetActive(true);
        }
    }
    
    public override void ShowWindowImmediately()
    {
        base.ShowWindowImmediately();
        
        // Fires the animator trigger named by immediateCloseTrigger, which is "closed" unless set
        // in the inspector.
        screenAnimator.SetTrigger(immediateCloseTrigger);
    }

    public override void SwitchState(WindowState state)
    {
        base.SwitchState(state);

        // Checked after every state change, so FullCompleteLoading is called on each switch that
        // leaves the window completely closed.
        bool isLoadingComplete = IsWindowCompletelyClosed();
        bool hasGameControllerInstance = MonoSingleton<GameController>.HasInstance;

        if (isLoadingComplete)
        {
            if (hasGameControllerInstance)
            {
                MonoSingleton<GameController>.Instance.FullCompleteLoading();
            }
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        HideRandomHintText();

        progressBarUpdater.StopUpdater();
        // Tweens the bar to 1 over doValueDuration, which is 0.5 seconds.
        progressBar.DOValue(1, doValueDuration);
        
        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.CompleteLoading();
        }
    }
    
    public void ChangeLoadingMode(LoadingMode loadingMode)
    {
        BaseLoadingMode lm = _loadingModes[loadingMode];

        _currentLoadingMode = lm;

        // When the window is hidden, only the mode is stored; the updater started in OpenWindow
        // reads it later.
        if (IsWindowVisible())
        {
            firstTextElement.text = _currentLoadingMode.GetLoadingEndAnimationText();
            progressBarUpdater.StartUpdater(UpdateProgressBar, 0f);
        }
    }

    public void ShowRandomHintText()
    {
        hint = true;

        hintTextElement.gameObject.SetActive(true);

        // Random.Range with int bounds excludes the upper one, so any key can be chosen; the array
        // must not be empty.
        string keyValue = hintTextKeys[Random.Range(0, hintTextKeys.Length)];
        string localizedTextValue = Language.Get(keyValue, "Common");

        hintTextElement.text = localizedTextValue;
    }

    public void SwitchLogo(bool isMatch3Scene = false)
    {
        if (isMatch3Scene)
        {
            logo.enabled = false;
            match3LoadAdvice.ShowMatch3Hint(isMatch3Scene);
        }
        else
        {
            match3LoadAdvice.ShowMatch3Hint(isMatch3Scene);
            logo.enabled = true;
            logo.sprite = defaultLogo;
        }
    }

    public void HideRandomHintText()
    {
        hint = false;

        hintTextElement.gameObject.SetActive(false);
    }

    private void UpdateProgressBar()
    {
        if (_currentLoadingMode != null)
        {
            float value = _currentLoadingMode.GetProgressValue();
            
            // Forward moves ease toward the target by a deltaTime fraction per update: at 0.2
            // aiming for 0.6 with deltaTime 0.02, the bar moves to 0.208. A lower target snaps
            // immediately.
            if (progressBar.value < value)
            {
                progressBar.value = Mathf.Lerp(progressBar.value, value, Time.deltaTime);
            }
            else
            {
                progressBar.value = value;
            }

            lastTextElement.text = _currentLoadingMode.GetProgressText();
        }
    }
    
    public void OnLanguageSwitch()
    {
        // Picks a new random hint in the new language, so the text may change to a different hint.
        if (hint)
        {
            ShowRandomHintText();
        }
    }
    
    public override void TryCloseWindowByEscapeButton()
    {
        // нейтрализуем закрытие по эскейпу.
    }
}
