/*
 * Event notification for the fairy-tale event. Once Init has given it the event item, selecting it
 * opens that item's main popup if one is returned.
 */
using UnityEngine;

public class UIFairyTaleMatch3Button : UIEventNotification
{
    private FairyTale.FairyTaleEventItem fairyTaleItem;

    public override void Init(SpecialEventItem item)
    {
        base.Init(item);
        fairyTaleItem = item as FairyTale.FairyTaleEventItem;
    }

    public override void OnSelect()
    {
        UIPopupWindow popup = fairyTaleItem.GetFairyTaleMainPopup();
        if(popup != null)
        {
            popup.OpenWindow();
        }
    }
}
