/// <summary>
/// Adds bank fields to offer purchase data. SetData first runs the inherited seven-argument SetData
/// with a null shown-offers list, which also fills segments from the active special offers, and
/// then sets the four bank-only fields.
/// </summary>
public class BankPurchaseData: OfferPurchaseData {
    public bool isSpecialOfferAvailable;
    public bool fullShop;
    public string triggerSourceId;
    public string triggerId;

    public BankPurchaseData() {
    }

    public void SetData(string purchaseName, double price, bool isSpecialOfferAvailable,
        int timeToEnd, bool isAuto, bool fullShop, string triggerSourceId, string triggerId, string result, bool isNewDepositor) {
        this.SetData(purchaseName, price, null, timeToEnd, isAuto, result, isNewDepositor);
        this.isSpecialOfferAvailable = isSpecialOfferAvailable;
        this.fullShop = fullShop;
        this.triggerId = triggerId;
        this.triggerSourceId = triggerSourceId;
    }
}
