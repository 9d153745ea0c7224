/*
 * Builds the Unity IAP ConfigurationBuilder from the standard purchasing module. It first
 * registers every product in the default ProductCatalog and then the four coin packs defined in
 * AppPurchaseProductType. Each coin pack is a consumable mapped to its App Store and Google Play
 * product IDs.
 */
using UnityEngine.Purchasing;

namespace Telrinia
{
    public static class AppPurchaseManager
    {
        public static StandardPurchasingModule GetPurchasingModule()
        {
            var purchasingModule = StandardPurchasingModule.Instance();
            return purchasingModule;
        }

        public static ConfigurationBuilder GetConfiguredBuilder()
        {
            //builderの初期化
            var builder = ConfigurationBuilder.Instance(GetPurchasingModule());

            //ProductCatalogの読み込み
            var productCatalog = ProductCatalog.LoadDefaultCatalog();
            // A catalog product's store IDs are copied only when it has some. Otherwise it is
            // registered by id and type alone, and the plain id then serves as the store id.
            foreach (var product in productCatalog.allProducts)
            {
                if(product.allStoreIDs.Count > 0)
                {
                   var ids = new IDs();
                    foreach(var storeID in product.allStoreIDs)
                    {
                        // IDs.Add takes the product ID first and the store name second, so each
                        // catalog entry maps to its store.
                        ids.Add(storeID.id, storeID.store);
                    }
                    builder.AddProduct(product.id, product.type, ids);
                }
                else
                {
                    builder.AddProduct(product.id, product.type);
                }
            }

            // The coin packs come from AppPurchaseProductType rather than the catalog. Changing a
            // pack's IDs there changes what is registered here.
            builder.AddProduct(
                AppPurchaseProductType.Coin25Product.ProductId, 
                ProductType.Consumable, new IDs {
                    { AppPurchaseProductType.Coin25Product.IosStoreSpecificProductId, AppleAppStore.Name },
                    { AppPurchaseProductType.Coin25Product.AndroidStoreSpecificProductId, GooglePlay.Name }
                });
            builder.AddProduct(
                AppPurchaseProductType.Coin50Product.ProductId, 
                ProductType.Consumable, new IDs {
                    { AppPurchaseProductType.Coin50Product.IosStoreSpecificProductId, AppleAppStore.Name },
                    { AppPurchaseProductType.Coin50Product.AndroidStoreSpecificProductId, GooglePlay.Name }
                });
            builder.AddProduct(
                AppPurchaseProductType.Coin250Product.ProductId, 
                ProductType.Consumable, new IDs {
                    { AppPurchaseProductType.Coin250Product.IosStoreSpecificProductId, AppleAppStore.Name },
                    { AppPurchaseProductType.Coin250Product.AndroidStoreSpecificProductId, GooglePlay.Name }
                });
            builder.AddProduct(
                AppPurchaseProductType.Coin750Product.ProductId, 
                ProductType.Consumable, new IDs {
                    { AppPurchaseProductType.Coin750Product.IosStoreSpecificProductId, AppleAppStore.Name },
                    { AppPurchaseProductType.Coin750Product.AndroidStoreSpecificProductId, GooglePlay.Name }
                });
        
            // The builder is returned with the catalog products and the four coin packs already
            // added.
            return builder;
        }
    }
}
