// Stand-in for UnityEngine.Purchasing (Unity IAP), a billing service: there is no store here, so it
// answers unpaid. Initialize calls back OnInitialized with the products that the ConfigurationBuilder
// added (available, no price); products.WithID finds only those; InitiatePurchase answers
// OnPurchaseFailed; Apple's RestoreTransactions reports nothing restored. Only a test's own call to
// UnityPurchasing.ApproveNextPurchase makes the next purchase go through ProcessPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { UserCancelled }
    public enum PurchaseProcessingResult { Complete }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class ProductMetadata
    {
        public string localizedTitle = "", localizedDescription = "", isoCurrencyCode = "", localizedPriceString = "";
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
        public string transactionID = "", receipt = "";
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product[] all => list.ToArray();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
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
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        static Store store;
        static bool approveNext;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener };
            foreach (string id in builder.ids.Distinct())
                store.products.list.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            // Here OnInitialized runs at once, inside Initialize, before Initialize returns. In
            // Unity IAP it arrives later, once the store has answered. Code that still sets up
            // state after calling Initialize runs after the callback here.
            listener.OnInitialized(store, store);
        }

        /// <summary>For a test only: the next purchase is paid and comes back through ProcessPurchase.</summary>
        public static void ApproveNextPurchase() => approveNext = true;

        internal static void Reset() { store = null; approveNext = false; }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                // Without approval, the failure reason is always UserCancelled. The real store
                // reports whatever reason the store gave.
                if (!approveNext) { listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }
                approveNext = false;
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}
