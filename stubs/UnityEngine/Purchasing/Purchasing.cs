// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. Initialize hands the configured
// products to the listener on the next frame; every purchase then fails (StandInStore.FailureReason) unless a
// test sets StandInStore.PurchasesSucceed, when ProcessPurchase gets the product with a receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    /// The switches of the stand-in store. Only a test sets them; EngineLoop.Reset puts them back.
    public static class StandInStore
    {
        /// When true, purchases succeed; by default each one fails with FailureReason.
        public static bool PurchasesSucceed;
        public static PurchaseFailureReason FailureReason = PurchaseFailureReason.PurchasingUnavailable;
        /// When set, Initialize fails with this reason.
        public static InitializationFailureReason? InitializationFailure;
        /// Purchases processed as Pending and not yet confirmed.
        public static readonly List<Product> Pending = new List<Product>();

        static StandInStore() { EngineLoop.ResetHooks += Reset; }
        static void Reset()
        {
            PurchasesSucceed = false; FailureReason = PurchaseFailureReason.PurchasingUnavailable;
            InitializationFailure = null; Pending.Clear();
        }
    }

    public enum AppStore { NotSpecified = 0, GooglePlay = 1, AppleAppStore = 2 }
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3,
        UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7
    }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
    public enum StoreSpecificPurchaseErrorCode { Unknown = 0 }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IGooglePlayStoreExtensions : IStoreExtension { }
    public interface ITransactionHistoryExtensions : IStoreExtension
    {
        PurchaseFailureDescription GetLastPurchaseFailureDescription();
        StoreSpecificPurchaseErrorCode GetLastStoreSpecificPurchaseErrorCode();
    }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void ConfirmPendingPurchase(Product product);
    }
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    /// The desktop player has no platform store: the module's store is NotSpecified.
    public class StandardPurchasingModule : IPurchasingModule
    {
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
        public AppStore appStore => AppStore.NotSpecified;
    }

    /// Store-specific ids of a product: id per store name.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) ids[s] = id; }
        internal string For(string store) => ids.TryGetValue(store, out var id) ? id : null;
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly IPurchasingModule module;
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder(IPurchasingModule module) { this.module = module; }
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder(first);
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            var store = (module as StandardPurchasingModule)?.appStore.ToString();
            products.Add(new ProductDefinition(id, (store == null ? null : storeIDs?.For(store)) ?? id, type));
            return this;
        }
    }

    public class PayoutDefinition
    {
        public string typeString { get; } = "";
        public string subtype { get; } = "";
        public double quantity { get; }
        public string data { get; } = "";
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public bool enabled => true;
        public IEnumerable<PayoutDefinition> payouts => new PayoutDefinition[0];
    }

    /// The store gives no titles or prices: a product's title is its id, its price 0 with no currency.
    public class ProductMetadata
    {
        internal ProductMetadata(string title) { localizedTitle = title; }
        public string localizedTitle { get; }
        public string localizedDescription => "";
        public string isoCurrencyCode => "";
        public decimal localizedPrice => 0m;
        public string localizedPriceString => localizedPrice.ToString();
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(definition.id); }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(IEnumerable<Product> products) { this.products = products.ToArray(); }
        public Product[] all => products;
        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public class PurchaseFailureDescription
    {
        internal PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message)
        {
            this.productId = productId; this.reason = reason; this.message = message;
        }
        public string productId { get; }
        public PurchaseFailureReason reason { get; }
        public string message { get; }
    }

    public static class UnityPurchasing
    {
        /// Answers the listener on the next frame: OnInitialized with the builder's products, or OnInitializeFailed
        /// when StandInStore.InitializationFailure is set.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            EngineLoop.Post(() =>
            {
                if (StandInStore.InitializationFailure is InitializationFailureReason reason) listener.OnInitializeFailed(reason);
                else
                {
                    var store = new Store(listener, builder.products.Select(d => new Product(d)));
                    listener.OnInitialized(store, store);
                }
            });
        }

        sealed class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions, ITransactionHistoryExtensions
        {
            readonly IStoreListener listener;
            PurchaseFailureDescription lastFailure;
            internal Store(IStoreListener listener, IEnumerable<Product> products) { this.listener = listener; this.products = new ProductCollection(products); }

            public ProductCollection products { get; }
            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
            public PurchaseFailureDescription GetLastPurchaseFailureDescription() => lastFailure;
            public StoreSpecificPurchaseErrorCode GetLastStoreSpecificPurchaseErrorCode() => StoreSpecificPurchaseErrorCode.Unknown;

            public void InitiatePurchase(Product product, string payload)
            {
                EngineLoop.Post(() =>
                {
                    var reason = product == null ? PurchaseFailureReason.ProductUnavailable
                        : StandInStore.Pending.Contains(product) ? PurchaseFailureReason.ExistingPurchasePending
                        : StandInStore.PurchasesSucceed ? (PurchaseFailureReason?)null : StandInStore.FailureReason;
                    if (reason is PurchaseFailureReason r)
                    {
                        lastFailure = new PurchaseFailureDescription(product?.definition.id, r, "Purchase failed: " + r);
                        listener.OnPurchaseFailed(product, r);
                        return;
                    }
                    product.transactionID = Guid.NewGuid().ToString("N");
                    product.receipt = JsonSerializer.Serialize(new { Store = "StandInStore", TransactionID = product.transactionID, Payload = payload });
                    if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending) StandInStore.Pending.Add(product);
                });
            }

            public void ConfirmPendingPurchase(Product product) => StandInStore.Pending.Remove(product);
        }
    }
}
