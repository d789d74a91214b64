/*
 * Fills the container once from IapController's available products, but only after that controller
 * exists and reports IsInit, then recalculates the layout.
 */
using Assets.Scripts.Core;

public class UINewProductsContainer : UIProductsContainer
{
    public override void UpdateContainer()
    {
        if (MonoSingleton<IapController>.HasInstance)
        {
            if (!MonoSingleton<IapController>.Instance.IsInit)
                return;
        }
        else
        {
            return;
        }

        if (_initialized)
            return;

        var products = MonoSingleton<IapController>.Instance.GetAvaliableProducts();
        for (var i = 0; i < products.Count; i++)
        {
            // A positive capacity caps the count: capacity 3 with 5 products adds indices 0 to 2.
            // Zero adds all.
            if (capacity > 0 && i >= capacity)
                continue;
                
            Add(products[i]);
        }

        _initialized = true;

        if (layout)
        {
            layout.CalculateLayout();
        }
    }
}
