/*
 * Event notification that stores the item from Init as a triple-hamster item and, on select, opens
 * that item's popup.
 */
using PiggyBank;

public class UITripleHamsterEventButton : UIEventNotification
{
    private TripleHamsterEventItem Item;

    public override void Init(SpecialEventItem item)
    {
        base.Init(item);
        Item = item as TripleHamsterEventItem;
    }

    public override void OnSelect()
    {
        UIPopupWindow window = Item.GetSpecialEventPopup();
        window.OpenPopup();
    }
}
