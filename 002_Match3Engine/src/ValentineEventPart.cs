/*
 * Holiday event part whose init first sets the holiday item from its event item, cast to the
 * Valentine type, and then runs the base init.
 */
using UnityEngine;
using Assets.Scripts.Cutscene;

[NodeGroup("ValentineEvent")]
public class ValentineEventPart : HolidayEventPart
{
    public override void OnInit()
    {
        m_holidayItem = EventItem as ValentineEventItem;
        base.OnInit();
    }
}
