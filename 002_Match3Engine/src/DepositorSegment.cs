/*
 * Decides whether a paying player falls into a configured offer segment. InitByJSON fills the
 * bounds from short JSON keys after the base class reads its own fields. IsActive then requires
 * the history to report a depositor and every range check to pass, stopping at the first failure.
 * Day counts are tested inclusively at both ends, while deposit values and the level use a
 * lower-inclusive, upper-exclusive range.
 */
using System;
using Assets.Scripts.Core;
using SimpleJSON;

public class DepositorSegment : OfferSegment
{
    #region Constructor
    public DepositorSegment()
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Bounds on the day count returned by GetDaysWithoutPurchase; both ends are inclusive.
    /// </summary>
    public int LastDepositTimeMin { get; set; }
    public int LastDepositTimeMax { get; set; }
    public float LastDepositValueMin { get; set; }
    public float LastDepositValueMax { get; set; }
    public float TotalDepositValueMin { get; set; }
    public float TotalDepositValueMax { get; set; }
    public float MaxDepositValueMin { get; set; }
    public float MaxDepositValueMax { get; set; }
    public int MinMatch3Level { get; set; }
    public int MaxMatch3Level { get; set; }
    public override bool IsDepositor { get { return true; } }
    #endregion

    #region Overrides
    public override bool IsActive()
    {
        if (!IAPHistory.IsDepositor())
            return false;
        if (!CheckLastDepositTime())
            return false;
        if (!CheckLastDepositValue())
            return false;
        if (!CheckMaxDepositValue())
            return false;
        if (!CheckTotalMoneySpent())
            return false;
        if (!CheckMatch3Level())
            return false;

        return true;
    }

    public override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);

        LastDepositTimeMin = json["ldtmin"].AsInt;
        LastDepositTimeMax = json["ldtmax"].AsInt;
        LastDepositValueMin = json["ldvmin"].AsFloat;
        LastDepositValueMax = json["ldvmax"].AsFloat;
        TotalDepositValueMin = json["tdvmin"].AsFloat;
        TotalDepositValueMax = json["tdvmax"].AsFloat;
        MaxDepositValueMin = json["mdvmin"].AsFloat;
        MaxDepositValueMax = json["mdvmax"].AsFloat;
        MinMatch3Level = json["lvlmin"].AsInt;
        MaxMatch3Level = json["lvlmax"].AsInt;
    }
    #endregion

    private bool CheckLastDepositTime()
    {
        int daysWithoutPurchase = IAPHistory.GetDaysWithoutPurchase();
        return daysWithoutPurchase >= LastDepositTimeMin && daysWithoutPurchase <= LastDepositTimeMax;
    }

    private bool CheckLastDepositValue()
    {
        float depositValue = IAPHistory.LastDepositValue;
        // A recorded value of zero is compared as 0.99. For example, a segment with ldvmin 0 and
        // ldvmax 1 accepts it, while one whose minimum is 1 rejects it. The max-deposit and
        // total-spent checks below do the same.
        if (depositValue == 0.0f)
            depositValue = 0.99f;
        return depositValue >= LastDepositValueMin && depositValue < LastDepositValueMax;
    }

    private bool CheckMaxDepositValue()
    {
        float depositValue = IAPHistory.MaxDepositValue;
        if (depositValue == 0.0f)
            depositValue = 0.99f;
        return depositValue >= MaxDepositValueMin && depositValue < MaxDepositValueMax;
    }

    private bool CheckTotalMoneySpent()
    {
        float depositValue = IAPHistory.TotalMoneySpent;
        if (depositValue == 0.0f)
            depositValue = 0.99f;
        return depositValue >= TotalDepositValueMin && depositValue < TotalDepositValueMax;
    }

    private bool CheckMatch3Level()
    {
        // The stored level is shifted down by one before comparing. For example, stored level 4
        // gives 3, which passes lvlmin 3 with lvlmax 0.
        int level = StorageController.Instance.Progress.Match3Level - 1; // Number starts from 0;

        // A maximum below 1 is treated as no upper limit. The replacement is written back into the
        // property, so later checks also see 999999.
        if (MaxMatch3Level < 1)
            MaxMatch3Level = 999999;

        return level >= MinMatch3Level && level < MaxMatch3Level;
    }
}
