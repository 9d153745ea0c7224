/*
 * Holds purchases awaiting server confirmation in two dictionaries, one for iOS and one for
 * Android, each keyed by transaction ID. After every update it publishes that dictionary's size
 * through a BehaviorSubject. Updating with Pending adds an entry. Any other result removes it and,
 * only if it was present, confirms the purchase with the store controller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UniRx;
using UnityEngine.Purchasing;

namespace Telrinia
{
    public class AppPurchasePendingProductCollection
    {
        private readonly Dictionary<string, IosPurchaseResult> _pendingIosProducts =
            new Dictionary<string, IosPurchaseResult>();

        private readonly Dictionary<string, AndroidPurchaseResult> _pendingAndroidProducts =
            new Dictionary<string, AndroidPurchaseResult>();

        private readonly BehaviorSubject<int> _pendingIosProductCountRxProperty = new BehaviorSubject<int>(0);
        private readonly BehaviorSubject<int> _pendingAndroidProductsCountRxProperty = new BehaviorSubject<int>(0);


        /// <summary>
        /// Chooses the count stream for the runtime store. Other stores get a stream that emits 0
        /// once.
        /// </summary>
        public IObservable<int> PendingProductCountBehaviorObservable
        {
            get
            {
                switch (AppPurchaseUtils.StorePlatformOnRuntime())
                {
                    case AppPurchaseStorePlatform.GooglePlayStore:
                        return _pendingAndroidProductsCountRxProperty;
                    case AppPurchaseStorePlatform.AppleStore:
                        return _pendingIosProductCountRxProperty;
                    default:
                        return Observable.Return(0);
                }
            }
        }

        /// <summary>
        /// Returns null when empty, because FirstOrDefault on an empty dictionary yields a default
        /// pair whose Value is null. Which entry counts as first follows Dictionary enumeration
        /// order, which is not specified.
        /// </summary>
        public IosPurchaseResult FirstIosProduct()
        {
            return _pendingIosProducts.FirstOrDefault().Value;
        }

        public AndroidPurchaseResult FirstAndroidProduct()
        {
            return _pendingAndroidProducts.FirstOrDefault().Value;
        }

        private static void UpdatePendingProducts<T>(IStoreController storeController, IDictionary<string, T> pendingProducts,
            T purchaseResult, PurchaseProcessingResult processingResult) where T : PurchaseResult
        {
            // Dictionary.Add throws ArgumentException if the transaction ID is already pending, so
            // one transaction cannot be stored twice.
            if (processingResult == PurchaseProcessingResult.Pending)
            {
                pendingProducts.Add(purchaseResult.transactionID, purchaseResult);
            }
            else
            {
                // Confirming only after a successful Remove means a repeated completion for the
                // same ID does not confirm twice.
                if (pendingProducts.Remove(purchaseResult.transactionID))
                {
                    storeController.ConfirmPendingPurchase(purchaseResult.product);
                }
            }
        }

        public void UpdateIosPendingProducts(IStoreController storeController, IosPurchaseResult purchaseResult,
            PurchaseProcessingResult processingResult)
        {
            UpdatePendingProducts(storeController, _pendingIosProducts, purchaseResult, processingResult);
            // The count is pushed after every call, even when nothing changed. For example, with 2
            // entries pending, a Complete for an unknown ID emits 2 again.
            _pendingIosProductCountRxProperty.OnNext(_pendingIosProducts.Count);
        }

        public void UpdateAndroidPendingProducts(IStoreController storeController,
            AndroidPurchaseResult purchaseResult,
            PurchaseProcessingResult processingResult)
        {
            UpdatePendingProducts(storeController, _pendingAndroidProducts, purchaseResult, processingResult);
            _pendingAndroidProductsCountRxProperty.OnNext(_pendingAndroidProducts.Count);
        }
    }
}
