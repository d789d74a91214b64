/*
 * Bank pack tile. It shows the pack only if an icon is named after its product key, then fills the
 * coin and price texts. When a bank special offer exists for that key, it shows a discount widget
 * instead of the price and buys the offer's product on click.
 */
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;

public class UIPack : UIProductBase
{
    public Transform[] icons;

    private StoreSpecialOffer _storeSpecialOffer;
    [SerializeField] private UIProductDiscount _productDiscount;

    protected override void OnOriginSet()
    {
        if (icons.Any(s => s.name == Origin.Key))
        {
            Transform icon = icons.FirstOrDefault(s => s.name == Origin.Key);

            this.InstantiateClone<Transform>(icon, transform, Sibling.SetAsFirstSibling);
            // A space group separator with N0 gives whole coins grouped in thousands, e.g. 1500000
            // becomes "1 500 000".
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo()
            {
                NumberGroupSeparator = " "
            };
            coinsTextElement.text = Origin.RewardsList.GetCoinsReward().GetAmount().ToString("N0", numberFormat);
            priceTextElement.text =
                Origin.GetPrice() + " " +
                Origin.GetCurrency();

            _storeSpecialOffer = MonoSingleton<GameController>.Instance.SpecialOffers
                .GetBankSpecialOffer(Origin.Key);
            UpdateDiscount();
        }
        else
        {
            // Without a matching icon the whole tile is hidden rather than shown blank.
            gameObject.SetActive(false);
        }
    }

    public override void OnButtonClick()
    {
        if (_storeSpecialOffer != null)
        {
            // Only the special-offer path registers this tile with the event manager before
            // buying.
            EventManager.AddHandler(this);
            IAPProduct productForSpecial = MonoSingleton<IapController>.Instance.ProductsStorage
                .GetItemByProductKey(_storeSpecialOffer.GetProductKey());
            MonoSingleton<IapController>.Instance.BuyProductID(productForSpecial);
        }
        else
        {
            MonoSingleton<IapController>.Instance.BuyProductID(Origin);
        }
    }

    private void UpdateDiscount()
    {
        // Looks the offer up again instead of reading the cached field; the discount widget and
        // the plain price are shown mutually exclusively.
        StoreSpecialOffer offer =
            MonoSingleton<GameController>.Instance.SpecialOffers.GetBankSpecialOffer(Origin.Key);
        if (offer != null)
        {
            _productDiscount.gameObject.SetActive(true);
            _productDiscount.SetDiscount(offer);
            priceTextElement.gameObject.SetActive(false);
        }
        else
        {
            _productDiscount.gameObject.SetActive(false);
            priceTextElement.gameObject.SetActive(true);
        }
    }
}
