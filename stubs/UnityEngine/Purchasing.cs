// Stand-in for Unity IAP (UnityEngine.Purchasing) and the app store behind it. It answers unpaid: a purchase
// fails as not paid and no product has a receipt. Only a test's own call to UnityPurchasing.PayForTest
// makes the store take payment for a product.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool hasReceipt { get { return UnityPurchasing.s_paid.Contains(definition.id); } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_products = new List<Product>();
        public Product[] all { get { return m_products.ToArray(); } }
        public Product WithID(string id) { return m_products.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection m_products = new ProductCollection();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_products.m_products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static readonly HashSet<string> s_paid = new HashSet<string>();

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener m_listener;
            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product != null && product.hasReceipt)
                {
                    Console.WriteLine("[Store] " + productId + " paid");
                    // The listener is called before InitiatePurchase returns, and its Complete or
                    // Pending result is ignored; in Unity IAP the result arrives later, and a
                    // Pending purchase is delivered again until it is confirmed.
                    m_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    Console.WriteLine("[Store] " + productId + " not paid");
                    m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.m_products.m_products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var store = new Store { m_listener = listener, products = builder.m_products };
            // OnInitialized runs before Initialize returns, whereas Unity IAP reports
            // initialization asynchronously, at a later point.
            listener.OnInitialized(store, store);
        }

        // For tests only: the store takes payment for this product from now on.
        public static void PayForTest(string productId) { s_paid.Add(productId); }
    }
}
