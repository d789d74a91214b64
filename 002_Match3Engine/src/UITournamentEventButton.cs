/*
 * Event notification that stores the item from Init as a tournament item and, on select, opens the
 * popup that item supplies.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UITournamentEventButton : UIEventNotification
{
    private TournamentEventItem tItem;

    public override void Init(SpecialEventItem item)
    {
        base.Init(item);

        tItem = item as TournamentEventItem;
    }

    public override void OnSelect()
    {
        UIPopupWindow window = tItem.GetSpecialEventPopup();
        window.OpenPopup();
    }

}
