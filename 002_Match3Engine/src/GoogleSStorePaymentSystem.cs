/*
 * Android store payment system: payload from a Google receipt, platform "android", Google Play
 * method id.
 */
using UnityEngine;

public class GoogleSStorePaymentSystem : MobileStorePaymentSystem
{
	protected override string GetPayload(string receiptString)
	{
		GoogleReceipt iapReceipt = null;
		// A receipt that fails to parse is logged and yields a null payload instead of an
		// exception.
		try
		{
			iapReceipt = new GoogleReceipt(receiptString);
		}
		catch(System.Exception exception)
		{
			Debug.LogError("TrackAndroidPurchase parse receipt error: " + exception);
		}

		return iapReceipt == null ? null : iapReceipt.Payload;
	}

	protected override string GetPlatformName()
	{
		return "android";
	}

	public override int GetPaymentMethodId()
	{
		return AnalyticsConstants.GS_PAYMENT_METHOD_GOOGLE_PLAY;
	}
}
