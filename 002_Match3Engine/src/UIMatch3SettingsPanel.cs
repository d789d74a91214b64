/*
 * Match-3 settings panel. It syncs the sound and music toggles with the audio manager and forwards
 * mute changes to both audio systems. The close button starts a pause coroutine that locks input,
 * waits for the session's CanIFinish condition and hides the field, then either quits at once or
 * opens the quit window. The isPaused flag stops a second pause from starting while one is
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch3SettingsPanel : MonoBehaviour {
    
    public Toggle SettingsToogle;
    public Toggle MuteSoundButton;
    public Toggle MuteMusicButton;

    private bool isPaused = false;
    private UIQuitMatch3Window window;

	private void OnEnable ()
    {
        // Without an audio manager the toggles keep their current state, and the first-level check
        // below is skipped as well.
        if (!MonoSingleton<AudioManager>.HasInstance) return;

        MuteSoundButton.isOn = MonoSingleton<AudioManager>.Instance.IsSoundOn();
        MuteMusicButton.isOn = MonoSingleton<AudioManager>.Instance.IsMusicOn();

        // On the first level in default mode the whole panel is hidden.
        if (LevelLoadController.GetCurrentLevelNum() == 1 && LevelLoadController.Match3Type == Match3Type.Default) {
            gameObject.SetActive(false);
        }
    }
    

    public void OnButtonCloseMatch3Click()
    {
        if (!MonoSingleton<SessionAssistant>.Instance.showHint) return;

        if (window == null)
        {
            if (!isPaused)
            {
                isPaused = true;
                StartCoroutine(Pause());
            }
        }
        else if (!isPaused && !window.IsWindowCompletelyOpen())
        {
            isPaused = true;
            StartCoroutine(Pause());
        }
    }

    private IEnumerator Pause()
    {
        ControlAssistant.LockInput();
        yield return StartCoroutine(Utils.WaitFor(MonoSingleton<SessionAssistant>.Instance.CanIFinish, 0.5f));

        if (MonoSingleton<SessionAssistant>.Instance.logic.IsComplete)
            yield break;

        yield return StartCoroutine(MonoSingleton<FieldCamera>.Instance.HideFieldRoutine());

        MonoSingleton<SessionAssistant>.Instance.PauseSession();

        // If no move has been made yet, the level is quit directly instead of asking for
        // confirmation.
        if (!MonoSingleton<SessionAssistant>.Instance.logic.IsFirstMoveMaked)
        {
            MonoSingleton<GameController>.Instance.QuitMatch3Level();
            yield break;
        }

        window = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuitMatch3Window>("QuitMatch3PopUp");

        var collectionLogic = MonoSingleton<SessionAssistant>.Instance.logic as CollectLevelLogic;
        if (collectionLogic != null)
        {
            // Old task items are destroyed before SetData refills the container, so reopening the
            // window does not duplicate them.
            foreach (Transform item in window.TaskItemsContainer)
            {
                Destroy(item.gameObject);
            }

            window.SetData(collectionLogic.GetMainTaskList());
        }

        window.OpenWindow();

        isPaused = false;
    }

    public void OnButtonMuteEffectAudioClick(bool value)
    {
        MonoSingleton<AudioManager>.Instance.SwitchSound(value, true);
        AudioAssistant.SwitchSound(value);
    }

    public void OnButtonMuteMusicClick(bool value)
    {
        MonoSingleton<AudioManager>.Instance.SwitchMusic(value, true);
        AudioAssistant.SwitchMusic(value);
    }

    public void OnFinishMatch3Button()
    {
        StartCoroutine(MonoSingleton<SessionAssistant>.Instance.logic.ForceFinishLevel());
    }

    public void Show()
    {
        SettingsToogle.isOn = true;
    }

    public void Hide()
    {
        SettingsToogle.isOn = false;
    }
    
}
