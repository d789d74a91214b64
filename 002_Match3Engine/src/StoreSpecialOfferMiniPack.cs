/*
 * Sells one special-offer pack through the in-app purchase controller and reports the outcome to
 * analytics. InitByJSON adds the product key, the platform's store key, a previous product key and
 * a price to the base fields. Use registers the pack for purchase events and starts the purchase,
 * and SendTransaction records whether the player had already deposited. ResultTransaction, for
 * this pack's product only, gathers the parent's unsold product keys, sends offer-purchase
 * analytics and unregisters once the result is final. Prices and sold-out state are looked up
 * through the product storage by ProductKey.
 */
using Assets.Scripts.Core;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class StoreSpecialOfferMiniPack : SpecialOfferMiniPack, ISpecialOfferProduct, IAP.IPaymentHandler,Assets.Scripts.Core.IEventHandler
{
    public string ProductKey { get; set; }
    public string StoreKey { get; set; }
    public string PreviousProductKey { get; set; }
    public float Price { get; set; }
    /// <summary>
    /// Captured in SendTransaction before the purchase completes, and read in ResultTransaction.
    /// </summary>
    bool isBeforeDepositor;

    protected override void InitByJSON(JSONNode json, int offerVersion)
    {
        base.InitByJSON(json, offerVersion);

        ProductKey = (string)json["productKey"]["key"];
        StoreKey = (string)json["productKey"][ConstantsNetwork.GetPlatformType()];
        PreviousProductKey = (string)json["previousProductKey"]["key"];
        // The price sits under the platform type prefixed with "$". It is parsed with
        // Convert.ToSingle, which follows the current culture's number format.
        Price = System.Convert.ToSingle((string)json["productKey"]["$" + ConstantsNetwork.GetPlatformType()]);
    }

    #region ISpecialOffer interface

    public override bool IsInitialized()
    {
        return GetIAPProduct().IsProductInitialized();
    }
    public override string GetLocalizedOldPriceText()
    {
        IAPProduct iapProduct = GetPreviousIAPProduct();
        // Without a previous product key there is no old price, so the text is empty.
        if (iapProduct == null)
            return string.Empty;

        float priceFloat = iapProduct.GetPriceF();
        string currency = iapProduct.GetCurrency();

        // Formats the raw float and currency code separated by a space; for example, 4.99 and USD
        // give "4.99 USD".
        return string.Format("{0} {1}", priceFloat, currency);
    }
    public override string GetLocalizedNewPriceText()
    {
        IAPProduct iapProduct = GetIAPProduct();
        float priceFloat = iapProduct.GetPriceF();
        string currency = iapProduct.GetCurrency();

        return string.Format("{0} {1}", priceFloat, currency);
    }
    public override void Use()
    {
        // Registration comes before the purchase so that ResultTransaction receives the result. It
        // is removed there once the result is no longer Pending.
        Assets.Scripts.Core.EventManager.AddHandler(this);
        IAPProduct productByKey = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(GetProductKey());
        MonoSingleton<IapController>.Instance.BuyProductID(productByKey);
    }
    public override bool IsSoldOut()
    {
        return MonoSingleton<StorageController>.Instance.IAPHistory.IsProductPurchased(GetIAPProduct());
    }
    #endregion
    #region  IPaymentHandler implementation
    public void SendTransaction(IAPProduct iapProduct)
    {
        isBeforeDepositor =  MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();

    }
    public void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
    {
        // The handler may see results for other products; only this pack's key is processed.
        if (iapProduct.Key == GetProductKey())
        {
            bool isSucces = result == TXN_RESULT.Authorized;
            CombinedSpecialOffer combined = parrentOffer as CombinedSpecialOffer;
            List<string> offerIds = new List<string>();

            if (combined != null)
            {
                // Collects each distinct product key of the parent's packs that are not yet sold
                // out, which can include this pack itself.
                for (int i = 0; i < combined.miniPacks.Length; i++)
                {
                    SpecialOfferMiniPack pack = combined.miniPacks[i];
                    if (pack.IsSoldOut())
                        continue;
                    if (pack is ISpecialOfferProduct && !offerIds.Contains(((ISpecialOfferProduct)pack).GetProductKey()))
                        offerIds.Add(((ISpecialOfferProduct)pack).GetProductKey());
                }
            }

            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                UIPackBankPopup packPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIPackBankPopup>("BankPopup");
                // The reported success is forced to false when the player was already a depositor
                // before this transaction.
                MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.offerPurchaseData.SetData(purchaseName,
                                                                                                             iapProduct.PriceUSD,
                                                                                                             offerIds,
                                                                                                             MonoSingleton<GameController>.Instance.SpecialOffers.GetTimeToEnd(),
                                                                                                             MonoSingleton<GameController>.Instance.SpecialOffers.IsForceOpen,
                                                                                                             result.ToString(),
                                                                                                             isBeforeDepositor?false:isSucces);
                MonoSingleton<AnalyticsController>.Instance.OfferPurchase();
            }

            // A Pending result keeps the handler registered, so the later final result still
            // arrives.
            if (result != TXN_RESULT.Pending)
            {
                Assets.Scripts.Core.EventManager.RemoveHandler(this);
            }
        }
    }
    #endregion

    public IAPProduct GetIAPProduct()
    {
        string productKey = GetProductKey();

        return MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(productKey);
    }

    IAPProduct GetPreviousIAPProduct()
    {
        string productKey = PreviousProductKey;
        if (string.IsNullOrEmpty(productKey))
            return null;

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
    /// Purchase history is keyed by the same ProductKey used for store lookups.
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
