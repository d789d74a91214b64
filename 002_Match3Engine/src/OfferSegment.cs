/*
 * Builds offer segments from server JSON: CreateSegmentByJSON uses the isDepositor flag to pick
 * DepositorSegment or NonDepositorSegment, then InitByJSON sets the id. Subclasses decide through
 * IsActive whether the segment applies, and can read purchase history through IAPHistory, which is
 * fetched from storage on every access.
 */
using Assets.Scripts.Core;
using SimpleJSON;

public abstract class OfferSegment
{
    public string Id { get; private set; }

    public abstract bool IsDepositor { get; }

    protected IAPHistory IAPHistory
    {
        get
        {
            return MonoSingleton<StorageController>.Instance.IAPHistory;
        }
    }

    protected OfferSegment()
    {
    }

    public static OfferSegment CreateSegmentByJSON(JSONNode json)
    {
        bool isDepositor = json["isDepositor"].AsBool;

        OfferSegment segment = isDepositor ? (OfferSegment) new DepositorSegment() : new NonDepositorSegment();
        segment.InitByJSON(json);

        return segment;
    }

    public virtual void InitByJSON(JSONNode json)
    {
        Id = json["id"];
    }

    public abstract bool IsActive();
}
