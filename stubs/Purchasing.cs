// Stand-in for Unity IAP (UnityEngine.Purchasing): the billing stand-in answers unpaid. Products load from the
// definitions the game gives; InitiatePurchase ends in OnPurchaseFailed. Only a test's own call of
// StandInStore.Pay makes a purchase go through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule, IGooglePlayConfiguration, IExtensionProvider
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
        public void SetPublicKey(string key) { }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_Products = new List<Product>();
        public Product[] all => m_Products.ToArray();
        public Product WithID(string id) => m_Products.FirstOrDefault(p => p.definition.id == id);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly IPurchasingModule m_Module;
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();
        ConfigurationBuilder(IPurchasingModule module) { m_Module = module; }
        /// <summary>
        /// The extra modules are ignored in this stub, unlike Unity IAP, which registers each
        /// module it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module, params IPurchasingModule[] modules) => new ConfigurationBuilder(module);
        public T Configure<T>() where T : IStoreConfiguration => (T)m_Module;
        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products) { m_Products.AddRange(products); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store answers on a later frame: the products load, with the store's title and price.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            foreach (ProductDefinition d in builder.m_Products)
            {
                StandInStore.Catalog.TryGetValue(d.id, out (string Title, decimal Price) entry);
                // Every product is marked purchasable, and its title and price come from Catalog
                // here, unlike Unity IAP, which takes these from the store's answer.
                store.products.m_Products.Add(new Product
                {
                    definition = d,
                    availableToPurchase = true,
                    metadata = new ProductMetadata
                    {
                        localizedTitle = entry.Title ?? d.id,
                        localizedDescription = entry.Title ?? d.id,
                        localizedPrice = entry.Price,
                        localizedPriceString = "￥" + entry.Price.ToString("#,0"),
                        isoCurrencyCode = "JPY",
                    },
                });
            }
            StandInStore.Current = store;
            StandInPlayer.s_FrameStart.Add(() => listener.OnInitialized(store, (IExtensionProvider)builder.m_Module));
        }
    }

    /// <summary>The billing stand-in: every purchase the game starts fails as unpaid.</summary>
    public class StandInStore : IStoreController
    {
        /// <summary>What the store lists for a product id (title, price); ids not listed show their id and no price.</summary>
        public static readonly Dictionary<string, (string Title, decimal Price)> Catalog = new Dictionary<string, (string, decimal)>();

        public static StandInStore Current { get; internal set; }

        readonly IStoreListener m_Listener;
        internal StandInStore(IStoreListener listener) { m_Listener = listener; }

        public ProductCollection products { get; } = new ProductCollection();

        /// <summary>
        /// Every purchase ends, on a later frame, in PaymentDeclined in this stub, unlike Unity
        /// IAP, which hands the purchase to the store.
        /// </summary>
        public void InitiatePurchase(Product product) =>
            StandInPlayer.s_FrameStart.Add(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));

        /// <summary>Only for a test's own call: the product is paid for, and the game processes the purchase.</summary>
        public PurchaseProcessingResult Pay(string productId) =>
            m_Listener.ProcessPurchase(new PurchaseEventArgs(products.WithID(productId)));
    }
}
