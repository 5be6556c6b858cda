// Stand-in for the billing SDKs (Unity IAP's UnityEngine.Purchasing, EasyStoreKit, IAPC.Android.Core):
// one stand-in store with the prices of catalogue.txt. It answers on the next frame and UNPAID: every
// purchase is declined, nothing is owned. Only a test's own call to StubStore changes that.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed in are ignored and every call gives a new empty builder, unlike Unity
        /// IAP, where the builder is set up from the given purchasing module, which picks the store
        /// and its configuration.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }

        public ProductMetadata(decimal price, string currency)
        {
            localizedPrice = price;
            isoCurrencyCode = currency;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }

        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = available;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public static class UnityPurchasing
    {
        // Answers on the next frame: OnInitialized with the builder's products (those missing from the
        // catalogue are not available), or OnInitializeFailed when none is available or the store is offline.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<ProductDefinition> definitions = builder.products.ToList();
            EngineLoop.NextFrame(() =>
            {
                if (StubStore.Offline)
                {
                    Console.WriteLine("Store: cannot connect");
                    listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                    return;
                }
                Product[] products = definitions.Select(StubStore.MakeProduct).ToArray();
                int available = products.Count(p => p.availableToPurchase);
                if (available == 0)
                {
                    Console.WriteLine("Store: no products available");
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Console.WriteLine("Store: ready, " + available + " of " + products.Length + " products available");
                StoreController controller = new StoreController(listener, new ProductCollection(products));
                listener.OnInitialized(controller, controller);
            });
        }
    }

    class StoreController : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;
        bool purchasing;

        public ProductCollection products { get; }

        public StoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (purchasing)
            {
                EngineLoop.NextFrame(() => Fail(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            purchasing = true;
            EngineLoop.NextFrame(() =>
            {
                purchasing = false;
                Product known = product == null ? null : products.WithID(product.definition.id);
                PurchaseFailureReason? failure = StubStore.Offline ? PurchaseFailureReason.PurchasingUnavailable
                    : known == null || !known.availableToPurchase ? PurchaseFailureReason.ProductUnavailable
                    : !StubStore.ApprovePayments ? PurchaseFailureReason.PaymentDeclined
                    : (PurchaseFailureReason?)null;
                if (failure != null)
                {
                    Fail(product, failure.Value);
                    return;
                }
                if (known.definition.type != ProductType.Consumable) StubStore.owned.Add(known.definition.id);
                Console.WriteLine("Store: " + known.definition.id + " bought");
                // The PurchaseProcessingResult that ProcessPurchase returns is ignored here, so a
                // Pending answer is never delivered again, unlike Unity IAP, which keeps a pending
                // purchase and hands it to ProcessPurchase again until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(known));
            });
        }

        void Fail(Product product, PurchaseFailureReason reason)
        {
            Console.WriteLine("Store: purchase of " + product?.definition.id + " failed: " + reason);
            listener.OnPurchaseFailed(product, reason);
        }
    }

    // The stand-in store's state. ApprovePayments, Offline and MarkOwned are for tests only:
    // nothing in the stubs, the host or the game calls them.
    public static class StubStore
    {
        public static bool ApprovePayments;
        public static bool Offline;
        internal static readonly HashSet<string> owned = new HashSet<string>();
        static Dictionary<string, ProductMetadata> catalogue;

        public static void MarkOwned(string id) { owned.Add(id); }

        internal static Product MakeProduct(ProductDefinition definition)
        {
            catalogue ??= LoadCatalogue();
            return catalogue.TryGetValue(definition.id, out ProductMetadata metadata)
                ? new Product(definition, metadata, true)
                : new Product(definition, new ProductMetadata(0m, null), false);
        }

        internal static bool InCatalogue(string id)
        {
            catalogue ??= LoadCatalogue();
            return id != null && catalogue.ContainsKey(id);
        }

        static Dictionary<string, ProductMetadata> LoadCatalogue()
        {
            Dictionary<string, ProductMetadata> products = new Dictionary<string, ProductMetadata>();
            string path = Path.Combine(AppContext.BaseDirectory, "catalogue.txt");
            if (!File.Exists(path))
            {
                Console.WriteLine("Store: no catalogue at " + path);
                return products;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 3 || parts[0].StartsWith("#")) continue;
                products[parts[0]] = new ProductMetadata(decimal.Parse(parts[1], CultureInfo.InvariantCulture), parts[2]);
            }
            return products;
        }
    }
}

public delegate void TransactionPurchasedEventHandler(string productIdentifier);
public delegate void TransactionFailedEventHandler(string productIdentifier, string errorMessage);
public delegate void TransactionCancelledEventHandler(string productIdentifier);
public delegate void TransactionRestoredEventHandler(string productIdentifier);
public delegate void RestoreCompletedEventHandler();
public delegate void RestoreFailedEventHandler(string errorMessage);

// EasyStoreKit on the same stand-in store: answers on the next frame through its events.
public static class EasyStoreKit
{
#pragma warning disable CS0067 // the stand-in reports a declined payment as failed, never as cancelled
    public static event TransactionPurchasedEventHandler transactionPurchasedEvent;
    public static event TransactionFailedEventHandler transactionFailedEvent;
    public static event TransactionCancelledEventHandler transactionCancelledEvent;
    public static event TransactionRestoredEventHandler transactionRestoredEvent;
    public static event RestoreCompletedEventHandler restoreCompletedEvent;
    public static event RestoreFailedEventHandler restoreFailedEvent;
#pragma warning restore CS0067

    public static bool CanMakePayments() { return true; }

    public static void BuyProductWithIdentifier(string productIdentifier, int quantity)
    {
        EngineLoop.NextFrame(() =>
        {
            string error = StubStore.Offline ? "cannot connect to the store"
                : !StubStore.InCatalogue(productIdentifier) ? "unknown product"
                : !StubStore.ApprovePayments ? "payment declined" : null;
            if (error != null)
            {
                Console.WriteLine("Store: purchase of " + productIdentifier + " failed: " + error);
                transactionFailedEvent?.Invoke(productIdentifier, error);
                return;
            }
            StubStore.owned.Add(productIdentifier);
            Console.WriteLine("Store: " + productIdentifier + " bought");
            transactionPurchasedEvent?.Invoke(productIdentifier);
        });
    }

    // Reports each owned product as restored, then completes; fails when offline.
    public static void RestoreProducts()
    {
        EngineLoop.NextFrame(() =>
        {
            if (StubStore.Offline)
            {
                Console.WriteLine("Store: restore failed: cannot connect to the store");
                restoreFailedEvent?.Invoke("cannot connect to the store");
                return;
            }
            List<string> restored = StubStore.owned.ToList();
            Console.WriteLine("Store: restore found " + restored.Count + " product(s)");
            foreach (string id in restored) transactionRestoredEvent?.Invoke(id);
            restoreCompletedEvent?.Invoke();
        });
    }
}

namespace IAPC.Android.Core
{
    public class IAPCross : IDisposable
    {
        public static IAPCross Instance { get; } = new IAPCross();
        public bool IsDisposed { get; set; }

        public void Dispose()
        {
            IsDisposed = true;
            Console.WriteLine("Store: billing client disposed");
        }
    }
}
