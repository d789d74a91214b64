/*
 * Runs in-app purchases through one singleton. Init builds the transaction helper, payment system
 * and product storage, then loads bank products from a JSON resource. Initializing the payment
 * system first adds special offer products. A forced initialization asked for during an
 * initialization in progress is held back and run from OnPaymentSystemInitialized. An authorized
 * purchase grants its rewards, records currency and booster balances before and after for
 * analytics, saves the payment on the server, adds it to the purchase history, refreshes offers
 * and raises OnProductPurchasedEvent. Refused, pending, error and cancel results are only
 * broadcast to IPaymentHandler listeners through EventManager.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using IAP;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using Match3Engine;
using EventManager = Assets.Scripts.Core.EventManager;

/// <summary>
/// Контроллер обработки внутриигровых покупок.
/// </summary>
public class IapController : MonoSingleton<IapController>
{
    #region properties
    public IAPProductsStorage ProductsStorage { get; private set; }
    public IPaymentSystem PaymentSystem { get; private set; }
    public bool IsAdditionalProductsInitialized { get; private set; }
    /// <summary>
    /// Set when ForceInitializePaymentSystem is called while PaymentSystem.IsInitializing is true.
    /// OnPaymentSystemInitialized then clears it and runs the forced initialization.
    /// </summary>
    private bool _isForceInitRequestDelayed;
    /// <summary>
    /// Set to true in OnPaymentSystemInitialized, after any delayed forced initialization has been
    /// started.
    /// </summary>
    public bool IsInit;
    /// <summary>
    /// Set to true in the resource-based ReadProductsData before its loop adds any product.
    /// </summary>
    public bool IsProductsInitialized { get; private set; }
    
    /// <summary>
    /// Событие, срабатывает при успешной покупке. Параметр - купленный продукт
    /// </summary>
    public event Action<IAPProduct> OnProductPurchasedEvent;
    
    /// <summary>
    /// Внутренние сущности для обработки транзакций на сервер
    /// </summary>
    public IAPInternal Internal { get; private set; }

    #endregion

    #region game variables
    
    /// <summary>
    /// Invoked last in OnPaymentSystemInitialized, after IsInit is set and the special offer
    /// notification is updated.
    /// </summary>
    public System.Action OnIapSystemInitialized;
    
    /// <summary>
    /// ID источника покупки. Является не обязательным, используется спициально для событий источника покупки в Match3 play
    /// </summary>
    public string CurrentSourceID { get; set; }
    
    /// <summary>
    /// Основной источник покупки
    /// </summary>
    public string CurrentSourceTypeID { get; set; }

    /// <summary>
    /// The three source IDs are read when a purchase is authorized and copied into TrackBuyIAPData
    /// and the coin analytics, so they must be set before the purchase completes.
    /// </summary>
    public string CurrentLevelSourceTypeID { get; set; }
    #endregion

    #region analytics

    /// <summary>
    /// Filled by SendTransaction just before a purchase is sent. preDepositor holds the opposite of
    /// IAPHistory.IsDepositor() at that moment.
    /// </summary>
    private bool preDepositor;
    private Dictionary<int, int> preCurrency = new Dictionary<int, int>();
    private Dictionary<BoosterType, int> preBoosters = new Dictionary<BoosterType, int>();
    #endregion

    #region initialization

    /// <summary>
    /// PaymentSystem and ProductsStorage must be created before ReadProductsData, which builds each
    /// product through PaymentSystem.CreateProductByStoreData and stores it in ProductsStorage.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        Internal = new IAPInternal();
        PaymentSystem = new GoogleSStorePaymentSystem();
        ProductsStorage = new IAPProductsStorage();
        ReadProductsData();
    }
    

    /// <summary>
    /// Инициализация Плагина Unity IAP
    /// </summary>
    public void InitializePaymentSystem()
    {
        // Special offer products are added to ProductsStorage before the payment system is
        // initialized, on every call.
        ReadSpecialOffers();

        PaymentSystem.InitializePaymentSystem(this, false);
    }

    /// <summary>
    /// Принудительная инициализация Unity. Используется при наличии проблем соединения
    /// </summary>
    public void ForceInitializePaymentSystem()
    {
        ReadSpecialOffers();

        // If an initialization is already running, the forced request is only remembered. For
        // example, a forced call during a normal initialization sets the flag, and
        // OnPaymentSystemInitialized starts the forced initialization once the first one reports
        // completion.
        _isForceInitRequestDelayed = PaymentSystem.IsInitializing;

        if (!_isForceInitRequestDelayed)
        {
            PaymentSystem.InitializePaymentSystem(this, true);
        }
    }

    #endregion
    
    #region products and balance
    
    /// <summary>
    /// Чтение данных о продуктах из файла. Файл генерирует сервер.
    /// </summary>
    private void ReadProductsData()
    {
        TextAsset productsData = ResourceManager.GetProductData();
        JSONNode productsDataJSON = new JSONNode();
        productsDataJSON = JSON.Parse(productsData.text);

        IsProductsInitialized = true;
        // Each element of the "ProductsData" array is turned into an IAPProduct by the payment
        // system and stored as a bank product.
        for (int i = 0; i < productsDataJSON["ProductsData"].Count; i++)
        {
            JSONClass product = productsDataJSON["ProductsData"][i].AsObject;
            IAPProduct phProduct = PaymentSystem.CreateProductByStoreData(product);
            ProductsStorage.AddBankProduct(phProduct); 
        }
    }

    /// <summary>
    /// Чтение данных о продуктах из JSON-строки.
    /// </summary>
    private void ReadProductsData(string productsJson, UnityAction<IAPProduct> action = null)
    {
        // Same parsing as the resource overload, but nothing is stored here: each product is
        // passed to the optional action through EventHelper.SafeCall.
        JSONNode productsDataJSON = new JSONNode();
        productsDataJSON = JSON.Parse(productsJson);

        for (int i = 0; i < productsDataJSON["ProductsData"].Count; i++)
        {
            JSONClass product = productsDataJSON["ProductsData"][i].AsObject;
            IAPProduct phProduct = PaymentSystem.CreateProductByStoreData(product);
            EventHelper.SafeCall(action, phProduct);
        }
    }

    private void ReadSpecialOffers()
    {
        // Each special offer from GameController.SpecialOffers is turned into a product by the
        // payment system and added to the storage as a special offer product.
        IEnumerable<ISpecialOfferProduct> specialOffers = MonoSingleton<GameController>.Instance.SpecialOffers.GetSpecialOffersProducts();
        foreach (var offer in specialOffers) {
			IAPProduct phProduct = PaymentSystem.CreateProductBySpecialOffer(offer);
            ProductsStorage.AddSpecialOfferProduct(phProduct); 
        }
	}
    
    public void ReadAdditionalProductsData()
    {
        TextAsset productsData = 
            MonoSingleton<AssetBundlesLoader>.Instance.GetAdditionalProductsData(null, "AdditionalStoreProductsData");
        // Products from the asset bundle text go to ProductsStorage.AddAdditionalProduct. The flag
        // is set only after all of them are added.
        ReadProductsData(productsData.text, ProductsStorage.AddAdditionalProduct);
        IsAdditionalProductsInitialized = true;
    }
   

    #endregion

    #region controller

    public bool IsInitialized()
    {
        return PaymentSystem.IsInitialized();
    }

    /// <summary>
    /// Покупка внутриигрового продукта
    /// </summary>
    public void BuyProductID(IAPProduct iapProduct)
    {
        PaymentSystem.BuyProduct(iapProduct);
    }

    /// <summary>
    /// Восстановление покупок пользователя
    /// </summary>
    public void RestorePurchases()
    {
        PaymentSystem.RestorePurchases();
    }
    
    /// <summary>
    /// Инициализация платёжной системы завершена
    /// </summary>
    public void OnPaymentSystemInitialized()
    {
        // Runs the forced initialization that was held back while the earlier one was in progress.
        if (_isForceInitRequestDelayed)
        {
            _isForceInitRequestDelayed = false;
            PaymentSystem.InitializePaymentSystem(this, true);
        }

        IsInit = true;
        
        MonoSingleton<GameController>.Instance.SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
        
        OnIapSystemInitialized?.Invoke();
    }

    /// <summary>
    /// Получить список покупок, доступных пользователю
    /// </summary>
    /// <returns></returns>
    public List<IAPProduct> GetAvaliableProducts()
    {
        return ProductsStorage.GetBankProducts();
    }
    
    /// <summary>
    /// Запись о покупки в истории покупок игрока
    /// </summary>
    public TrackBuyIAPData OnProductAuthorized(IAPProduct iapProduct, MetaData metaData, bool test, Product product = null)
    {
        TrackBuyIAPData analyticsData = null;
        if (iapProduct == null)
        {
            return analyticsData;
        }
        int match3Level = MonoSingleton<GameController>.Instance.GetMatch3Level();
        // The currency is copied into a new dictionary, so granting rewards below does not change
        // this snapshot.
        Dictionary<int, int> preCurrency = new Dictionary<int, int>(StorageController.Instance.Progress.Currency);
        Dictionary<BoosterType, int> preBoosters = MonoSingleton<GameController>.Instance.GetBoosters();
        
        iapProduct.RewardsList.ReceiveAllRewards(RewardSourceType.Purchase);
        Dictionary<int, int> postCurrency = new Dictionary<int, int>(StorageController.Instance.Progress.Currency);
        Dictionary<BoosterType, int> postBoosters = MonoSingleton<GameController>.Instance.GetBoosters();

        analyticsData = new TrackBuyIAPData
        {
            iapProduct = iapProduct,
            price = iapProduct.PriceUSD,
            purchaseName = product.definition.id,
            transactionId = product.transactionID,
            internalTransactionId = Internal.GetInternalId(iapProduct.Key),
            itemId = CurrentSourceID,
            sourceTypeId = CurrentSourceTypeID,
            levelSourceTypeId = CurrentLevelSourceTypeID,
            preCurrencyBalance = preCurrency,
            postCurrencyBalance = postCurrency,
            preBoosterBalance = preBoosters,
            postBoosterBalance = postBoosters,
            levelId = match3Level
        };

        MonoSingleton<AnalyticsController>.Instance.TrackReward(iapProduct.RewardsList, iapProduct.HistoryKey, "iap", CurrentSourceTypeID);
        // Sends one coins-received event for each CoinsReward in the product, with that reward's
        // amount.
        for (int i = 0; i < iapProduct.RewardsList.Rewards.Count; i++)
        {
            if (iapProduct.RewardsList.Rewards[i] is CoinsReward reward)
            {
                MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(iapProduct.RewardsList.Rewards[i].GetAmount(), 
                    new TrackCoinsData(analyticsData.sourceTypeId, "iap", analyticsData.levelSourceTypeId));
            }
        }
        OnProductAuthorized(iapProduct, metaData, product, test, false);
        
        
        GuruTraffSDK.GuruTraff.PurchaseEvent(product);
        return analyticsData;
    }
        
    /// <summary>
    /// Запись о покупки в истории покупок игрока
    /// </summary>
    public void OnProductAuthorized(IAPProduct iapProduct, MetaData metaData, Product product, bool test, bool applyReward = true)
    {
        if (iapProduct != null) 
        {
            if (applyReward)
            {
                iapProduct.RewardsList.ReceiveAllRewards(RewardSourceType.Purchase);
            }
            ResultTransaction(iapProduct, TXN_RESULT.Authorized, 
                product.definition.id,
                product.transactionID,
                test || ResourceManager.GetGeneralSettings().environment != GeneralSettings.Environment.Production);
	        // The USD price is formatted with the invariant culture, so 4.99 is sent as "4.99"
	        // whatever the device locale.
	        MonoSingleton<Assets.Scripts.Server.Server>.Instance.SaveMoney(iapProduct.Key, metaData.localizedPrice, metaData.currencyCode, iapProduct.PriceUSD.ToString(System.Globalization.CultureInfo.InvariantCulture));
            MonoSingleton<StorageController>.Instance.IAPHistory.AddNewPurchase(iapProduct.HistoryKey, iapProduct.PriceUSD, 
                iapProduct.OfferVersion, true);
            MonoSingleton<GameController>.Instance.SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
            MonoSingleton<GameController>.Instance.SpecialOffers.UpdateBankOffersAfterBuy();
            
            // An exception thrown by a subscriber is logged and is not passed on to the caller.
            try {
                OnProductPurchasedEvent?.Invoke(iapProduct);
            } catch (Exception e) {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// Closes the bank popup if it is showing, opens the thank-you popup and closes it after 20
    /// seconds with a DOTween delayed call.
    /// </summary>
    public void ShowThankForPurchaseWindow() 
    {
        WebGLUtils.AppFocus();
        var bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow("BankPopup");
        if (bankPopup.CurrentState == UIBaseWindow.ItemState.Showing) {
            bankPopup.CloseWindow();
        }
		var thanksForPurchasePopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIThanksForPurchasePopup>("ThanksForPurchasePopup");

		thanksForPurchasePopup.OpenPopup((x) => {}, false);
		DOVirtual.DelayedCall(20, () => { thanksForPurchasePopup.CloseWindow(); });
	}

    /// <summary>
    /// Returns true at once if the payment system is already initialized. Otherwise it starts
    /// initialization and returns what IsInitialized() reports right after.
    /// </summary>
    public bool TryInitializePaymentSystem()
    {
        if (PaymentSystem.IsInitialized())
        {
            return true;
        }
        InitializePaymentSystem();

        return PaymentSystem.IsInitialized();
    }
    #endregion
    #region events

    /// <summary>
    /// Each outcome handler passes the result to ResultTransaction with its own TXN_RESULT value,
    /// and test is always false.
    /// </summary>
    public void OnProductRefuse(IAPProduct iapProduct, string purchaseName, string paymentId)
    {
        ResultTransaction(iapProduct, TXN_RESULT.Refused, purchaseName, paymentId, false);
    }

    public void OnProductPending(IAPProduct iapProduct, string purchaseName, string paymentId)
    {
        ResultTransaction(iapProduct, TXN_RESULT.Pending, purchaseName, paymentId, false);
    }

    public void OnProductError(IAPProduct iapProduct, string purchaseName, string paymentId)
    {
        ResultTransaction(iapProduct, TXN_RESULT.Error, purchaseName, paymentId, false);
    }

    public void OnProductCancel(IAPProduct iapProduct, string purchaseName, string paymentId)
    {
        ResultTransaction(iapProduct, TXN_RESULT.Canceled, purchaseName, paymentId, false);
    }


    #endregion

    #region analytics
    
    /// <summary>
    /// Takes the balance and depositor snapshots first, then asks every IPaymentHandler to send the
    /// transaction.
    /// </summary>
    public void SendTransaction(IAPProduct iapProduct)
    {    
        preCurrency = new Dictionary<int, int>(StorageController.Instance.Progress.Currency);
        preBoosters = MonoSingleton<GameController>.Instance.GetBoosters();
        preDepositor = !StorageController.Instance.IAPHistory.IsDepositor();
        EventManager.Notify<IAP.IPaymentHandler>((x) => x.SendTransaction(iapProduct));
    }
    
    private void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
    {
        // Broadcasts the result to every registered IAP.IPaymentHandler.
        EventManager.Notify<IAP.IPaymentHandler>((x) => x.ResultTransaction(iapProduct, result, purchaseName, paymentId, test));
    }

    #endregion
}
