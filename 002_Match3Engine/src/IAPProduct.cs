/*
 * Describes one purchasable product with its key, history key, reward list and USD price. It is
 * built either from a store JSON entry or from a special offer object. The virtual price and
 * currency methods give USD defaults that a subclass may replace.
 */
using SimpleJSON;



using UnityEngine;
using UnityEngine.Purchasing;

public class IAPProduct {
    /// <summary>
    /// Конструктор. Предусматривает создание класса ТОЛЬКО для продуктов основного IAP магазина
    /// </summary>
    /// <param name="jsonClass"></param>
    public IAPProduct(JSONNode jsonClass) {
        Key = (string)jsonClass["productKey"];
        // A plain store product uses its own key as its history key.
        HistoryKey = Key;
        RewardsList = new RewardsList(jsonClass["rewards"].AsArray);
        PriceUSD = jsonClass["price"].AsFloat;
        // On this path OfferVersion stays 0 and PreviousKey stays null.
        IsOfferProduct = false;
    }
    /// <summary>
    /// Конструктор. Предусматривает создание класса ТОЛЬКО для акционных продуктов из магазина спецпредложений
    /// </summary>
    /// <param name="specialOfferProduct"></param>
    public IAPProduct(ISpecialOfferProduct specialOfferProduct) {
        Key = specialOfferProduct.GetProductKey();
        string historyKey = specialOfferProduct.GetHistoryKey();
        HistoryKey = historyKey;
        RewardsList = specialOfferProduct.GetRewardList();
        PriceUSD = specialOfferProduct.GetUSDPrice();
        OfferVersion = specialOfferProduct.GetOfferVersion();
        PreviousKey = specialOfferProduct.GetPreviousProductKey();
        IsOfferProduct = true;
    }

    public string Key { get; private set; }
    public string HistoryKey { get; private set; }
    public RewardsList RewardsList {get; private set; }
    public float PriceUSD {get; private set; }
    public int OfferVersion { get; private set; }
    public bool IsOfferProduct { get; private set; }
    public string PreviousKey { get; private set; }

    public virtual bool IsProductInitialized() {
        return true;
    }

    public virtual string GetPrice() {
        // Formats with the current culture, so the decimal separator can differ between devices.
        return PriceUSD.ToString();
    }
    
    public virtual float GetPriceF() {
        return PriceUSD;
    }

    public virtual string GetCurrency() {
        return "USD";
    }

    /// <summary>
    /// Returns 0 when the reward list has no coins reward, else that reward's amount.
    /// </summary>
    public int GetTotalCoinsValue() {
        CoinsReward coinsReward = RewardsList.GetCoinsReward();
        return coinsReward == null ? 0 : coinsReward.GetAmount();
    }

    /// <summary>
    /// Lets callers change the flag after construction, whichever constructor first set it.
    /// </summary>
    public void SetAsOfferProduct(bool isOfferProduct) {
        IsOfferProduct = isOfferProduct;
    }
}
