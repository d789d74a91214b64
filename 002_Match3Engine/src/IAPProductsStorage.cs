/*
 * Stores in-app products by unique key for lookup, and also keeps bank products in a separate
 * ordered list. Every add path goes through AddNewProductItem, which rejects null or keyless
 * products and keeps the first product seen for a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IAPProductsStorage
{
    private readonly Dictionary<string, IAPProduct> _dict = new Dictionary<string, IAPProduct>();
    private readonly List<IAPProduct> _bankProducts = new List<IAPProduct>();

    public void AddBankProduct(IAPProduct iapProduct)
    {
        AddNewProductItem(iapProduct);
        _bankProducts.Add(iapProduct);
    }

    public void AddSpecialOfferProduct(IAPProduct iapProduct)
    {
        AddNewProductItem(iapProduct);
    }

    public void AddAdditionalProduct(IAPProduct iapProduct)
    {
        AddNewProductItem(iapProduct);
    }

    public IAPProduct GetItemByProductKey(string productKey)
    {
        if (_dict.ContainsKey(productKey))
            return _dict[productKey];

        return null;
    }

    public List<IAPProduct> GetBankProducts()
    {
        // Returns the live list, so changes made by a caller alter the stored bank products.
        return _bankProducts;
    }

    public IEnumerable<IAPProduct> GetProducts()
    {
        return _dict.Values;
    }

    private void AddNewProductItem(IAPProduct iapProduct)
    {
        if (iapProduct == null || string.IsNullOrEmpty(iapProduct.Key))
        {
            Debug.LogError("iapProduct Key is empty or null");
            return;
        }

        var id = iapProduct.Key;

        if (!_dict.ContainsKey(id))
            _dict.Add(id, iapProduct);
    }

    public FBProduct GetFbProductByFBKey(string fbKey)
    {
        // Returns the first FBProduct whose FBKey compares equal to fbKey, or null when none
        // matches.
        return _dict.Values.Where(x => x is FBProduct)
            .FirstOrDefault(x => String.Compare((x as FBProduct).FBKey, fbKey) == 0) as FBProduct;
    }
}
