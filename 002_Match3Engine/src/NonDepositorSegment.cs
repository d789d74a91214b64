/*
 * Matches players with no deposit history against a configured day range and level range, both
 * read from JSON after the base fields. IsActive rejects depositors first, then needs both range
 * checks to pass.
 */
using System;
using Assets.Scripts.Core;
using SimpleJSON;

public class NonDepositorSegment : OfferSegment
{
    #region Constructor
    public NonDepositorSegment()
    {
    }
    #endregion

    #region Properties

    public int RegTimeMin { get; set; }
    public int RegTimeMax { get; set; }
    public int MinMatch3Level { get; set; }
    public int MaxMatch3Level { get; set; }
    public override bool IsDepositor { get { return false; } }
    #endregion

    #region Overrides

    public override bool IsActive()
    {
        if (IAPHistory.IsDepositor())
            return false;
        if (!CheckRegDays())
            return false;
        if (!CheckMatch3Level())
            return false;

        return true;
    }

    public override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);

        RegTimeMin = json["regmin"].AsInt;
        RegTimeMax = json["regmax"].AsInt;
        MinMatch3Level = json["lvlmin"].AsInt;
        MaxMatch3Level = json["lvlmax"].AsInt;
    }
    #endregion

    private bool CheckRegDays()
    {
        // The registration bounds are compared against the days reported by
        // GetDaysWithoutPurchase, inclusive at both ends.
        int daysWithoutPurchase = IAPHistory.GetDaysWithoutPurchase();
        return daysWithoutPurchase >= RegTimeMin && daysWithoutPurchase <= RegTimeMax;
    }

    private bool CheckMatch3Level()
    {
        int level = StorageController.Instance.Progress.Match3Level - 1; // Number starts from 0;

        // A maximum below 1 is replaced by 999999 in the property itself, so the level range stays
        // open-ended from then on. The level tested is the stored level minus one.
        if (MaxMatch3Level < 1)
            MaxMatch3Level = 999999;

        return level >= MinMatch3Level && level < MaxMatch3Level;
    }
}
