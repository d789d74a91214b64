/*
 * Extends a store special offer with segments: when built from JSON it reads the "segments" id
 * list and keeps each segment the game's special-offer registry knows by that id. The offer is
 * available at a location only if the base check passes and some linked segment is active.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Advanced special offer: supports segments
/// </summary>
public class AdvancedStoreSpecialOffer : StoreSpecialOffer
{
    public string currentSegmentOfferID;
    
    private List<OfferSegment> _segments = new List<OfferSegment>();

    public List<OfferSegment> GetActiveSegments()
    {
       return _segments.FindAll(x => x.IsActive());
    }

    protected override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);
        LinkSegments(json["segments"]);
    }

    public override bool IsAvailableOnLocation(SpecialOfferLocation location)
    {
        if (!base.IsAvailableOnLocation(location)) return false;
        
        OfferSegment activeSegment = _segments.Find(x => x.IsActive());
        
        if (activeSegment != null)
        {
            // The availability check also records the first active segment's id, so
            // currentSegmentOfferID reflects the last successful check.
            currentSegmentOfferID = activeSegment.Id;
            return true;
        }
        return false;
    }
    
    private void LinkSegments(JSONNode json)
    {
        int segmentsCount = json.Count;
        if (segmentsCount > 0)
        {
            for (int i = 0; i < json.Count; i++)
            {
                // Ids the registry cannot resolve are skipped, so _segments can be shorter than
                // the JSON list.
                string segmentId = json[i];
                OfferSegment segment = MonoSingleton<GameController>.Instance.SpecialOffers.GetSegmentById(segmentId);
                if (segment != null)
                {
                    _segments.Add(segment);
                }
            }
        }
    }


}
