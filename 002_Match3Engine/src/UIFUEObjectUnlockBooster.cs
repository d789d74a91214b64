/*
 * Tutorial step that highlights one booster in the level task window. It blocks escape-closing of
 * that window and can move its anchor onto the matching booster element. On click it closes
 * itself, lifts the block and passes the booster type to the task window's booster handler.
 */
using UnityEngine;

public class UIFUEObjectUnlockBooster : UIFUEObject
{
    public BoosterType boosterType;
    public Transform anchor;
    private UIMatch3TaskWindow _match3TaskWindow;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        _match3TaskWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
        _match3TaskWindow.PreventWindowEscape(true);
        base.OnOpen(fueWindow);
    }

    public void OnBoosterButtonClick()
    {
        _fueWindow.CloseWindow();
        _match3TaskWindow.PreventWindowEscape(false);
        _match3TaskWindow.OnBoosterButtonClick(boosterType);
    }

    public void SetAnchorPosition()
    {
        anchor.position = _match3TaskWindow.boosterElements[GetBoosterId((boosterType))].transform.position;
    }

    /// <summary>
    /// Maps a booster type to its index in boosterElements; any type not listed falls back to index
    /// 0.
    /// </summary>
    int GetBoosterId(BoosterType type)
    {
        int id = 0;
        switch (type)
        {
            case BoosterType.TwoBombs:
                id = 0;
                break;

            case BoosterType.Lightning:
                id = 1;
                break;

            case BoosterType.DynamiteAndLightning:
                id = 2;
                break;

            default:
                id = 0;
                break;
        }
        return id;
    }

}
