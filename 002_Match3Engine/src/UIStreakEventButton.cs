/// <summary>
/// Event notification that on select shows the streak item's condition popup. Init must run first
/// to store the cast item.
/// </summary>
public class UIStreakEventButton : UIEventNotification
{
    private Streak.StreakEventItem streakEventItem;

    public override void Init(SpecialEventItem item)
    {
        base.Init(item);
        streakEventItem = item as Streak.StreakEventItem;
    }

    public override void OnSelect()
    {
        streakEventItem.ShowConditionPopup();
    }
}
