// Stand-in for Unity IAP (UnityEngine.Purchasing). There is no store: initialising succeeds with the
// configured products, and every purchase fails as unpaid through IStoreListener.OnPurchaseFailed.
// Only a test's own call to TestStore.CompletePaidPurchase delivers a purchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> m_StoreToId = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                m_StoreToId[store] = id;
            }
        }

        internal string Get(string store)
        {
            string id;
            return m_StoreToId.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return m_StoreToId.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string currencyCode, decimal localizedPrice)
        {
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly Product[] m_Products;

        internal ProductCollection(Product[] products)
        {
            m_Products = products;
        }

        public Product[] all
        {
            get { return m_Products; }
        }

        public Product WithID(string id)
        {
            return m_Products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        /// <summary>
        /// The modules are ignored here; in Unity IAP they choose which store the products come
        /// from.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the GooglePlay id is read, whatever the platform; Unity IAP uses the id given
            // for the store it runs on, falling back to the product id.
            string storeId = (storeIDs == null ? null : storeIDs.Get(GooglePlay.Name)) ?? id;
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new TestStore(listener, builder.products);
            TestStore.Current = store;
            // The listener gets OnInitialized before Initialize returns, and never
            // OnInitializeFailed; Unity IAP answers later, once the store replies, and can fail.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store every UnityPurchasing.Initialize gets. No payment can be taken, so InitiatePurchase
    /// always fails with PaymentDeclined.
    /// </summary>
    public class TestStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener m_Listener;
        private readonly ProductCollection m_Products;

        /// <summary>The store made by the last UnityPurchasing.Initialize.</summary>
        public static TestStore Current { get; internal set; }

        internal TestStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            m_Listener = listener;
            // Every product is priced 0 in USD and is purchasable; in Unity IAP price and currency
            // come from the store.
            m_Products = new ProductCollection(definitions
                .Select(d => new Product(d, new ProductMetadata("USD", 0m)))
                .ToArray());
        }

        public ProductCollection products
        {
            get { return m_Products; }
        }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Purchasing: no payment taken for " + product.definition.id);
            m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>
        /// Does nothing here; in Unity IAP this finishes a pending transaction with the store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product)
        {
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Reports failure without asking any store, unlike Unity IAP, which asks the App Store
            // to restore earlier purchases.
            callback(false);
        }

        /// <summary>
        /// For tests only: delivers a paid purchase of the product to the listener, as the store
        /// would after the payment went through. Nothing else calls it.
        /// </summary>
        public PurchaseProcessingResult CompletePaidPurchase(Product product, string transactionID, string receipt)
        {
            product.transactionID = transactionID;
            product.receipt = receipt;
            return m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
