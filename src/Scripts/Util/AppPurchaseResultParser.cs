/*
 * Converts a Unity IAP receipt string into the result types using Json.NET. It reads the Store
 * field to pick a store, then builds an iOS or Android result from the product, the transaction ID
 * and the receipt. The Android path decodes three nested JSON levels in sequence, and each level's
 * string field is the input to the next.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using UnityEngine.Purchasing;

namespace Telrinia
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class AppPurchaseResultParser
    {
        /// <summary>
        /// Deserializes the whole receipt as a string-to-string map and maps its Store value. For
        /// example, a receipt whose Store is "GooglePlay" yields GooglePlay; a missing key or any
        /// other name yields NotSet.
        /// </summary>
        public static AppStore ExtractAppStoreEnum(string receipt)
        {
            Dictionary<string, string> receiptDictionary =
                JsonConvert.DeserializeObject<Dictionary<string, string>>(receipt);
            if (!receiptDictionary.TryGetValue("Store", out var tmpStr))
            {
                // Unexpected
                return AppStore.NotSet;
            }

            switch (tmpStr)
            {
                case "AppleAppStore":
                    return AppStore.AppleAppStore;
                case "GooglePlay":
                    return AppStore.GooglePlay;
                default:
                    return AppStore.NotSet;
            }
        }

        public static IosPurchaseResult ToIosPurchaseResult(Product product, string transactionId, string receipt)
        {
            return new IosPurchaseResult
            {
                product = product,
                transactionID = transactionId,
                receipt = ToIosPurchaseResultReceipt(receipt)
            };
        }

        public static AndroidPurchaseResult ToAndroidPurchaseResult(Product product, string transactionId,
            string receipt)
        {
            return new AndroidPurchaseResult
            {
                product = product,
                transactionID = transactionId,
                receipt = ToAndroidPurchaseResultReceipt(receipt)
            };
        }

        /// <summary>
        /// Payload stays a raw string; only the top-level fields are mapped.
        /// </summary>
        public static IosPurchaseResult.Receipt ToIosPurchaseResultReceipt(string receipt)
        {
            return JsonConvert.DeserializeObject<IosPurchaseResult.Receipt>(receipt);
        }

        /// <summary>
        /// The receipt's Payload is a string holding json and signature, and json is in turn a
        /// string holding orderId, productId and the other fields. tx, payload and payloadJson are
        /// decoded in that order.
        /// </summary>
        public static AndroidPurchaseResult.Receipt ToAndroidPurchaseResultReceipt(string receipt)
        {
            AndroidPurchaseResult.TmpReceipt tx =
                JsonConvert.DeserializeObject<AndroidPurchaseResult.TmpReceipt>(receipt);
            AndroidPurchaseResult.TmpReceiptPayload payload =
                JsonConvert.DeserializeObject<AndroidPurchaseResult.TmpReceiptPayload>(tx.Payload);
            AndroidPurchaseResult.ReceiptPayloadJson payloadJson =
                JsonConvert.DeserializeObject<AndroidPurchaseResult.ReceiptPayloadJson>(payload.json);
            AndroidPurchaseResult.ReceiptPayload pl = new AndroidPurchaseResult.ReceiptPayload
            {
                json = payloadJson,
                PlainJson = payload.json,
                signature = payload.signature
            };
            return new AndroidPurchaseResult.Receipt
            {
                Store = tx.Store,
                TransactionID = tx.TransactionID,
                Payload = pl
            };
        }
    }
}
