// Stand-in for the Unity IAP store (UnityEngine.Purchasing): initializes at once with the
// configured products; billing answers unpaid unless a test sets StoreController.answerPaid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Each configured product comes out purchasable, with its store id equal to its own id. The
    /// listener hears of each purchase inside InitiatePurchase itself, whereas Unity IAP reports
    /// purchases later through the listener. The PurchaseProcessingResult that ProcessPurchase
    /// returns is ignored here, unlike Unity IAP, where Pending keeps the purchase awaiting
    /// confirmation.
    /// </summary>
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        public Product[] all;

        public Product WithID(string id)
        {
            foreach (var product in all)
                if (product.definition.id == id)
                    return product;
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ConfigurationBuilder
    {
        public List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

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

    public interface IExtensionProvider { }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StoreController(listener, builder), new ExtensionProvider());
        }
    }

    public class StoreController : IStoreController
    {
        // Only tests set this: when true, InitiatePurchase answers paid (ProcessPurchase) instead of declined.
        public static bool answerPaid;

        readonly IStoreListener listener;

        public ProductCollection products { get; }

        public StoreController(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            var all = new Product[builder.products.Count];
            for (int i = 0; i < all.Length; i++)
                all[i] = new Product { definition = builder.products[i], availableToPurchase = true };
            products = new ProductCollection { all = all };
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (answerPaid)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }

    class ExtensionProvider : IExtensionProvider { }
}
