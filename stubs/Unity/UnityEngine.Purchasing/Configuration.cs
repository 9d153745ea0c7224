// Stand-in for Unity IAP's set-up types: UnityPurchasing.Initialize, ConfigurationBuilder, the
// standard purchasing module (the Google Play store of an Android phone), store IDs and the
// product catalog asset (the game ships none: its products are added in code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum AppStore
    {
        NotSet,
        GooglePlay,
        AppleAppStore,
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule _instance;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (_instance == null) _instance = new StandardPurchasingModule();
            return _instance;
        }

        // The store of the device the game runs on: an Android phone with Google Play.
        public AppStore appStore
        {
            get { return Application.platform == RuntimePlatform.Android ? AppStore.GooglePlay : AppStore.NotSet; }
        }
    }

    // Store-specific product ids: store name -> id in that store.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) _ids[store] = id;
        }

        internal string Find(string store)
        {
            string id;
            return _ids.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        private ConfigurationBuilder(IPurchasingModule module)
        {
            this.module = module;
        }

        public IPurchasingModule module { get; private set; }

        public IEnumerable<ProductDefinition> products
        {
            get { return _products; }
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder(first);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            var storeSpecificId = storeIDs == null ? null : storeIDs.Find(GooglePlay.Name);
            _products.RemoveAll(p => p.id == id);
            _products.Add(new ProductDefinition(id, storeSpecificId ?? id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Connects to the store: the listener hears OnInitialized (or OnInitializeFailed) on the next
        // frame, followed by any purchase the store still holds unconsumed from before.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            UnityStandIn.Billing.RecordInitialize();
            var definitions = new List<ProductDefinition>(builder.products);
            UnityStandIn.NextFrame.Post(() => StandInStore.Connect(listener, definitions));
        }
    }

    public class StoreID
    {
        public string store;
        public string id;

        public StoreID(string store, string id)
        {
            this.store = store;
            this.id = id;
        }
    }

    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        private readonly List<StoreID> _storeIDs = new List<StoreID>();

        public ICollection<StoreID> allStoreIDs
        {
            get { return _storeIDs; }
        }
    }

    public class ProductCatalog
    {
        private readonly List<ProductCatalogItem> _products = new List<ProductCatalogItem>();

        public ICollection<ProductCatalogItem> allProducts
        {
            get { return _products; }
        }

        // The catalog is an editor asset; the game has none, so the catalog is empty.
        public static ProductCatalog LoadDefaultCatalog()
        {
            return new ProductCatalog();
        }
    }
}
