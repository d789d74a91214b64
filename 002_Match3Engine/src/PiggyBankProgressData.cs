/// <summary>
/// Holds a piggy bank progress event. SetData copies type, offer flag, progress, purchase
/// availability and time to end in one call. Until then the fields keep their defaults.
/// </summary>
public class PiggyBankProgressData {
    public string type;
    public bool isSpecialOfferAvailable;
    public int progress;
    public bool isPurchaseAvailable;
    public int timeToEnd;

    public PiggyBankProgressData() {
    }

    public void SetData(string type, bool isSpecialOfferAvailable, int progress, bool isPurchaseAvailable, int timeToEnd) {
        this.type = type;
        this.isSpecialOfferAvailable = isSpecialOfferAvailable;
        this.progress = progress;
        this.isPurchaseAvailable = isPurchaseAvailable;
        this.timeToEnd = timeToEnd;
    }
}
