/*
 * Holiday match-3 task logic whose init stores its event item cast to the Valentine type; it
 * replaces the base OnInit entirely.
 */
using Match3Engine;

[Assets.Scripts.Cutscene.NodeGroup("ValentineEvent")]
public class ValentineMatch3TaskLogic : HolidayEventMatch3TaskLogic
{
    public override void OnInit()
    {
        this.holidayEventItem = this.EventItem as ValentineEventItem;
    }
}
