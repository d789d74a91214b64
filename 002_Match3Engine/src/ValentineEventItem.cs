/*
 * Holiday event item subtype with no added members, creatable as an asset from the SpecialEvent
 * menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/ValentineEventItem")]
public class ValentineEventItem : HolidayEventItem
{

}
