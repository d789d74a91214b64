/// <summary>
/// Holds a piggy bank purchase event with price, progress, timing, result and depositor flags.
/// Unlike offer purchase data, it reads no segments, so SetData only copies its eight arguments.
/// </summary>
public class PiggyBankPurchaseData {
    public double price;
    public string type;
    public bool isSpecialOfferAvailable;
    public int progress;
    public int timeToEnd;
    public bool isAuto;
    public string result;
    public bool isNewDepositor;

    public PiggyBankPurchaseData() {
    }

    public void SetData(double price, string type, bool isSpecialOfferAvailable, int progress, int timeToEnd, bool isAuto,
        string result, bool isNewDepositor) {
        this.price = price;
        this.type = type;
        this.isSpecialOfferAvailable = isSpecialOfferAvailable;
        this.progress = progress;
        this.timeToEnd = timeToEnd;
        this.isAuto = isAuto;
        this.result = result;
        this.isNewDepositor = isNewDepositor;
    }
}
