/*
 * Formats Unity IAP store state and callback arguments into log lines. Every line passes through
 * Log or LogError, which add the "[AppPurchase] " prefix before writing to the Unity console. The
 * two list builders turn a ProductCollection into one string per product. The LogOn methods use
 * these strings to record initialization, purchase, failure, deferral, restore and button-hook
 * events as bracket-tagged lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Telrinia
{
    public class AppPurchaseLogUtils
    {
        public static List<string> ProductDefinitionMessages(ProductCollection productCollection)
        {
            // This builds one multi-line block per product, covering every product and not only
            // the purchasable ones. It shows id, store-specific id, type, and "enabled" or
            // "disabled" from the definition flag.
            return productCollection.all.Select(product =>
            {
                return string.Format("id: {0}\nstore-specific id: {1}\ntype: {2}\nenabled: {3}\n",
                    product.definition.id,
                    product.definition.storeSpecificId,
                    product.definition.type,
                    product.definition.enabled ? "enabled" : "disabled");
            }).ToList();
        }

        public static List<string> AvailableItemMessages(ProductCollection productCollection)
        {
            // Only products marked availableToPurchase are kept. Seven fields are joined with " -
            // ": title, description, currency code, numeric price, price string, transaction ID
            // and receipt. A product not yet bought has no transaction ID or receipt, and
            // string.Join writes a null element as empty text, so the line ends with " -  - ".
            return productCollection.all.Where(product => 
                product.availableToPurchase
            ).Select(product => 
                string.Join(" - ", new[] { 
                    product.metadata.localizedTitle, 
                    product.metadata.localizedDescription, 
                    product.metadata.isoCurrencyCode, 
                    product.metadata.localizedPrice.ToString(), 
                    product.metadata.localizedPriceString, 
                    product.transactionID, 
                    product.receipt
                })
            ).ToList();
        }

        /// <summary>
        /// Available items are logged before the full definition list. Each string becomes its own
        /// log line after its tag.
        /// </summary>
        public static void LogOnInitialized(IStoreController controller)
        {
            Log("[OnInitialized]");
            // Overall Purchasing system, configured with products for this application.

            AvailableItemMessages(controller.products)
                .ForEach(s => Log("[OnInitialized] Available items:" + s));

            ProductDefinitionMessages(controller.products)
                .ForEach(s => Log("[OnInitialized] ProductDefinitions" + s));
        }
        public static void LogOnPurchaseFailed(UnityEngine.Purchasing.Product item, PurchaseFailureReason r)
        {
            Log("[OnPurchaseFailed]");
            Log("[OnPurchaseFailed] Purchase failed: " + item.definition.id);
            Log("[OnPurchaseFailed] " + r);
        }

        public static void LogOnInitializeFailed(InitializationFailureReason error)
        {
            Log("[OnInitializeFailed]");
            Log("[OnInitializeFailed] Billing failed to initialize!");
            // Only AppNotKnown goes to the error log. Any reason not listed here is logged with
            // just the two header lines above.
            switch (error) {
                case InitializationFailureReason.AppNotKnown:
                    LogError("[OnInitializeFailed] Is your App correctly uploaded on the relevant publisher console?");
                    break;

                case InitializationFailureReason.PurchasingUnavailable:
                    Log("[OnInitializeFailed] Billing disabled!");
                    break;

                case InitializationFailureReason.NoProductsAvailable:
                    Log("[OnInitializeFailed] No products available for purchase!");
                    break;
            }
        }

        public static void LogOnProcessPurchase(PurchaseEventArgs e)
        {
            Log("[OnProcessPurchase]");
            Log("[OnProcessPurchase] Purchase OK: " + e.purchasedProduct.definition.id);
            Log("[OnProcessPurchase] Receipt: " + e.purchasedProduct.receipt);
        }

        public static void LogOnTransactionsRestored(bool success)
        {
            Log("[OnTransactionsRestored]");
            Log("[OnTransactionsRestored] Transactions restored.");
        }

        public static void LogOnDeferred(UnityEngine.Purchasing.Product item)
        {
            Log("[OnDeferred]");
            Log("[OnDeferred] Purchase deferred: " + item.definition.id);
        }

        public static void LogOnHookOnClickBuyButton()
        {
            Log("[HookOnClickBuyButton]");
        }

        public static void LogOnHookOnClickRestoreButton()
        {
            Log("[HookOnClickRestoreButton]");
        }

        /// <summary>
        /// Shared sinks. Changing the prefix here changes every purchase log line.
        /// </summary>
        public static void LogError(string message)
        {
            Debug.LogError("[AppPurchase] " + message);
        }

        public static void Log(string message)
        {
            Debug.Log("[AppPurchase] " + message);
        }
    }
}
