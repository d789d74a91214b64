/*
 * In-game match3 window. It shows the changeset number and handles the escape/back press. The
 * press is ignored while showHint is false or a FUE is playing. Otherwise, in a running unfinished
 * session, it either pauses and opens the quit popup or, before any move, quits straight away.
 */
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch3Window : UISimpleWindow
{
    public TMP_Text ChangesetNumberText;

    /// <summary>
    /// True only when the level logic is not finished, the session is playing, and this is not
    /// level 1 of the Default type. For example, level 1 of any other type still passes.
    /// </summary>
    private bool CanProcessButton
    {
        get
        {
            return !SessionAssistant.Instance.logic.IsFinished
                   && SessionAssistant.Instance.IsPlaying && 
                   !(LevelLoadController.GetCurrentLevelNum() == 1 && LevelLoadController.Match3Type == Match3Type.Default);
        }
    }

    /// <summary>
    /// Requires that a first move was made and that MovesCount is at least 1. With MovesCount of 1,
    /// animate must also be 0. For example, 1 move with animate 3 gives false, and 1 move with
    /// animate 0 gives true.
    /// </summary>
    private bool CanOpenQuitWindow
    {
        get
        {
            return SessionAssistant.Instance.logic.IsFirstMoveMaked
                   && !(SessionAssistant.Instance.logic.MovesCount < 2 && SessionAssistant.Instance.animate > 0)
                   && !(SessionAssistant.Instance.logic.MovesCount < 1);
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        
        ChangesetNumberText.text = $"CHANGESET {ResourceManager.GetGeneralSettings().plasticChangesetVersion}";
    }


    public override void TryCloseWindowByEscapeButton()
    {
        if (!SessionAssistant.Instance.showHint)
            return;
        if (FUEController.IsFUEPlaying)
            return;

        if (CanProcessButton)
        {
            if (CanOpenQuitWindow)
            {
                UIQuitMatch3Window uiQuitMatch3Window = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuitMatch3Window>("QuitMatch3PopUp");
                // Opens only when the popup exists and is fully closed, so repeated presses while
                // it animates or is open do nothing.
                if (uiQuitMatch3Window != null && uiQuitMatch3Window.CurrentState == WindowState.Closed)
                {
                    SessionAssistant.Instance.PauseSession();
                    // Only collect-type logic supplies a task list. Other logic opens the popup
                    // without refreshing tasks.
                    CollectLevelLogic levelLogic = SessionAssistant.Instance.logic as CollectLevelLogic;
                    if (levelLogic != null)
                    {
                        // Old task items are destroyed before SetData so entries from an earlier
                        // open do not pile up.
                        foreach (Transform child in uiQuitMatch3Window.TaskItemsContainer)
                        {
                            Destroy(child.gameObject);
                        }
                        uiQuitMatch3Window.SetData(levelLogic.GetMainTaskList());
                    }
                
                    uiQuitMatch3Window.OpenWindow();
                }
            }
            else if (!SessionAssistant.Instance.logic.IsFirstMoveMaked)
            {
                var sceneLoadingScreen = MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen");
                if (sceneLoadingScreen)
                {
                    // Hidden at once if it is visible or mid-close, so the loading screen is not
                    // left over when the level quits.
                    if (sceneLoadingScreen.IsWindowVisible() || sceneLoadingScreen.CurrentWindowState == WindowState.CloseAnimation)
                        sceneLoadingScreen.HideWindowImmediately();
                }

                MonoSingleton<GameController>.Instance.QuitMatch3Level();
            }
        }
    }
}
