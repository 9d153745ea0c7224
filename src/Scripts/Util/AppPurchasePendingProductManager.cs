/*
 * A process-wide singleton that sends stored pending purchases to the game server one at a time
 * and settles each one from the reply. GetRequestingFlagByRequestingIfNeeds is the single entry
 * point. It reports whether a request is running and, if none is and the given store has a pending
 * product, starts one for the first entry. A Valid reply records an analytics event, sets the
 * player's GachaPointRxProperty from the server total and completes the purchase. Invalid
 * completes it without credit. Other replies, failed calls and exceptions raise an error and leave
 * the product pending, so a later call sends it again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine.Purchasing;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class AppPurchasePendingProductManager
    {
        public static readonly AppPurchasePendingProductManager Instance = new AppPurchasePendingProductManager();
        public readonly AppPurchasePendingProductCollection PendingProductCollection = new AppPurchasePendingProductCollection();
        /// <summary>
        /// True from the moment a request starts until its reply or exception is handled. While it
        /// is true, any call returns at the top without sending anything.
        /// </summary>
        private readonly BehaviorSubject<bool> _nowRequestingRxProperty = new BehaviorSubject<bool>(false);
        private readonly Subject<AppPurchaseErrorType> _appPurchaseErrorEvent = new Subject<AppPurchaseErrorType>();

        private AppPurchasePendingProductManager()
        {
        }

        public IObservable<bool> NowRequestingBehaviorObservable
        {
            get => _nowRequestingRxProperty;
        }

        public IObservable<AppPurchaseErrorType> AppPurchaseErrorObservable
        {
            get => _appPurchaseErrorEvent;
        }
        public IObservable<bool> GetPendingProductExistsBehaviorObservable()
        {
            // True when the runtime store's pending count is 1 or more.
            return PendingProductCollection.PendingProductCountBehaviorObservable.Select(x => x >= 1);
        }

        /// <summary>
        /// Returns true when a request was already running or has just been started. Returns false
        /// when nothing is pending for that store or the platform is unsupported.
        /// </summary>
        public bool GetRequestingFlagByRequestingIfNeeds(IStoreController storeController,
            AppPurchaseStorePlatform storePlatform)
        {
            var nowRequesting = _nowRequestingRxProperty.Value;
            if (nowRequesting)
            {
                return true;
            }

            switch (storePlatform)
            {
                case AppPurchaseStorePlatform.GooglePlayStore:
                {
                    AndroidPurchaseResult pendingProduct = PendingProductCollection.FirstAndroidProduct();
                    if (pendingProduct == null)
                    {
                        return false;
                    }

                    // Set before subscribing, so a call made during the request returns true at
                    // the top instead of sending the same product again.
                    _nowRequestingRxProperty.OnNext(true);
                    // Replies are moved to the main thread before they touch the store controller
                    // and the player model. CatchIgnore handles an exception by clearing the flag
                    // and raising NetworkError, then ends the stream, so the Subscribe handler
                    // never runs for that request.
                    ApiRequestFacade.PaymentInAppPurchasePaymentAndroidCreateApiRequestStream(pendingProduct)
                        .ObserveOnMainThread()
                        .CatchIgnore((System.Exception y) =>
                        {
                            _nowRequestingRxProperty.OnNext(false);
                            Debug.LogError(y.Message);
                            _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.NetworkError);
                        })
                        .Subscribe(
                            y =>
                            {
                                // success false counts as a failed call: NetworkError is raised
                                // and the product stays pending.
                                if (y.success)
                                {
                                    PaymentInAppPurchasePaymentApiRequestResultType resultType =
                                        y.GetPaymentResultType();
                                    switch (resultType)
                                    {
                                        case PaymentInAppPurchasePaymentApiRequestResultType.Valid:
                                            // The server's total_currency replaces the player's
                                            // point value rather than being added to it.
                                            // Completing then removes the entry and confirms the
                                            // purchase with the store.
                                            EventRecordSingletonModel.SendPurchaseAdjustEvent(PurchaseAnalyticsEventUtils.GetEventFrom(pendingProduct.product), PurchaseAnalyticsEventUtils.GetTransactionIdFrom(pendingProduct.product));
                                            EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty
                                                .OnNext(y.result.total_currency);
                                            PendingProductCollection.UpdateAndroidPendingProducts(storeController,
                                                pendingProduct,
                                                PurchaseProcessingResult.Complete);
                                            break;
                                        // Invalid still completes, so a rejected purchase is
                                        // confirmed and removed instead of being resent on every
                                        // later call.
                                        case PaymentInAppPurchasePaymentApiRequestResultType.Invalid:
                                            PendingProductCollection.UpdateAndroidPendingProducts(storeController,
                                                pendingProduct,
                                                PurchaseProcessingResult.Complete);
                                            break;
                                        // Unknown keeps the product pending and reports
                                        // NetworkError; any other result type reports
                                        // UnknownError.
                                        case PaymentInAppPurchasePaymentApiRequestResultType.Unknown:
                                            _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.NetworkError);
                                            break;
                                        default:
                                            _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.UnknownError);
                                            break;
                                    }
                                    
                                }
                                else
                                {
                                    _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.NetworkError);
                                }
                                
                                
                                // Cleared after every reply the handler sees, whatever the
                                // outcome, so the next call can send the next entry or the same
                                // one again.
                                _nowRequestingRxProperty.OnNext(false);
                            });
                    return true;
                }
                case AppPurchaseStorePlatform.AppleStore:
                {
                    // Mirrors the Android branch, using the iOS collection and the iOS request
                    // stream.
                    IosPurchaseResult pendingProduct = PendingProductCollection.FirstIosProduct();
                    if (pendingProduct == null)
                    {
                        return false;
                    }

                    _nowRequestingRxProperty.OnNext(true);
                    ApiRequestFacade.PaymentInAppPurchasePaymentIosCreateApiRequestStream(pendingProduct)
                        .ObserveOnMainThread()
                        .CatchIgnore((System.Exception y) =>
                        {
                            _nowRequestingRxProperty.OnNext(false);
                            Debug.LogError(y.Message);
                            _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.NetworkError);
                        })
                        .Subscribe(
                            y =>
                            {
                                if (y.success)
                                {
                                    PaymentInAppPurchasePaymentApiRequestResultType resultType =
                                        y.GetPaymentResultType();
                                    switch (resultType)
                                    {
                                        case PaymentInAppPurchasePaymentApiRequestResultType.Valid:
                                            EventRecordSingletonModel.SendPurchaseAdjustEvent(PurchaseAnalyticsEventUtils.GetEventFrom(pendingProduct.product), PurchaseAnalyticsEventUtils.GetTransactionIdFrom(pendingProduct.product));
                                            EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty
                                                .OnNext(y.result.total_currency);
                                            PendingProductCollection.UpdateIosPendingProducts(storeController,
                                                pendingProduct,
                                                PurchaseProcessingResult.Complete);
                                            break;
                                        case PaymentInAppPurchasePaymentApiRequestResultType.Invalid:
                                            PendingProductCollection.UpdateIosPendingProducts(storeController,
                                                pendingProduct,
                                                PurchaseProcessingResult.Complete);
                                            break;
                                        case PaymentInAppPurchasePaymentApiRequestResultType.Unknown:
                                            _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.NetworkError);
                                            break;
                                        default:
                                            _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.UnknownError);
                                            break;
                                    }
                                }
                                else
                                {
                                    _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.NetworkError);
                                }
                                
                                _nowRequestingRxProperty.OnNext(false);
                            });
                    return true;
                }
                // Reached for the Others store: asserts, raises UnknownError and reports that no
                // request was started.
                default:
                    AssertUtils.Failure("unexpected flow.");
                    _appPurchaseErrorEvent.OnNext(AppPurchaseErrorType.UnknownError);
                    return false;
            }
        }
    }
}
