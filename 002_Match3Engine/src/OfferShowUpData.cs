/*
 * Holds an offer show-up event. SetData reads the active segments from the game's special offers
 * and copies the shown offers, time to end and auto flag.
 */
using System.Collections.Generic;

public class OfferShowUpData {
    public List<OfferSegment> segments;
    public List<string> offerShowed;
    public int timeToEnd;
    public bool isAuto;

    public OfferShowUpData() {
    }

    public void SetData(List<string> offerShowed, int timeToEnd, bool isAuto) {
        this.segments = GameController.Instance.SpecialOffers.GetActiveSegments();
        this.offerShowed = offerShowed;
        this.timeToEnd = timeToEnd;
        this.isAuto = isAuto;
    }
}
