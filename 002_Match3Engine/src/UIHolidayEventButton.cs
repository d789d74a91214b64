/// <summary>
/// Event notification that, when selected, starts an event match-3 through the GameUI window using
/// the inspector-set type (default Additional) and key. Init also keeps the item cast to
/// HolidayEventItem, which is null for any other item type.
/// </summary>
public class UIHolidayEventButton : UIEventNotification
{
    public string key;
    public Match3Engine.Match3Type type = Match3Engine.Match3Type.Additional;
    
    private HolidayEventItem streakEventItem;

    public override void Init(SpecialEventItem item)
    {
        base.Init(item);
        streakEventItem = item as HolidayEventItem;
    }

    public override void OnSelect()
    {
        UIGameWindow uiGameWindow  = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        uiGameWindow.OnStartEvenMatch3ButtonClick(type, key);
    }
}
