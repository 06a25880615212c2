// Plain stand-in for the Unity IAP store (UnityEngine.Purchasing). Initialize answers
// OnInitialized with the products that the builder added; a purchase answers unpaid
// (OnPurchaseFailed) unless a test's own call sets paying; Apple's RestoreTransactions answers
// as a store with nothing to restore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, ProductUnavailable, Unknown }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, string store) => byStore[store] = id;
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);

        // This store stands for Google Play, so a store-specific id for it replaces the general id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string specific = storeIDs?.FirstOrDefault(p => p.Key == GooglePlay.Name).Value ?? id;
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = specific } });
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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

    public static class UnityPurchasing
    {
        // Set only by a test's own call: the store stand-in then answers a purchase as paid.
        internal static bool paying;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // This stub calls OnInitialized at once, before Initialize returns, and never calls
            // OnInitializeFailed; Unity IAP answers asynchronously and can report a failure.
            Store store = new Store { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                // The PurchaseProcessingResult that ProcessPurchase returns is ignored here,
                // whereas Unity IAP keeps a Pending purchase open until ConfirmPendingPurchase is
                // called.
                if (paying) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}
