// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises with the products the game configured, and answers
// "unpaid": every purchase fails (PurchasingUnavailable) unless a test's own code sets UnityPurchasing.TestPurchaseApprover.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum AppStore { NotSpecified, GooglePlay, AmazonAppStore, UDP, MacAppStore, AppleAppStore, WinRT, fake }

    public class ProductDefinition
    {
        [JsonProperty] public string id { get; private set; }
        [JsonProperty] public string storeSpecificId { get; private set; }
        [JsonProperty] public ProductType type { get; private set; }
        [JsonProperty] public bool enabled { get; private set; } = true;
        [JsonConstructor] ProductDefinition() { }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type, bool enabled) : this(id, storeSpecificId, type) { this.enabled = enabled; }
        public override bool Equals(object obj) => obj is ProductDefinition d && d.id == id;
        public override int GetHashCode() => id?.GetHashCode() ?? 0;
    }

    public class ProductMetadata
    {
        [JsonProperty] public string localizedPriceString { get; private set; } = "";
        [JsonProperty] public string localizedTitle { get; private set; } = "";
        [JsonProperty] public string localizedDescription { get; private set; } = "";
        [JsonProperty] public string isoCurrencyCode { get; private set; } = "";
        [JsonProperty] public decimal localizedPrice { get; private set; }
        public ProductMetadata() { }
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        { localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice; }
    }

    public class Product
    {
        [JsonProperty] public ProductDefinition definition { get; private set; }
        [JsonProperty] public ProductMetadata metadata { get; internal set; }
        [JsonProperty] public bool availableToPurchase { get; internal set; }
        [JsonProperty] public string transactionID { get; internal set; }
        [JsonProperty] public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
        [JsonConstructor] Product() { }
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; availableToPurchase = true; }
        public override bool Equals(object obj) => obj is Product p && Equals(p.definition, definition);
        public override int GetHashCode() => definition?.GetHashCode() ?? 0;
    }

    public class ProductCollection : IEnumerable<Product>
    {
        readonly List<Product> m_Products = new List<Product>();
        internal void Add(Product p) { if (WithID(p.definition.id) == null) m_Products.Add(p); }
        public HashSet<Product> set => new HashSet<Product>(m_Products);
        public Product[] all => m_Products.ToArray();
        public Product WithID(string id) => m_Products.FirstOrDefault(p => p.definition.id == id);
        public Product WithStoreSpecificID(string id) => m_Products.FirstOrDefault(p => p.definition.storeSpecificId == id);
        public IEnumerator<Product> GetEnumerator() => m_Products.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_Ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) m_Ids[s] = id; }
        public void Add(string id, params AppStore[] stores) { foreach (var s in stores) m_Ids[s.ToString()] = id; }
        internal string SpecificIDForStore(string store, string defaultValue) => m_Ids.TryGetValue(store, out var v) ? v : defaultValue;
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_Ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class ConfigurationBuilder
    {
        readonly HashSet<ProductDefinition> m_Products = new HashSet<ProductDefinition>();
        internal IPurchasingModule Module { get; }
        ConfigurationBuilder(IPurchasingModule module) { Module = module; }
        /// <summary>
        /// The extra modules in rest are ignored here and only first is kept, unlike Unity IAP,
        /// which configures every module passed in.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder(first);
        public HashSet<ProductDefinition> products => m_Products;
        public bool useCatalogProvider { get; set; }
        /// <summary>
        /// Gives default (null) for every configuration type in this stub, unlike Unity IAP, which
        /// returns the configuration the module registered.
        /// </summary>
        public T Configure<T>() where T : IStoreConfiguration => default;
        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            var store = (Module as StandardPurchasingModule)?.StoreName ?? GooglePlay.Name;
            m_Products.Add(new ProductDefinition(id, storeIDs?.SpecificIDForStore(store, id) ?? id, type));
            return this;
        }
        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products) { foreach (var p in products) m_Products.Add(p); return this; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule s_Instance;
        public static StandardPurchasingModule Instance() => s_Instance ?? (s_Instance = new StandardPurchasingModule());
        /// <summary>
        /// The store argument is ignored and the same shared instance is returned, so appStore
        /// below stays NotSpecified whichever store was asked for.
        /// </summary>
        public static StandardPurchasingModule Instance(AppStore store) => Instance();
        public AppStore appStore => AppStore.NotSpecified;
        public bool useFakeStoreAlways { get; set; }
        internal string StoreName => Application.platform == RuntimePlatform.IPhonePlayer ? AppleAppStore.Name : GooglePlay.Name;
        /// <summary>
        /// Empty body: the module binds no store or extension here.
        /// </summary>
        public void Configure(IPurchasingBinder binder) { }
    }

    /// <summary>Entry point. The store initialises on the next frame; purchases are refused unless TestPurchaseApprover is set.</summary>
    public static class UnityPurchasing
    {
        /// <summary>Test hook: given a product id, returns a receipt to let the purchase succeed, or null to refuse it. Unset: every purchase fails.</summary>
        public static Func<string, string> TestPurchaseApprover;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new Controller(listener);
            foreach (var d in builder.products) controller.Add(d);
            EngineLoop.Post(() =>
            {
                if (controller.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(controller, controller);
            });
        }
        /// <summary>
        /// Does nothing in this stub.
        /// </summary>
        public static void ClearTransactionLog() { }

        class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener m_Listener;
            readonly ProductCollection m_Products = new ProductCollection();
            int m_Tx;
            public Controller(IStoreListener l) { m_Listener = l; }
            /// <summary>
            /// Metadata is filled locally rather than fetched from a store: the title is the
            /// product id, the price string, description and currency code are empty, and the price
            /// is 0.
            /// </summary>
            internal void Add(ProductDefinition d) => m_Products.Add(new Product(d, new ProductMetadata("", d.id, "", "", 0m)));
            public ProductCollection products => m_Products;
            /// <summary>
            /// The payload is ignored by every InitiatePurchase overload here.
            /// </summary>
            public void InitiatePurchase(Product product, string payload) => Purchase(product);
            public void InitiatePurchase(string productId, string payload) => Purchase(m_Products.WithID(productId));
            public void InitiatePurchase(Product product) => Purchase(product);
            public void InitiatePurchase(string productId) => Purchase(m_Products.WithID(productId));
            void Purchase(Product p)
            {
                EngineLoop.Post(() =>
                {
                    if (p == null) { m_Listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
                    var receipt = TestPurchaseApprover?.Invoke(p.definition.id);
                    if (string.IsNullOrEmpty(receipt)) { m_Listener.OnPurchaseFailed(p, PurchaseFailureReason.PurchasingUnavailable); return; }
                    p.receipt = receipt;
                    p.transactionID = "test-" + (++m_Tx);
                    // The PurchaseProcessingResult is discarded, so Pending keeps nothing open;
                    // ConfirmPendingPurchase below is empty, unlike Unity IAP, where a pending
                    // transaction stays unfinished until it is confirmed.
                    m_Listener.ProcessPurchase(new PurchaseEventArgs(p));
                });
            }
            public void FetchAdditionalProducts(HashSet<ProductDefinition> defs, Action successCallback, Action<InitializationFailureReason> failCallback)
            {
                foreach (var d in defs) Add(d);
                // Every definition is added without a store check and failCallback is never
                // called; success is reported on the next frame.
                EngineLoop.Post(() => successCallback?.Invoke());
            }
            public void ConfirmPendingPurchase(Product product) { }
            /// <summary>
            /// Gives default (null) for every extension type, unlike Unity IAP, which returns the
            /// active store's extension.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingBinder { }
    public interface IPurchasingModule { void Configure(IPurchasingBinder binder); }
    public interface IStoreConfiguration { }
}
