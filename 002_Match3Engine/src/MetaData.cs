/// <summary>
/// Store data of one transaction, sent to the server with the purchase.
/// </summary>
public class MetaData
{
    public string localizedPrice;
    public string currencyCode;
    public string internalTxnId;
    public string externalTxnId;
}
