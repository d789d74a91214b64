/*
 * Shows the lives popup with the game HUD hidden while it is open. On open it shows the current
 * infinite-lives state and subscribes to changes of it; on close it unsubscribes. While infinite
 * lives are active, a one-second updater rewrites the countdown text; otherwise a fixed text is
 * shown.
 */
using System;
using TMPro;
using UnityEngine;

public class UILivesPopup : UIPopupWindow
{
    private const string LIVES_FULL = "Hearts.TextFull";

    private const string LIVES_INFINITY = "Hearts.TextInfinity";

    public TMP_Text mainText;

    public GameObject infinityIcon;

    public UIUpdater timerUpdater;

    public override void OpenWindow()
    {
        base.OpenWindow();
        // HasWindow is checked before GetWindow, so the popup also opens where no game UI window
        // is registered.
        if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
        {
            UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (window != null)
            {
                window.HideHUD();
            }
        }
        OnInfinityLivesChanged(MonoSingleton<GameController>.Instance.IsInfiniteLivesActive<StandardLives>());
        MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange += OnInfinityLivesChanged;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
        {
            UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (window != null)
            {
                window.ShowHUD();
            }
        }
        MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange -= OnInfinityLivesChanged;
    }

    public virtual void SendLives()
    {
        CloseWindow();
        FacebookActions.TryOpenSendLives();
    }

    public virtual void AskForLives()
    {
        CloseWindow();
        FacebookActions.TryOpenAskLives();
    }

    public void OnInfinityLivesChanged(bool isInfinityLives)
    {
        if (isInfinityLives)
        {
            // Stops any running updater first, so a repeated change event does not start a second
            // one beside the first.
            timerUpdater.StopUpdater();
            mainText.text = string.Format(Language.Get("Hearts.TextInfinity", "Facebook"), GetInfinityLivesTimeLeftString());
            timerUpdater.StartUpdater(delegate
            {
                mainText.text = string.Format(Language.Get("Hearts.TextInfinity", "Facebook"), GetInfinityLivesTimeLeftString());
            }, 1f);
        }
        else
        {
            timerUpdater.StopUpdater();
            mainText.text = Language.Get("Hearts.TextFull", "Facebook");
        }
        infinityIcon.SetActive(isInfinityLives);
    }

    private string GetInfinityLivesTimeLeftString()
    {
        return GetTimeFormat(MonoSingleton<GameController>.Instance.GetInfinityLivesTimeLeft<StandardLives>());
    }

    /// <summary>
    /// Leaves out the hours when they are zero: 125 seconds gives "02:05" and 3725 gives
    /// "01:02:05". TimeSpan.Hours wraps at 24, so whole days are not shown.
    /// </summary>
    private string GetTimeFormat(int seconds)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
        if (timeSpan.Hours == 0)
        {
            return $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
        }
        return $"{timeSpan.Hours:00}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
    }
}
