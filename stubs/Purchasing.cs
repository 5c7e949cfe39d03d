// Stand-in for Unity's in-app purchasing (billing). It answers unpaid: no product has a receipt unless
// a test's own call has put its id into UnityPurchasing.productsWithReceipt.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider
    {
    }

    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { Unknown }

    public class Product
    {
        public string id;
        public bool hasReceipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(product => product.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is ignored in this stub, whereas Unity's builder keeps it with each
        /// product definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Empty unless a test adds a product id.
        /// </summary>
        public static readonly HashSet<string> productsWithReceipt = new HashSet<string>();

        /// <summary>
        /// Answers OnInitialized at once with the builder's products.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store();
            foreach (string id in builder.productIds)
            {
                store.products.all.Add(new Product { id = id, hasReceipt = productsWithReceipt.Contains(id) });
            }
            // Initialization never fails here, so OnInitializeFailed is never called, unlike
            // Unity, which calls it on failures such as purchasing being unavailable.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            public ProductCollection products { get; } = new ProductCollection();
        }
    }
}
