// Stand-in for Unity IAP, UnityEngine.Purchasing (not the real library): products and prices come from the product catalog file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public ProductMetadata(string priceString) { localizedPriceString = priceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition; this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        private readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }

        /// <summary>The product with that id, or null when the store does not know it.</summary>
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The module arguments are ignored here, unlike Unity IAP, which uses them to pick the
        /// store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Builds the added products, with prices from ResourcesDir/IAPProductCatalog.json, and tells the listener.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Unlike Unity IAP, which answers the listener later once the store replies, this stub
            // calls it during Initialize and takes prices from a local JSON file. A product
            // missing from that file still exists, with an empty price string.
            string path = Path.Combine(Engine.ResourcesDir, "IAPProductCatalog.json");
            if (!File.Exists(path))
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var prices = new Dictionary<string, string>();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonElement p in doc.RootElement.GetProperty("products").EnumerateArray())
                    prices[p.GetProperty("id").GetString()] = p.GetProperty("price").GetString();
            }
            Product[] products = builder.products.Select(d =>
            {
                bool known = prices.TryGetValue(d.id, out string price);
                return new Product(d, new ProductMetadata(known ? price : ""));
            }).ToArray();
            listener.OnInitialized(new StoreController(new ProductCollection(products)), new ExtensionProvider());
        }

        private class ExtensionProvider : IExtensionProvider { }

        /// <summary>The store is not rebuilt: it only holds the products.</summary>
        private class StoreController : IStoreController
        {
            public ProductCollection products { get; }

            public StoreController(ProductCollection products) { this.products = products; }
        }
    }
}
