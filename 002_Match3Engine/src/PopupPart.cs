/*
 * When the event starts and shopPopupAtStartGame is set, shows the event popup, but not while the
 * ActionManager is running an action sequence.
 */
using System;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;

[Serializable]
public class PopupPart : EventPart
{
    public bool shopPopupAtStartGame;
    public bool shopPopupAfterMatch3;

    public override void OnInit()
    {
        
    }

    public override void StartEvent()
    {
        base.StartEvent();
        if (MonoSingleton<ActionManager>.Instance.IsRunning == true)
            return;
        if (shopPopupAtStartGame)
        {
            EventItem.ShowPopup();
        }
    }
}
