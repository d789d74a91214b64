/*
 * Tutorial step that leads the player from the start-match-3 button to starting the level. OnOpen
 * blocks escape-closing on both the game and task windows. The start button moves to stage 1,
 * passes the click to the game window, and schedules stage 2 after tasksShowTime seconds unless a
 * tasks click arrives first.
 */
using UnityEngine;

public class UIFUEObjectStartMatch3 : UIFUEObject
{
    public float tasksShowTime = 5f;
    private UIGameWindow uiGameWindow;
    private UIMatch3TaskWindow uiMatch3TaskWindow;
    private bool tasksClickTrigger = false;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);
        uiGameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        uiMatch3TaskWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
        uiGameWindow.PreventWindowEscape(true);
        uiMatch3TaskWindow.PreventWindowEscape(true);
    }

    public void OnStartMatch3ButtonClick()
    {
        SwitchStage(1);
        uiGameWindow.OnStartMatch3ButtonClick();
        InvokeHelper.Invoke(OnTasksClick, tasksShowTime);
    }

    public void OnTasksClick()
    {
        // The flag makes stage 2 happen once, whether a click or the delayed invoke gets here
        // first.
        if (!tasksClickTrigger)
        {
            SwitchStage(2);
            tasksClickTrigger = true;
        }
    }

    public void OnStartLevelButtonClick()
    {
        // Only a click while the tutorial is shown starts the level and lifts the escape blocks.
        if (!_fueWindow.IsWindowVisible())
        {
            return;
        }

        _fueWindow.CloseWindow();
        uiGameWindow.PreventWindowEscape(false);
        uiMatch3TaskWindow.PreventWindowEscape(false);
        uiMatch3TaskWindow.StartLevel();
    }
}
