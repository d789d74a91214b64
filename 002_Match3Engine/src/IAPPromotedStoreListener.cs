/*
 * Registers the promoted products listed in the product data with Unity IAP and handles its
 * callbacks. The constructor parses the PromotedProducts array, adds each product under its Key
 * with App Store and Google Play ids, then starts initialization with itself as listener.
 * OnInitialized links each available store product back to its IAPMobileProduct, so prices come
 * from the store. ProcessPurchase records every completed purchase in cachedPromotedIAPs.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System;

public class IAPPromotedStoreListener : IStoreListener
{
    private IStoreController m_controller;
    private IAppleExtensions m_extension;
    
    public List<Product> cachedPromotedIAPs = new List<Product>();

    private List<IAPMobileProduct> promotedMobileIAPs = new List<IAPMobileProduct>();

    public IAPPromotedStoreListener()
    {
        // Must run before the builder loop; with an empty list no products get registered.
        ReadPromoted();

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        foreach (var p in promotedMobileIAPs)
        {
            // Key is the cross-platform id; OnInitialized matches it back through definition.id.
            builder.AddProduct(p.Key, p.ProductType, new IDs()
            {
                {p.IOSKey, AppleAppStore.Name},
                {p.GPKey, GooglePlay.Name}
            });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private void ReadPromoted()
    {
        var data = ResourceManager.GetProductData();
        SimpleJSON.JSONNode dynamicNode = new SimpleJSON.JSONNode();
        dynamicNode = SimpleJSON.JSONNode.Parse(data.text);

        for (int i = 0; i < dynamicNode["PromotedProducts"].Count; ++i)
        {
            var ps = dynamicNode["PromotedProducts"][i].AsObject;
            var item = CreateProductByStoreData(ps) as IAPMobileProduct;
            if (item != null)
            {
                promotedMobileIAPs.Add(item);
            }
        }
    }

    private IAPProduct CreateProductByStoreData(SimpleJSON.JSONNode jsonClass)
    {
        return new IAPMobileProduct(jsonClass);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_controller = controller;
        m_extension = extensions.GetExtension<IAppleExtensions>();
        foreach (var p in m_controller.products.all)
        {
            // Unavailable products stay unlinked, so their IAPMobileProduct keeps reporting base
            // prices.
            if (p.availableToPurchase)
            {
                var key = p.definition.id;
                // Find returns the first product with this Key, so later duplicates never receive
                // store data.
                var prod = promotedMobileIAPs.Find(x => x.Key == key);
                if (prod != null)
                {
                    prod.MobileProductData = p;         
                }
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        UnityEngine.Debug.Log(error);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        UnityEngine.Debug.Log("FAILED reason: " + p.ToString());
        UnityEngine.Debug.Log("ID: " + i.definition.id);
        UnityEngine.Debug.Log("Key: " + i.definition.storeSpecificId);
        UnityEngine.Debug.Log("Type: " + i.definition.type);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        UnityEngine.Debug.Log("===================================");
        UnityEngine.Debug.Log("PURCHASING....");
        UnityEngine.Debug.Log("ID: " + e.purchasedProduct.definition.storeSpecificId);
        UnityEngine.Debug.Log("Key: " + e.purchasedProduct.definition.id);
        UnityEngine.Debug.Log("Type: " + e.purchasedProduct.definition.type);
        UnityEngine.Debug.Log("===================================");
        cachedPromotedIAPs.Add(e.purchasedProduct);

        // Complete tells Unity IAP the purchase is finished, so it is not delivered again on later
        // launches.
        return PurchaseProcessingResult.Complete;
    }
}
