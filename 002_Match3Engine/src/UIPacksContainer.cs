/// <summary>
/// Fills once, on the first UpdateContainer call, with the IAP products of the special offers
/// located in bank boosters, keyed by product key. It shows its game object when at least one
/// product was added, and later calls change nothing.
/// </summary>
public class UIPacksContainer : UIContainer<UIPack, IAPProduct, string>
{
    private bool _initialized;

    protected override string GetKey(IAPProduct origin)
    {
        return origin.Key;
    }

    public void UpdateContainer()
    {
        if (!_initialized)
        {
            foreach (ISpecialOfferProduct productsByLocation in MonoSingleton<GameController>.Instance.SpecialOffers.GetProductsByLocation(SpecialOfferLocation.BankBoosters))
            {
                base.gameObject.SetActive(value: true);
                Add(productsByLocation.GetIAPProduct());
            }
            if (Count() > 0)
            {
                base.gameObject.SetActive(value: true);
            }
            _initialized = true;
        }
    }
}
