/*
 * Limits a match-3 task logic to a single level: OnInit copies the level data from the event's
 * LevelEventPart, and IsLogicAvailable and IsActive compare its type and key with
 * LevelLoadController's current values. On an exit attempt, a level whose key does not match
 * retries at once, while the checkpoint level shows a confirmation popup first.
 */
using System;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using Match3Level;
using UnityEngine;

[NodeGroup("CheckPoint")]
public class CheckPointMatch3Logic : Match3TaskLogicEventPart, ITryAgainHandler
{
    public const string POPUP_CHECKPOINT = "CheckPointPopup";

    [NonSerialized] protected AdditionalMatch3Data data;

    public override bool IsLogicAvailable()
    {
        return data.type == LevelLoadController.Match3Type && data.key == LevelLoadController.LevelKey;
    }

    public override void OnInit()
    {
        var part = EventItem.GetPart<LevelEventPart>();
        if (part == null)
        {
            Debug.LogError("Need LevelEventPart");
            return;
        }

        // OnInit must run before the other members, because every check below reads this data.
        data = part.match3Data;
    }

    public bool CanShow()
    {
        return true;
    }

    public void Exit(Action tryAgain, Action exit, UIBaseWindow parentWindow)
    {
        if (data.key != LevelLoadController.LevelKey)
        {
            tryAgain?.Invoke();
            return;
        }


        var checkPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(POPUP_CHECKPOINT);
        checkPopup.OpenPopup(x =>
        {
            // Only an accepted popup leaves the level; any other callback type calls neither exit
            // nor tryAgain, so the player stays in the level.
            if (x.CallbackType == PopupCallbackType.Accepted)
                exit?.Invoke();
        }, false);
    }

    public override bool IsActive()
    {
        return data.key == LevelLoadController.LevelKey;
    }
}
