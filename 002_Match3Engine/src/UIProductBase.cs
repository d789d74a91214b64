/*
 * Shows the coin amount and price of one purchasable product and starts its purchase on click.
 * Clicking registers this object as an event handler before buying, and SendTransaction records
 * whether the player was already a depositor. ResultTransaction reports the outcome to analytics
 * and unregisters the handler once the result is final.
 */
using System.Globalization;
using Assets.Scripts.Core;
using IAP;
using TMPro;
using UnityEngine;

public class UIProductBase : UIObject<IAPProduct>, IPaymentHandler, IEventHandler
{
    /// <summary>
    /// Groups thousands with a space, so 1500000 coins formatted with N0 shows as "1 500 000".
    /// </summary>
    public static readonly NumberFormatInfo PROVIDER = new NumberFormatInfo
    {
        NumberGroupSeparator = " "
    };

    public static readonly string COINS_FORMAT = "N0";

    public static readonly string PRICE_FORMAT = "{0} {1}";

    public TMP_Text coinsTextElement;

    public TMP_Text priceTextElement;

    protected bool isBeforeDepositor;

    protected override void OnOriginSet()
    {
        coinsTextElement.text = Origin.RewardsList.GetCoinsReward().GetAmount().ToString(COINS_FORMAT, PROVIDER);
        priceTextElement.text = string.Format(PRICE_FORMAT, Origin.GetPrice(), Origin.GetCurrency());
    }

    public virtual void OnButtonClick()
    {
        EventManager.AddHandler(this);
        MonoSingleton<IapController>.Instance.BuyProductID(Origin);
    }

    public void SendTransaction(IAPProduct iapProduct)
    {
        isBeforeDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();
    }

    public virtual void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
    {
        if (iapProduct.Key != Origin.Key)
        {
            return;
        }
        // The first-deposit flag sent to analytics is true only when the purchase is authorized
        // and the player was not a depositor before it.
        bool flag = result == TXN_RESULT.Authorized;
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            UIPackBankPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIPackBankPopup>("BankPopup");
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.bankPurchaseData.SetData(purchaseName, iapProduct.PriceUSD, MonoSingleton<GameController>.Instance.SpecialOffers.IsOfferAvailable, MonoSingleton<GameController>.Instance.SpecialOffers.GetTimeToEnd(), !window.IsForceOpen, window.IsAllVisible, MonoSingleton<IapController>.Instance.CurrentSourceTypeID, MonoSingleton<IapController>.Instance.CurrentSourceID, result.ToString(), (!isBeforeDepositor) ? flag : false);
            MonoSingleton<AnalyticsController>.Instance.BankPurchase();
        }
        // The handler stays registered while the result is pending and is removed on any other
        // result.
        if (result != TXN_RESULT.Pending)
        {
            EventManager.RemoveHandler(this);
        }
    }
}
