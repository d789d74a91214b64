/*
 * Carries the fields of an offer purchase analytics event.
 */
using System.Collections.Generic;

public class OfferPurchaseData {
    public string purchaseName;
    public double price;
    public List<string> offerShowed;
    public int timeToEnd;
    public bool isAuto;
    public string result;
    public bool isNewDepositor;
    public List<OfferSegment> segments = new List<OfferSegment>();

    public OfferPurchaseData() {
    }

    /// <summary>
    /// Besides copying its arguments, this swaps the starting empty segment list for the active
    /// segments from GameController.Instance.SpecialOffers. The controller must therefore exist
    /// when this runs.
    /// </summary>
    public void SetData(string purchaseName, double price, List<string> offerShowed, int timeToEnd, bool isAuto, string result, bool isNewDepositor) {
        this.purchaseName = purchaseName;
        this.price = price;
        this.offerShowed = offerShowed;
        this.timeToEnd = timeToEnd;
        this.isAuto = isAuto;
        this.result = result;
        this.isNewDepositor = isNewDepositor;
        this.segments = GameController.Instance.SpecialOffers.GetActiveSegments();
    }
}
