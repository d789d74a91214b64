/// <summary>
/// Event part that makes sure the player has a balance for the event's soft currency and raises a
/// currency-changed event for it. This happens at event start unless the event has already ended,
/// and again at event end when spawnOnEventEnd is set. Save writes the currency type into the
/// event's save data.
/// </summary>
[System.Serializable]
public class CurrencyPart : EventPart
{
    public bool spawnOnEventEnd;
    public SoftCurrencyType currencyType;

    public override void OnInit()
    {

    }

    public override void StartEvent()
    {
        base.StartEvent();
        if (EventItem.IsEventEnd())
            return;

        SpawnCurrency();
    }

    public override void EndEvent()
    {
        base.EndEvent();
        if (spawnOnEventEnd)
            SpawnCurrency();
    }

    void SpawnCurrency()
    {
        ProgressData progressData = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData;
        // A missing balance is created at 0 before the event fires. The event then carries equal
        // old and new values, for example 5 and 5, so it announces the currency without changing
        // the amount.
        if (!progressData.HasCurrency(currencyType))
        {
            progressData.SetHiddenCurrency(0, currencyType);
            MonoSingleton<GameController>.Instance.UpdateCurrencyChanged();
        }

        int currency = progressData.GetCurrency(currencyType);
        MonoSingleton<GameController>.Instance.InvokeCurrencyChanged(currencyType, new ValueChangedArgs<int> { Old = currency, New = currency });
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);

        sEvent.currencyType = currencyType;
    }

}
