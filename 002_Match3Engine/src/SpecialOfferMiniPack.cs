/*
 * Base for a single pack inside a parent special offer, built from JSON. It defers priority,
 * location, purchase limit, availability and use to that parent. CreateSpecialOfferByJSON is the
 * entry point: only Money-type entries produce a store pack, which is initialized from JSON and
 * then linked to its parent. Other types return null.
 */
using SimpleJSON;

public abstract class SpecialOfferMiniPack : ISpecialOffer
{
    public string Id { get; set; }
    public CurrencyType CurrencyType { get; set; }
    public RewardsList RewardsList { get; set; }
    public int Percent { get; set; }
    public int OfferVersion { get; set; }
    /// <summary>
    /// Must be set before any member that reads the parent is called; the factory assigns it right
    /// after InitByJSON.
    /// </summary>
    public SpecialOffer parrentOffer;

    #region Properties
    public int Priority { get { return parrentOffer.Priority; } }

    public SpecialOfferLocation LocationFlags
    {
        get { return parrentOffer.LocationFlags; }
    }
    public bool OneTimePurchase
    {
        get { return parrentOffer.OneTimePurchase; }
    }
    public bool Expired
    {
        get { return false; }
    }
    #endregion

    #region Static Functions

    public static SpecialOfferMiniPack CreateSpecialOfferByJSON(JSONNode json, SpecialOffer parrent)
    {
        CurrencyType type = ((string)json["type"]).GetCurrencyType();
        if (type == CurrencyType.Money)
        {
            StoreSpecialOfferMiniPack pack = new StoreSpecialOfferMiniPack();
            pack.InitByJSON(json, parrent.OfferVersion);
            pack.parrentOffer = parrent;
            return pack;
        }

        return null;
    }
    #endregion

    #region ISpecialOffer interface
    public virtual  bool IsInitialized() { return true; }
    public virtual string GetLocalizedOldPriceText() { return "old"; }
    public virtual string GetLocalizedNewPriceText() { return "new"; }
    public virtual  string GetPercentText() { return string.Format("{0}%", Percent); }
    public abstract  bool IsSoldOut();
    public virtual void Use()
    {
        parrentOffer.Use();
    }
    #endregion

    protected virtual void InitByJSON(JSONNode json, int offerVersion)
    {
        CurrencyType = ((string)json["type"]).GetCurrencyType();
        RewardsList = new RewardsList(json["rewards"].AsArray);
        // The percent arrives as a string, and a non-numeric value makes Convert.ToInt32 throw a
        // FormatException.
        Percent = System.Convert.ToInt32((string)json["percent"]);

        OfferVersion = offerVersion;
    }

    public bool IsAvailableOnLocation(SpecialOfferLocation location)
    {
        return parrentOffer.IsAvailableOnLocation(location);
    }

    /// <summary>
    /// Packs are never timed and never expire; GetSecondsLeft returns a constant 1.
    /// </summary>
    public bool IsTimedOffer()
    {
        return false;
    }

    public int GetSecondsLeft()
    {
        return 1;
    }
}
