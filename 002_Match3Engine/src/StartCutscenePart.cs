/*
 * Unless the event has ended, plays the start cutscene when the event starts and can queue the
 * special-event popup to open when the ActionManager's sequence finishes. Its viewed flag is saved
 * as viewedStartCutscene.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

public class StartCutscenePart : CutscenePart
{
    public bool showPopupAtFinish = true;
    public bool doNotWaitForFinishPopup = true;

    public override void StartEvent()
    {
        base.StartEvent();
        if (!EventItem.IsEventEnd())
        {
            PlayCutScene(cutScene);
            // The popup is queued, and analytics are sent, even when PlayCutScene returned early
            // because the cutscene was already viewed.
            if (showPopupAtFinish)
            {
                OpenPopupNode openPopupNode = ScriptableObject.CreateInstance<OpenPopupNode>();
                EventItem.InitSpecialEventPopup();
                openPopupNode.SetWindowId(EventItem.GetSpecialEventPopup().nameId);
                openPopupNode.DoNotWaitForFinish = doNotWaitForFinishPopup;
                MonoSingleton<ActionManager>.Instance.AddNodeAtFinish(openPopupNode);
                EventItem.SendAnalyticsOnOpenPopup();
            }
        }
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);

        Viewed = sEvent.viewedStartCutscene;
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);
        
        sEvent.viewedStartCutscene = Viewed;
    }
}
