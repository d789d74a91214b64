/*
 * Asset type for the Christmas event, adding nothing to HolidayEventItem.
 */
using Products;
using UnityEngine;

namespace ChristmasEvent
{
    [CreateAssetMenu(menuName = "SpecialEvent/ChristmasEventItem")]
    public class ChristmasEventItem : HolidayEventItem
    {
    }
}
