using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook payments, confirmed through the game server. Nobody signs in to Facebook here, so no
/// payment is made on this client and none of the server's payments is granted or consumed.
/// </summary>
public class FBPaymentSystem
{
    private readonly List<string> _consumedOnClientPaymentIds = new List<string>();

    public IEnumerable<string> GetConsumedOnClientPaymentIds()
    {
        return _consumedOnClientPaymentIds;
    }

    public void OnPaymentsConsumedOnServer()
    {
        _consumedOnClientPaymentIds.Clear();
    }

    public void CheckPaymentsOnServer(CheckResponce.PaymentsData[] paymentsData)
    {
        foreach (var payment in paymentsData)
        {
            Debug.Log("FB payment " + payment.id + " was not made on this client; nothing granted");
        }
    }
}
