/*
 * Data shapes for a purchased product and its parsed store receipt. PurchaseResult holds the Unity
 * IAP product and transaction ID common to both stores. The iOS receipt keeps Payload as a string.
 * The Android receipt nests two further JSON levels, parsed through the Tmp types and kept both as
 * objects and as the raw json text. The ToString overrides put each field on its own line for
 * logging.
 */
using UnityEngine.Purchasing;

namespace Telrinia
{
    public class PurchaseResult
    {
        /// <summary>
        /// This is the product passed to ConfirmPendingPurchase when the entry is completed.
        /// </summary>
        public Product product;
        /// <summary>
        /// Used as the key in the pending dictionaries.
        /// </summary>
        public string transactionID;
    }

    public class IosPurchaseResult : PurchaseResult
    {
        public Receipt receipt;

        public override string ToString()
        {
            return string.Format("Store: {0}\n, TransactionID: {1}\n, Payload: {2}\n",
                receipt.Store, receipt.TransactionID, receipt.Payload);
        }

        public class Receipt
        {
            public string Store;
            public string TransactionID;
            public string Payload;
        }
    }

    public class AndroidPurchaseResult : PurchaseResult
    {
        public Receipt receipt;

        public override string ToString()
        {
            return string.Format(
                "Store: {0}\n, TransactionID: {1}\n, orderId: {2}\n, packageName: {3}\n, productId: {4}\n, purchaseState: {5}\n, purchaseTime: {6}\n, purchaseToken: {7}\n, signature: {8}\n",
                receipt.Store,
                receipt.TransactionID,
                receipt.Payload.json.orderId,
                receipt.Payload.json.packageName,
                receipt.Payload.json.productId,
                receipt.Payload.json.purchaseState,
                receipt.Payload.json.purchaseTime,
                receipt.Payload.json.purchaseToken,
                receipt.Payload.signature
            );
        }

        /// <summary>
        /// Intermediate form in which Payload is still a JSON string, decoded further by
        /// ToAndroidPurchaseResultReceipt.
        /// </summary>
        internal class TmpReceipt
        {
            public string Store;
            public string TransactionID;
            public string Payload;
        }

        /// <summary>
        /// The payload's json field is itself a JSON string, so a second intermediate type is
        /// needed.
        /// </summary>
        internal class TmpReceiptPayload
        {
            public string json;
            public string signature;
        }

        public class Receipt
        {
            public string Store;
            public string TransactionID;
            public ReceiptPayload Payload;
        }

        public class ReceiptPayload
        {
            public ReceiptPayloadJson json;
            /// <summary>
            /// Keeps the exact json text alongside its parsed form in json.
            /// </summary>
            public string PlainJson;
            public string signature;
        }

        public class ReceiptPayloadJson
        {
            public string orderId;
            public string packageName;
            public string productId;
            public long purchaseTime;
            public int purchaseState;
            public string purchaseToken;
        }
    }
}
