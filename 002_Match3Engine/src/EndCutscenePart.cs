/*
 * Plays the finish cutscene when the event ends, and can prepare the special-event popup first.
 * Its viewed flag is saved as viewedFinishCutscene.
 */
using UnityEngine;

public class EndCutscenePart : CutscenePart
{
    public bool withSpecialEventPopup;

    public override void EndEvent()
    {
        if (withSpecialEventPopup)
            EventItem.InitSpecialEventPopup();
        
        base.EndEvent();
        
        
        PlayCutScene(cutScene);
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);
        sEvent.viewedFinishCutscene = Viewed;
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        Viewed = sEvent.viewedFinishCutscene;
    }
}
