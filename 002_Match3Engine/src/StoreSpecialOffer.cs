/*
 * A special offer tied to an in-app purchase product. It reads product and store keys and a USD
 * price from JSON, finds the matching IAPProduct in IapController's product storage and formats
 * price texts. Use registers the offer as an event handler, then starts the purchase.
 * SendTransaction records whether the player had already paid before, and ResultTransaction sends
 * analytics for this offer's product, unregistering once the result is no longer Pending.
 */
using DG.Tweening;
using UnityEngine;

public class StoreSpecialOffer : SpecialOffer, ISpecialOfferProduct, IAP.IPaymentHandler,
	Assets.Scripts.Core.IEventHandler
{
	/// <summary>
	/// Set in SendTransaction and read in ResultTransaction, so it holds the depositor state from
	/// before the current purchase.
	/// </summary>
	bool isBeforeDepositor;

	public string ProductKey { get; set; }
	public string StoreKey { get; set; }
	public string PreviousProductKey { get; set; }
	public float Price { get; set; }

	protected override void InitByJSON(SimpleJSON.JSONNode json)
	{
		base.InitByJSON(json);

	    ProductKey = json["productKey"]["key"];
	    StoreKey = json["productKey"][ConstantsNetwork.GetPlatformType()];
	    PreviousProductKey = json["previousProductKey"]["key"];

	    // The price comes from the productKey field named "$" followed by the platform type
	    // string.
	    Price = System.Convert.ToSingle(json["productKey"]["$" + ConstantsNetwork.GetPlatformType()]);
	}

	public override string GetLocalizedOldPriceText()
	{
		IAPProduct previousIAPProduct = GetPreviousIAPProduct();

		// With no previous key, or no stored product for it, no old price is shown.
		if (previousIAPProduct == null)
			return string.Empty;

		float price = previousIAPProduct.GetPriceF();
		string currency = previousIAPProduct.GetCurrency();

		return string.Format("{0} {1}", price, currency);
	}

	public override string GetLocalizedNewPriceText()
	{
		IAPProduct iapProduct = GetIAPProduct();

		float price = iapProduct.GetPriceF();
		string currency = iapProduct.GetCurrency();

		return string.Format("{0} {1}", price, currency);
	}

	public override void Use()
	{
		// Registering comes before BuyProductID so this offer receives the transaction callbacks.
		Assets.Scripts.Core.EventManager.AddHandler(this);

		IAPProduct product = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(GetProductKey());

		MonoSingleton<IapController>.Instance.BuyProductID(product);
	}

	public void SendTransaction(IAPProduct iapProduct)
	{
		isBeforeDepositor = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance
			.IAPHistory.IsDepositor();
	}

	public void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
	{
		// Results for other products also arrive here and are ignored.
		if (iapProduct.Key == GetProductKey())
		{
            bool isSucceded = result == TXN_RESULT.Authorized;

			if (MonoSingleton<AnalyticsController>.HasInstance)
			{
				UIPackBankPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIPackBankPopup>("BankPopup");

			    // The final flag is true only when the purchase was authorized and the player was
			    // not a depositor before it.
			    MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.bankPurchaseData.SetData(purchaseName, iapProduct.PriceUSD, MonoSingleton<GameController>.Instance.SpecialOffers.IsOfferAvailable, MonoSingleton<GameController>.Instance.SpecialOffers.GetTimeToEnd(), !window.IsForceOpen, window.IsAllVisible, MonoSingleton<IapController>.Instance.CurrentSourceTypeID, MonoSingleton<IapController>.Instance.CurrentSourceID, result.ToString(), isBeforeDepositor ? false : isSucceded);

			    MonoSingleton<AnalyticsController>.Instance.BankPurchase();
			}

			// A Pending result keeps the handler registered so the later final result is still
			// handled.
			if (result != TXN_RESULT.Pending)
			{
				Assets.Scripts.Core.EventManager.RemoveHandler(this);
			}
		}
	}

	public override bool IsAvailableOnLocation(SpecialOfferLocation location)
	{
		if (!base.IsAvailableOnLocation(location))
			return false;

		if (!MonoSingleton<IapController>.Instance.IsInitialized())
			return false;

		if (!GetIAPProduct().IsProductInitialized())
			return false;

		// One-time offers are hidden once purchase history lists their product.
		if (OneTimePurchase && MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory.IsProductPurchased(GetIAPProduct()))
			return false;

		return true;
	}

	public IAPProduct GetPreviousIAPProduct()
	{
		string productKey = PreviousProductKey;

		if (string.IsNullOrEmpty(productKey))
			return null;

		return MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(productKey);
	}

	public IAPProduct GetIAPProduct()
	{
		string productKey = GetProductKey();

		return MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(productKey);
	}

	public string GetProductKey()
	{
		return ProductKey;
	}

	public RewardsList GetRewardList()
	{
		return RewardsList;
	}

	public float GetUSDPrice()
	{
		return Price;
	}

	public string GetMobileStoreKey()
	{
		return StoreKey;
	}

	/// <summary>
	/// History entries are keyed by the same product key.
	/// </summary>
	public string GetHistoryKey()
	{
		return ProductKey;
	}

	public int GetOfferVersion()
	{
		return OfferVersion;
	}

	public string GetPreviousProductKey()
	{
		return PreviousProductKey;
	}
}
