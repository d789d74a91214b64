/*
 * Reads the Store, TransactionID and Payload fields from a receipt JSON string in the constructor,
 * logging each, and exposes the transaction id and payload as read-only properties.
 */
using UnityEngine;

public class AppStoreReceipt
{
    public string Payload { get; private set; }
    public string TransactionId { get; private set; }

    public AppStoreReceipt(string receiptString)
    {
        var dict = (SimpleJSON.JSONNode.Parse(receiptString));

        var store = (string)dict["Store"];
        Debug.Log("Store: " + store);
        
        TransactionId = (string)dict["TransactionID"];
        Debug.Log("TransactionID: " + TransactionId);

        Payload = (string)dict["Payload"];
        Debug.Log("Payload: " + Payload);
    }
}
