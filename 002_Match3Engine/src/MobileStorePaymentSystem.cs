/*
 * Runs in-app purchases through Unity IAP, and each purchase must pass game server validation
 * before it is confirmed to the store. InitializePaymentSystem registers the controller's mobile
 * products and starts Unity IAP, whose OnInitialized callback keeps the store controller and links
 * store products to game products. ProcessPurchase and ProcessPromotePurchase turn a receipt into
 * a payload and a deposit record, then queue them. ValidateNext sends one queued item at a time to
 * the server, and the result confirms the store purchase, refuses it or requeues it. Subclasses
 * supply the payload, the platform name and the payment method id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

public abstract class MobileStorePaymentSystem : IPaymentSystem, IStoreListener
{
    /// <summary>
    /// Static, so the controller and extensions set in OnInitialized are shared by every instance
    /// and subclass, and IsInitialized reads both of them.
    /// </summary>
    private static  IStoreController _mStoreController;
    private static IExtensionProvider _mStoreExtensionProvider;

    private Dictionary<string, UnityEngine.Purchasing.Product> _mobileProducts =
        new Dictionary<string, UnityEngine.Purchasing.Product>();

    /// <summary>
    /// Purchases waiting for server validation, in arrival order: ValidateNext takes from the
    /// front, and an Error result puts an item back at the end.
    /// </summary>
    private Queue<IAPPendingItem> _pendingItems = new Queue<IAPPendingItem>();
    private bool _isProductsInitialized;
    private IapController _iapController;
    private bool _isPurchasesRestored;

    public bool IsInitializing { get; private set; }

    /// <summary>
    /// Receipts already seen by ProcessPurchase. Entries are only ever added, so the same receipt
    /// delivered again returns Pending without queueing a second validation.
    /// </summary>
    private List<string> receivedReceipts = new List<string>();

    /// <summary>
    /// Starts validating the next queued item unless a request is already in flight.
    /// ValidatePendingItem sets _isValidatingNow and its server callback clears it, so at most one
    /// validation runs at a time.
    /// </summary>
    public void ValidateNext()
    {
        if (_isValidatingNow)
        {
            return;
        }
        
        if (_pendingItems.Count > 0)
        {
            var item = _pendingItems.Dequeue();
            ValidatePendingItem(item);
        }
    }

    /// <summary>
    /// Turns a store receipt string into the payload sent to the server; returning null makes
    /// ProcessPurchase complete the purchase with no validation.
    /// </summary>
    protected abstract string GetPayload(string receiptString);
    protected abstract string GetPlatformName();
    public abstract int GetPaymentMethodId();

    /// <summary>
    /// The controller is stored before the early return, so a repeat call still rebinds it when the
    /// store is already initialized; ignoreIsInitialized forces the catalogue to be rebuilt anyway.
    /// </summary>
    public void InitializePaymentSystem(IapController iapController, bool ignoreIsInitialized = false)
    {
        _iapController = iapController;

        if (IsInitialized() && !ignoreIsInitialized)
        {
            return;
        }

        IsInitializing = true;

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        var products = _iapController.ProductsStorage.GetProducts();

        foreach (var product in products)
        {
            // Only IAPMobileProduct entries are registered, each under its Key, with IOSKey as the
            // Apple id and GPKey as the Google Play id.
            var mobileProduct = product as IAPMobileProduct;

            if (mobileProduct != null)
            {
                builder.AddProduct(mobileProduct.Key, mobileProduct.ProductType, new IDs
                {
                    {mobileProduct.IOSKey, UnityEngine.Purchasing.AppleAppStore.Name},
                    {mobileProduct.GPKey, UnityEngine.Purchasing.GooglePlay.Name}
                });
            }
        }
        
        // Asynchronous: the result arrives later in OnInitialized or OnInitializeFailed, and both
        // clear IsInitializing.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return (_mStoreController != null && _mStoreExtensionProvider != null);
    }

    public void BuyProduct(IAPProduct iapProduct)
    {
        string productId = iapProduct.Key;

        if (IsInitialized())
        {
            var product = _mStoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The controller is told about the transaction before InitiatePurchase, whose
                // outcome arrives later in ProcessPurchase or OnPurchaseFailed.
                _iapController.SendTransaction(iapProduct);
                _mStoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public bool IsRestorePurchasesRequired()
    {
        return false;
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is attempted only on iPhone and macOS players, through the Apple extension; a
        // wait window stays open until the restore callback runs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            var waitWindow = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackgroundWindow");
            waitWindow.OpenWindow();

            Debug.Log("RestorePurchases started ...");

            var apple = _mStoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                waitWindow.CloseWindow();
                Debug.Log("RestorePurchases continuing: " + result +
                          ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            var current = Application.platform;
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + current);
        }
    }

    public IAPProduct CreateProductByStoreData(JSONNode jsonClass)
    {
        return new IAPMobileProduct(jsonClass);
    }

    public IAPProduct CreateProductBySpecialOffer(ISpecialOfferProduct specialOfferProduct)
    {
        return new IAPMobileProduct(specialOfferProduct);
    }

    public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        IsInitializing = false;
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("OnInitialized: PASS");
        }
        _mStoreController = controller;
        _mStoreExtensionProvider = extensions;
        
        // Only products the store reports as purchasable are linked to their game products through
        // MobileProductData, and products missing from storage are skipped; the controller is
        // notified after all links are made.
        foreach (var p in controller.products.all)
        {
            if (p.availableToPurchase)
            {
                var productKey = p.definition.id;

                var iapProduct = _iapController.ProductsStorage.GetItemByProductKey(productKey) as IAPMobileProduct;
                if (iapProduct != null)
                {
                    iapProduct.MobileProductData = p;
                }
            }
        }

        _iapController.OnPaymentSystemInitialized();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        IsInitializing = false;
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        var window = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackgroundWindow");
        if (window != null)
        {
            window.CloseWindow();
        }

        var iapProduct = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);

        // A user cancel and every other failure reason go to different controller callbacks, and
        // both pass an empty transaction id.
        if (failureReason == UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled)
        {
            _iapController.OnProductCancel(iapProduct, product.definition.id, string.Empty);
        }
        else
        {
            _iapController.OnProductError(iapProduct, product.definition.id, string.Empty);
        }

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    public UnityEngine.Purchasing.PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        var receipt = args.purchasedProduct.receipt;

        // Returning Pending leaves the purchase unconfirmed with the store; only ConfirmPurchase
        // confirms it, after the server accepts it.
        if (receivedReceipts.Contains(receipt))
        {
            return PurchaseProcessingResult.Pending;
        }

        receivedReceipts.Add(args.purchasedProduct.receipt);
        
        var payload = GetPayload(args.purchasedProduct.receipt);

        // A receipt with no payload is completed at once, so Unity IAP treats it as finished, and
        // nothing is queued.
        if (payload == null)
        {
            Debug.LogErrorFormat("Purchase invalid. The client tries to deceive or something does wrong");
            return PurchaseProcessingResult.Complete;
        }
        
        var depositData = CreateDepositDTO(args.purchasedProduct, payload);
        
        _pendingItems.Enqueue(new IAPPendingItem { Product = args.purchasedProduct, Payload = payload, DepositData = depositData });
        
        // ValidateNext returns at once if another item is still being validated, and this one then
        // waits in the queue.
        ValidateNext();

        if (!string.IsNullOrEmpty(args.purchasedProduct.transactionID))
        {
            var iapProduct = _iapController.ProductsStorage.GetItemByProductKey(args.purchasedProduct.definition.id);
            _iapController.OnProductPending(iapProduct, args.purchasedProduct.definition.id, args.purchasedProduct.transactionID);
        }

        return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// Follows the ProcessPurchase path for a product handed in directly, but with no
    /// duplicate-receipt check and no return value, and it records transaction status 4 instead of
    /// calling the controller's pending callback.
    /// </summary>
    public void ProcessPromotePurchase(UnityEngine.Purchasing.Product product)
    {
        if (product == null)
        {
            return;
        }
        
        var payload = GetPayload(product.receipt);

        if (payload == null)
        {
            Debug.LogErrorFormat("Purchase invalid. The client tries to deceive or something does wrong");
            return;
        }

        var depositData = CreateDepositDTO(product, payload);

        _pendingItems.Enqueue(new IAPPendingItem { Product = product, Payload = payload, DepositData = depositData  });

        ValidateNext();

        if (!string.IsNullOrEmpty(product.transactionID))
        {
            var iapProduct = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
            AddTxnResultEvent(iapProduct, 4, product.transactionID);
        }
    }

    public void ProcessPromotedPurchases()
    {
        
    }

    /// <summary>
    /// Example: a product priced 4.99 in local currency gives amount 4.99f and that currency's iso
    /// code. Gold is the game product's total coins, or 0 when storage has no such product, and
    /// level is the current Match3 level.
    /// </summary>
    private DepositDTO CreateDepositDTO(Product product, string payload)
    {
        var iapProduct = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
        DepositDTO depositData = new DepositDTO();
        depositData.level = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3Level;
        depositData.platform = GetPlatformName();
        depositData.receipt = payload;
        depositData.gold = iapProduct == null ? 0 : iapProduct.GetTotalCoinsValue();
        depositData.iso = product.metadata.isoCurrencyCode;
        depositData.amount = Convert.ToSingle(product.metadata.localizedPrice);
        
        return depositData;
    }

    /// <summary>
    /// Runs after a successful server validation. A status 1 transaction result is recorded unless
    /// this is a test validation in the Production environment; the purchase is then confirmed to
    /// the store, the controller's OnProductAuthorized runs, and analytics receive its data when an
    /// AnalyticsController exists.
    /// </summary>
    private void ConfirmPurchase(Product product, bool test = false)
    {
        var iapProduct = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);

        if (iapProduct == null)
        {
            Debug.Log("There is no product in productStorage: " + product.definition.storeSpecificId);
            return;
        }
        if (!test || ResourceManager.GetGeneralSettings().environment != GeneralSettings.Environment.Production)
        {
            AddTxnResultEvent(iapProduct, 1, product.transactionID);
        }

        var productMetaData = new MetaData
        {
            localizedPrice = product.metadata.localizedPrice.ToString(),
            currencyCode = product.metadata.isoCurrencyCode
        };

        // Confirming tells the store that the pending purchase is finished; a product missing from
        // storage returned above and stays pending.
        _mStoreController.ConfirmPendingPurchase(product);

        var analyticsData = _iapController.OnProductAuthorized(iapProduct, productMetaData, test, product);

        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            analyticsData.test = test;
            analyticsData.product = product;
            
            MonoSingleton<AnalyticsController>.Instance.TrackIAP(analyticsData);
        }
    }

    private void RefusePurchase(Product product)
    {
        var iapProduct = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);

        _iapController.OnProductRefuse(iapProduct, product.definition.id, product.transactionID);
    }

    private bool _isValidatingNow;
    
    private void ValidatePendingItem(IAPPendingItem item)
    {
        _isValidatingNow = true;
        GameServer.Instance.ValidatePurchase(item.DepositData, (res) =>
        {
            if(!ResourceManager.GetGeneralSettings().IsProductionBuild())
                Debug.Log("Server purchase validation result: " + res.ToString());
            _isValidatingNow = false;
            var waitWindow = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackgroundWindow");
            if (waitWindow)
            {
                waitWindow.CloseWindow();
            }
            // Only a success moves on to the next queued item. An Error puts the item at the end
            // of the queue to wait for the next ValidateNext call, and Failed refuses the purchase
            // without confirming it; the wait window is closed for every result.
            switch (res)
            {
                case ValidationResult.Success:
                case ValidationResult.SuccessTest:
                    ConfirmPurchase(item.Product, res == ValidationResult.SuccessTest);
                    ValidateNext();
                    break;
                case ValidationResult.Error:
                    _pendingItems.Enqueue(item);
                    break;
                case ValidationResult.Failed:
                    RefusePurchase(item.Product);
                    break;
            }
        });
    }

    /// <summary>
    /// Records a transaction result event with the game product's price, currency and internal id
    /// and the store transaction id; a null product is logged as an exception and nothing is
    /// recorded.
    /// </summary>
    private void AddTxnResultEvent(IAPProduct iapProduct, int txnStatus, string externalTxnId)
    {
        if (iapProduct == null)
        {
            Debug.LogException(new NullReferenceException("AddTxnResultEvent: iapProduct null"));
            return;
        }

        MetaData metaData = new MetaData
        {
            localizedPrice = iapProduct.GetPrice(),
            currencyCode = iapProduct.GetCurrency(),
            internalTxnId = _iapController.Internal.GetInternalId(iapProduct.Key),
            externalTxnId = externalTxnId
        };
        
        GameServer.Instance.SessionTracker.AddIAPEvent(GameServerOfflineEventType.TransactionResult, iapProduct, metaData, txnStatus);
    }

    private void PrintProduct(Product p)
    {
        Debug.Log("Item: p.availableToPurchase = " + p.availableToPurchase + " | p.hasReceipt = " + p.hasReceipt + " | p.definition.id = " + p.definition.id + " | p.definition.type = " + p.definition.type + " | p.receipt = " + p.receipt);
    }
}
