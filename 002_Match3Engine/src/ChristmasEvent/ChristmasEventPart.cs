/*
 * Christmas event part grouped under ChristmasEvent; it binds its item before base initialization,
 * and its start does nothing.
 */
using Assets.Scripts.Cutscene;

namespace ChristmasEvent
{
    [NodeGroup("ChristmasEvent")]
    public class ChristmasEventPart : HolidayEventPart
    {
        public override void OnInit()
        {
            this.m_holidayItem = this.EventItem as ChristmasEventItem;
            base.OnInit();
        }

        public override void StartEvent()
        {
        }
    }
}
