/*
 * Holds the fields of a bank open-more analytics event. SetData sets all six values in one call,
 * and segments stays null until it runs.
 */
using System.Collections.Generic;

public class BankOpenMoreData {
    public bool isSpecialOfferAvailable;
    public int timeToEnd;
    public List<OfferSegment> segments = null;
    public int isAuto;
    public string triggerSourceId;
    public string triggerId;

    public BankOpenMoreData() {
    }

    /// <summary>
    /// The segment list is stored by reference, so later changes the caller makes to that list also
    /// show here.
    /// </summary>
    public void SetData(bool isSpecialOfferAvailable, int timeToEnd, List<OfferSegment> segment,
        int isAuto, string triggerSourceId, string triggerId) {
        this.isSpecialOfferAvailable = isSpecialOfferAvailable;
        this.timeToEnd = timeToEnd;
        this.segments = segment;
        this.isAuto = isAuto;
        this.triggerSourceId = triggerSourceId;
        this.triggerId = triggerId;
    }
}
