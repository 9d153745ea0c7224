// Stand-in-only controls and records of the store (namespace UnityStandIn, for tests). The store
// answers every purchase unpaid; only a test's own call to PayNextPurchase() lets the next purchase be
// paid. Receipts of paid purchases are signed by the store, so the receipt validator accepts them and
// nothing else.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine.Purchasing;

namespace UnityStandIn
{
    public static class Billing
    {
        public class Transaction
        {
            public string ProductId;
            public string StoreSpecificId;
            public string TransactionId;
            public string OrderId;
            public string PurchaseJson;
            public string Signature;
            public string Receipt;
        }

        private static readonly object Lock = new object();
        private static readonly byte[] SigningKey = RandomNumberGenerator.GetBytes(32);
        private static bool _payNext;

        // Product ids passed to InitiatePurchase, in order.
        public static readonly List<string> PurchaseRequests = new List<string>();

        // Purchases that were paid, in order.
        public static readonly List<Transaction> PaidTransactions = new List<Transaction>();

        // Paid purchases the game has not consumed yet (ProcessPurchase answered Pending, no confirm yet).
        public static readonly List<Transaction> PendingTransactions = new List<Transaction>();

        // Transaction ids that were consumed (Complete or ConfirmPendingPurchase).
        public static readonly List<string> ConsumedTransactionIds = new List<string>();

        public static int InitializeCount { get; private set; }

        // Test-only: the next purchase the game starts is paid.
        public static void PayNextPurchase()
        {
            lock (Lock) _payNext = true;
        }

        // Test-only: forgets every purchase and record.
        public static void Reset()
        {
            lock (Lock)
            {
                _payNext = false;
                InitializeCount = 0;
                PurchaseRequests.Clear();
                PaidTransactions.Clear();
                PendingTransactions.Clear();
                ConsumedTransactionIds.Clear();
            }
        }

        internal static void RecordInitialize()
        {
            lock (Lock) InitializeCount++;
        }

        internal static void RecordPurchaseRequest(string productId)
        {
            lock (Lock) PurchaseRequests.Add(productId);
        }

        internal static bool TakePaidPurchase()
        {
            lock (Lock)
            {
                var paid = _payNext;
                _payNext = false;
                return paid;
            }
        }

        // A paid Google Play purchase: the purchase JSON, its signature and Unity's unified receipt.
        internal static Transaction IssueTransaction(Product product)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            var orderId = "GPA." + string.Join("-", Enumerable.Range(0, 4)
                .Select(i => RandomNumberGenerator.GetInt32(0, 10000).ToString("D4")));
            var purchaseJson = JsonConvert.SerializeObject(new
            {
                orderId = orderId,
                packageName = UnityEngine.Application.identifier,
                productId = product.definition.storeSpecificId,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseState = 0,
                purchaseToken = token,
            });
            var signature = Sign(purchaseJson);
            var payload = JsonConvert.SerializeObject(new { json = purchaseJson, signature = signature });
            var receipt = JsonConvert.SerializeObject(new { Store = GooglePlay.Name, TransactionID = token, Payload = payload });
            var transaction = new Transaction
            {
                ProductId = product.definition.id,
                StoreSpecificId = product.definition.storeSpecificId,
                TransactionId = token,
                OrderId = orderId,
                PurchaseJson = purchaseJson,
                Signature = signature,
                Receipt = receipt,
            };
            lock (Lock)
            {
                PaidTransactions.Add(transaction);
                PendingTransactions.Add(transaction);
            }
            return transaction;
        }

        internal static void Consume(string productId, string transactionId)
        {
            lock (Lock)
            {
                var removed = PendingTransactions.RemoveAll(t => t.ProductId == productId && t.TransactionId == transactionId);
                if (removed > 0) ConsumedTransactionIds.Add(transactionId);
            }
        }

        internal static string Sign(string purchaseJson)
        {
            using (var hmac = new HMACSHA256(SigningKey))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(purchaseJson ?? string.Empty)));
            }
        }

        // True when the signature is the store's own signature of this purchase JSON.
        internal static bool IsSignedByStore(string purchaseJson, string signature)
        {
            if (purchaseJson == null || signature == null) return false;
            byte[] given;
            try
            {
                given = Convert.FromBase64String(signature);
            }
            catch (FormatException)
            {
                return false;
            }
            var expected = Convert.FromBase64String(Sign(purchaseJson));
            return CryptographicOperations.FixedTimeEquals(given, expected);
        }
    }
}
