/*
 * Shows one in-app purchase product: an icon matched by sprite name to the product key, the coin
 * amount, the price, and an optional discount panel. If the bank has a special offer for this key,
 * the discount panel replaces the plain price. A purchase then buys the offer's product instead of
 * Origin. A purchase goes ahead only when IapController's payment system initializes; otherwise a
 * lost-connection popup opens.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIProduct : UIObject<IAPProduct>
{
    public Image iconImage;
    public TMP_Text coinsTextElement;
    public TMP_Text priceTextElement;
    public Sprite[] icons;

    [SerializeField]
    private UIProductDiscount _productDiscount;

    private StoreSpecialOffer _storeSpecialOffer;

    protected override void OnOriginSet()
    {
        // FirstOrDefault leaves the sprite null when no icon's name equals the key.
        iconImage.sprite = icons.FirstOrDefault(s => s.name == Origin.Key);

        // Groups thousands with a space and N0 drops decimals, so 1500000 coins reads "1 500 000".
        var nfi = new System.Globalization.NumberFormatInfo();
        nfi.NumberGroupSeparator = " ";

        coinsTextElement.text = Origin.RewardsList.GetCoinsReward().GetAmount().ToString("N0", nfi);
        priceTextElement.text = Origin.GetPrice() + " " + Origin.GetCurrency();
        
        _storeSpecialOffer = MonoSingleton<GameController>.Instance.SpecialOffers.GetBankSpecialOffer(Origin.Key);
        UpdateDiscount();
    }

    public void OnButtonClick()
    {
        OnButtonClickResult(true);
    }
 

    private void SwitchWaitLoadingWindow(bool callbackArg)
    {
        var waitWindowProcess = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackgroundWindow");

        if (waitWindowProcess.IsWindowCompletelyClosed()) waitWindowProcess.OpenWindow();
        else waitWindowProcess.CloseWindow();
    }

    private void OnButtonClickResult(bool result)
    {
        // The payment system check runs first and OnButtonClick always passes true, so
        // initialization alone decides between buying and the popup.
        if (MonoSingleton<IapController>.Instance.TryInitializePaymentSystem() && result != false)
        {
            if (_storeSpecialOffer != null)
            {
                var offerProduct = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(_storeSpecialOffer.GetProductKey());
                MonoSingleton<IapController>.Instance.BuyProductID(offerProduct);
            }
            else
            {
                MonoSingleton<IapController>.Instance.BuyProductID(Origin);
            }
        }
        else
        {
            ShowLostConnectionPopup();
        }
    }

    private void ShowLostConnectionPopup()
    {
        var lostConnectionPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection");
        lostConnectionPopup.OpenPopupWaitForIAPInitialized(x => {});
    }

    private void UpdateDiscount()
    {
        var specialOffer = MonoSingleton<GameController>.Instance.SpecialOffers.GetBankSpecialOffer(Origin.Key);
        if (specialOffer != null)
        {
            // The discount panel shows its own old and new prices, so the plain price text is
            // hidden.
            _productDiscount.gameObject.SetActive(true);
            _productDiscount.SetDiscount(specialOffer);
            priceTextElement.gameObject.SetActive(false);
        }
        else
        {
            _productDiscount.gameObject.SetActive(false);
            priceTextElement.gameObject.SetActive(true);
        }
    }
}
