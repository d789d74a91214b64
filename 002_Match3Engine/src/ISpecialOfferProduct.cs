/// <summary>
/// Product data behind a special offer: keys, rewards, USD price, version and its IAPProduct.
/// </summary>
public interface ISpecialOfferProduct
{
    string GetProductKey();

    string GetHistoryKey();

    RewardsList GetRewardList();

    float GetUSDPrice();

    string GetMobileStoreKey();

    int GetOfferVersion();

    IAPProduct GetIAPProduct();

    string GetPreviousProductKey();
}
