// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists the configured products and answers every purchase unpaid (cancelled) unless a test sets UnityPurchasing.PayPurchases.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
    public enum PurchaseFailureReason { PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3, UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7 }
    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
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

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice;
        }
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Every product gets the same metadata, a $0.99 USD price with its id as title and
            // description; the real store fills these from its product details.
            metadata = new ProductMetadata("$0.99", definition.id, definition.id, "USD", 0.99m);
            availableToPurchase = true;
        }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }
        public Product[] all { get { return products; } }
        public HashSet<Product> set { get { return new HashSet<Product>(products); } }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
        public Product WithStoreSpecificID(string id) { return products.FirstOrDefault(p => p.definition.storeSpecificId == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        /// <summary>
        /// The modules are ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Any(p => p.id == id)) products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Test switch: when true, InitiatePurchase completes the purchase (ProcessPurchase with a receipt); when false (default) it fails with UserCancelled.</summary>
        public static bool PayPurchases;
        /// <summary>The last store made by Initialize (tests can read its purchases).</summary>
        public static StandInStore Store { get; private set; }

        /// <summary>Answers at once with OnInitialized: every configured product is listed and available.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store = new StandInStore(listener, builder.products.Select(d => new Product(d)).ToArray());
            listener.OnInitialized(Store, Store);
        }
    }

    /// <summary>The stand-in store controller: records purchases and confirmations.</summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;
        int nextTx = 1;
        public readonly List<string> Initiated = new List<string>();
        public readonly List<string> Confirmed = new List<string>();

        internal StandInStore(IStoreListener listener, Product[] products) { this.listener = listener; this.products = new ProductCollection(products); }
        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product) { InitiatePurchase(product, ""); }
        public void InitiatePurchase(string productId, string payload) { InitiatePurchase(products.WithID(productId), payload); }
        public void InitiatePurchase(Product product, string payload)
        {
            // availableToPurchase is not checked, unlike Unity IAP, which fails such a purchase
            // with ProductUnavailable.
            if (product == null) return;
            Initiated.Add(product.definition.id);
            // The store's dialog takes the screen: the app is paused until the player is back.
            EngineLoop.Pause(true);
            EngineLoop.Pause(false);
            // The listener's failure or ProcessPurchase callback runs before InitiatePurchase
            // returns; in Unity IAP it comes later, after the store answers.
            if (!UnityPurchasing.PayPurchases) { listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }
            product.transactionID = "standin-" + (nextTx++);
            product.receipt = JsonUtility.ToJson(new Receipt { Store = "StandIn", TransactionId = product.transactionID, Payload = payload ?? "" });
            // The returned result is ignored: Complete does not finish the transaction, and only
            // ConfirmPendingPurchase records it and clears the receipt and transaction id.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
        public void ConfirmPendingPurchase(Product product)
        {
            if (product == null) return;
            Confirmed.Add(product.definition.id);
            product.receipt = null;
            product.transactionID = null;
        }

        [Serializable]
        class Receipt { public string Store; public string TransactionId; public string Payload; }
    }
}
