// Stand-in for Unity IAP's store: the listener/controller/extension interfaces and a Google Play-like
// store behind them. A purchase is paid only when a test has called UnityStandIn.Billing.PayNextPurchase();
// otherwise it fails as unpaid. A paid purchase is delivered to ProcessPurchase with a unified receipt
// and stays pending in the store until ProcessPurchase answers Complete or ConfirmPendingPurchase is called.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    // The Apple extension exists on every platform; on Google Play nothing is ever deferred.
    internal class StandInAppleExtensions : IAppleExtensions
    {
        public Action<Product> DeferredListener { get; private set; }

        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
            DeferredListener = callback;
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener _listener;
        private readonly StandInAppleExtensions _appleExtensions = new StandInAppleExtensions();
        private bool _purchaseInFlight;

        private StandInStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        internal static void Connect(IStoreListener listener, List<ProductDefinition> definitions)
        {
            if (definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            // Each product gets the same fixed metadata here, currency JPY and price 0, with only
            // its id taken from the definition, whereas Unity fills in each product's own
            // localized price, currency and texts from the store.
            var products = definitions
                .Select(d => new Product(d, new ProductMetadata(string.Empty, d.id, string.Empty, "JPY", 0m)))
                .ToArray();
            var store = new StandInStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);

            // The store hands again every purchase the game has not consumed yet.
            foreach (var pending in UnityStandIn.Billing.PendingTransactions.ToList())
            {
                var product = store.products.WithID(pending.ProductId);
                if (product == null) continue;
                product.transactionID = pending.TransactionId;
                product.receipt = pending.Receipt;
                store.Deliver(product);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (typeof(T) == typeof(IAppleExtensions)) return (T)(object)_appleExtensions;
            return default(T);
        }

        public void InitiatePurchase(Product product)
        {
            var productId = product == null ? null : product.definition.id;
            UnityStandIn.Billing.RecordPurchaseRequest(productId);

            PurchaseFailureReason? failure = null;
            if (product == null || products.WithID(productId) != product || !product.availableToPurchase)
                failure = PurchaseFailureReason.ProductUnavailable;
            else if (_purchaseInFlight || UnityStandIn.Billing.PendingTransactions.Any(t => t.ProductId == productId))
                failure = PurchaseFailureReason.ExistingPurchasePending;
            else if (!UnityStandIn.Billing.TakePaidPurchase())
                failure = PurchaseFailureReason.PaymentDeclined;

            if (failure.HasValue)
            {
                var reason = failure.Value;
                UnityStandIn.NextFrame.Post(() => _listener.OnPurchaseFailed(product, reason));
                return;
            }

            _purchaseInFlight = true;
            var transaction = UnityStandIn.Billing.IssueTransaction(product);
            product.transactionID = transaction.TransactionId;
            product.receipt = transaction.Receipt;
            UnityStandIn.NextFrame.Post(() =>
            {
                _purchaseInFlight = false;
                Deliver(product);
            });
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (product == null) return;
            UnityStandIn.Billing.Consume(product.definition.id, product.transactionID);
        }

        private void Deliver(Product product)
        {
            var result = _listener.ProcessPurchase(new PurchaseEventArgs(product));
            if (result == PurchaseProcessingResult.Complete)
                UnityStandIn.Billing.Consume(product.definition.id, product.transactionID);
        }
    }
}
