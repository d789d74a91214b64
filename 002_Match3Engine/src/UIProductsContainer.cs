/*
 * Fills once with the IAP controller's available products, keyed by product key, then runs the
 * base update; later calls do nothing.
 */
using System.Collections.Generic;

public class UIProductsContainer : UIContainer<UIProductBase, IAPProduct, string>
{
    protected bool _initialized;

    public int capacity;

    protected override string GetKey(IAPProduct origin)
    {
        return origin.Key;
    }

    public override void UpdateContainer()
    {
        if (!_initialized)
        {
            List<IAPProduct> avaliableProducts = MonoSingleton<IapController>.Instance.GetAvaliableProducts();
            for (int i = 0; i < avaliableProducts.Count; i++)
            {
                // A capacity of zero or less means no limit; a capacity of 3 keeps only the first
                // three products.
                if (capacity <= 0 || i < capacity)
                {
                    Add(avaliableProducts[i]);
                }
            }
            _initialized = true;
            base.UpdateContainer();
        }
    }
}
