/*
 * Holds a shop open event. Both lists start null, and SetData stores the given lists by reference
 * along with the flags and trigger ids.
 */
using System.Collections.Generic;

public class ShopOpenData {
    public bool isSpecialOfferAvailable;
    public List<string> offersShowed = null;
    public int timeToEnd;
    public List<OfferSegment> segments = null;
    public int isAuto;
    public string triggerSourceId;
    public string triggerId;

    public ShopOpenData() {
    }

    /// <summary>
    /// Here isAuto is an int, while the purchase data types keep it as a bool.
    /// </summary>
    public void SetData(bool isSpecialOfferAvailable, List<string> offersShowed, int timeToEnd, List<OfferSegment> segment,
        int isAuto, string triggerSourceId, string triggerId) {
        this.isSpecialOfferAvailable = isSpecialOfferAvailable;
        this.offersShowed = offersShowed;
        this.timeToEnd = timeToEnd;
        this.segments = segment;
        this.isAuto = isAuto;
        this.triggerSourceId = triggerSourceId;
        this.triggerId = triggerId;
    }
}
