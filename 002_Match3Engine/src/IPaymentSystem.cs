/// <summary>
/// Payment back end contract. It is initialized with an IapController, buys and restores products,
/// and builds an IAPProduct from store JSON or from a special offer.
/// </summary>
public interface IPaymentSystem
{
    bool IsInitializing { get; }

    void InitializePaymentSystem(IapController iapController, bool ignoreIsInitialized = false);

    bool IsInitialized();

    void BuyProduct(IAPProduct iapProduct);

    bool IsRestorePurchasesRequired();

    void RestorePurchases();

    IAPProduct CreateProductByStoreData(SimpleJSON.JSONNode jsonClass);

    IAPProduct CreateProductBySpecialOffer(ISpecialOfferProduct specialOfferProduct);
    
    int GetPaymentMethodId();
}
