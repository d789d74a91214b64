/// <summary>
/// Item for holiday events.
/// </summary>
public class HolidayEventItem : SpecialEventItem
{
    /// <summary>
    /// Upper bound on CurrentLevel: HolidayEventPart stays available while CurrentLevel is at most
    /// this value and reports max level once it is reached.
    /// </summary>
    public int maxLevelToComplete;
    public int CurrentLevel { get; set; }

    public override void Init()
    {
        base.Init();

        if (this.reskinData != null)
        {
            this.reskinData.SetupReskinParts(this.id);
        }
    }

    public override void Load(EventData.SEvent sEventData)
    {
        base.Load(sEventData);
        // CurrentLevel round-trips through the progress field of the saved event; Save writes it
        // back the same way.
        this.CurrentLevel = sEventData.progress;
    }

    public override void Save(EventData.SEvent sEventData)
    {
        base.Save(sEventData);
        sEventData.progress = this.CurrentLevel;
    }

    public virtual HolidayEventPart GetMainPart()
    {
        HolidayEventPart part = this.GetPart<HolidayEventPart>();
        return part;
    }

    public virtual HolidayEventPart GetActivePart()
    {
        // Picks the part whose Match-3 type and key equal the level currently loaded, as decided
        // by HolidayEventPart.IsActive.
        HolidayEventPart part = this.GetPart<HolidayEventPart>(x => x.IsActive);
        return part;
    }
}
