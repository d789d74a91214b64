/*
 * Christmas event reward logic; with an item that is not a ChristmasEventItem, holidayEventItem
 * stays null.
 */
using Assets.Scripts.Cutscene;
using Match3Engine;
using Products;

namespace ChristmasEvent
{
    [NodeGroup("ChristmasEvent")]
    public class ChristmasMatch3TaskLogic : HolidayEventMatch3TaskLogic
    {
        public override void OnInit()
        {
            this.holidayEventItem = this.EventItem as ChristmasEventItem;
        }

    }

}
