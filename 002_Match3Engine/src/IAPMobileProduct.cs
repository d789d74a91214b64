/*
 * Mobile store product built either from a JSON product entry or from a special offer. It keeps
 * per-store ids and a product type. Once the store listener attaches the matching Unity IAP
 * Product, it reports the store's localized price and currency instead of the base values.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Продукт in-app store.
/// </summary>
public class IAPMobileProduct : IAPProduct
{
    public IAPMobileProduct(SimpleJSON.JSONNode jsonClass)
        : base(jsonClass)
    {
        GPKey = jsonClass["gpProductId"];
        IOSKey = jsonClass["iosProductId"];

        // Only these three lowercase strings are recognized; any other or missing value leaves
        // ProductType at its default.
        string sType = jsonClass["productType"];
        if (sType != null)
        {
            switch (sType)
            {
                case "consumable":
                    {
                        ProductType = ProductType.Consumable;
                        break;
                    }
                case "nonconsumable":
                    {
                        ProductType = ProductType.NonConsumable;
                        break;
                    }
                case "subscription":
                    {
                        ProductType = ProductType.Subscription;
                        break;
                    }
            }
        }

        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.Log(string.Format("key: '{0}' gpId: '{1}'", Key, GPKey));
    }

    /// <summary>
    /// A special offer gets only a Google Play key, so IOSKey stays null; it is always consumable.
    /// </summary>
    public IAPMobileProduct(ISpecialOfferProduct specialOfferProduct)
        : base(specialOfferProduct)
    {
        GPKey = specialOfferProduct.GetMobileStoreKey();
        ProductType = ProductType.Consumable;
    }

    /// <summary>
    /// Ключ в GooglePlay. Пример: android.test.purchased
    /// </summary>
    public string GPKey { get; private set; }

    public string IOSKey { get; private set; }
    public ProductType ProductType { get; private set; }
    /// <summary>
    /// Set by IAPPromotedStoreListener.OnInitialized when the store reports the product; null until
    /// then, so the price getters use the base values.
    /// </summary>
    public Product MobileProductData { get; set; }

    /// <summary>
    /// Возвращает true, если в Гугл плей удалось отыскать данный товар (по ключу).
    /// </summary>
    public override bool IsProductInitialized()
    {
        return !(MobileProductData == null);
    }

    public override string GetPrice()
    {
        if (IsProductInitialized())
            return MobileProductData.metadata.localizedPrice.ToString();

        return base.GetPrice();
    }

    public override float GetPriceF()
    {
        if (IsProductInitialized())
            return (float)MobileProductData.metadata.localizedPrice;

        return base.GetPriceF();
    }

    public override string GetCurrency()
    {
        if (IsProductInitialized())
            return MobileProductData.metadata.isoCurrencyCode;

        return base.GetCurrency();
    }
}
