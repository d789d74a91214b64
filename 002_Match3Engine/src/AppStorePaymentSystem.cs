/*
 * Supplies the App Store details for the shared mobile store purchase flow: the platform name put
 * into deposit data, a payment method id, and the receipt payload, which is null when the receipt
 * JSON cannot be parsed.
 */
using UnityEngine;

public class AppStorePaymentSystem : MobileStorePaymentSystem 
{
	protected override string GetPayload(string receiptString)
	{
		AppStoreReceipt iapReceipt = null;
		try
		{
			iapReceipt = new AppStoreReceipt(receiptString);
		}
		catch(System.Exception exception)
		{
			Debug.LogError("TrackIOSPurchase parse receipt error: " + exception);
		}

		string payload = iapReceipt == null ? null : iapReceipt.Payload;

		bool test = ResourceManager.GetGeneralSettings().environment == GeneralSettings.Environment.Production ? false : true;

		return payload;
	}

	protected override string GetPlatformName()
	{
		return "ios";
	}

	public override int GetPaymentMethodId()
	{
		return 10;
	}
}
