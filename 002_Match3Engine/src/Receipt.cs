/*
 * IAPPendingItem groups a product with its payload and deposit data. IOSReceipt unwraps a receipt
 * string in three JSON layers: the outer object gives Payload, the payload gives json and
 * signature, and that json gives orderId.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPPendingItem
{
    public Product Product { get; set; }
    public string Payload { get; set; }
    public DepositDTO DepositData { get; set; }
}

public class IOSReceipt
{
    public string Payload { get; private set; }
    public string JSON { get; private set; }
    public string Signature { get; private set; }
    public string OrderId { get; private set; }

    public IOSReceipt(string receiptString)
    {
        SimpleJSON.JSONNode dynamicNode;

        dynamicNode = SimpleJSON.JSONNode.Parse(receiptString);
        string sStore = dynamicNode["Store"];
        Debug.Log("Store: " + sStore);

        string sTransactionId = dynamicNode["TransactionID"];
        Debug.Log("TransactionID: " + sTransactionId);

        Payload = dynamicNode["Payload"];
        Debug.Log("Payload: " + Payload);

        // Payload is itself a JSON string and is parsed again; its json field is a third JSON
        // string.
        SimpleJSON.JSONNode psData = SimpleJSON.JSONNode.Parse(Payload);
        JSON = psData["json"];
        Debug.Log("JSON: " + JSON);

        Signature = psData["signature"];
        Debug.Log("Signature: " + Signature);

        SimpleJSON.JSONNode jsonData = SimpleJSON.JSONNode.Parse(psData["json"]);
        OrderId = jsonData["orderId"];
        Debug.Log("OrderId: " + OrderId);
    }

    /// <summary>
    /// A missing or empty orderId counts as a test purchase.
    /// </summary>
    public bool IsTestPurchase()
    {
        return string.IsNullOrEmpty(OrderId);
    }
}
