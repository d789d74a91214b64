/// <summary>
/// An offer's priority while the segment is active.
/// </summary>
public class SegmentPriority
{
	public OfferSegment offerSegment;

	public int priority;
}
