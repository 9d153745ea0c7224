/*
 * Connects Unity IAP to the game's purchase flow. The constructor configures a receipt validator
 * and starts UnityPurchasing initialization, after which the store calls back OnInitialized,
 * ProcessPurchase, OnPurchaseFailed or OnInitializeFailed. A purchase whose receipt passes
 * validation is parsed for its store and put into the shared
 * AppPurchasePendingProductManager.Instance collection as Pending. The store keeps that purchase
 * unconfirmed until the manager's server round trip settles it. HookOnClickBuyButton lets a buy
 * tap through only after initialization, no running purchase and no running server request.
 * Observables pass initialization errors, button state and the manager's flags to the UI.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using DEBUG = UnityEngine.Debug;
using Fabric.Crashlytics;

namespace Telrinia
{
    public class AppPurchaseImpl : IAppPurchase, IStoreListener
    {
        /// <summary>
        /// Configured once in the constructor. Validate returns null when the receipt passes;
        /// otherwise it returns a result to hand straight back to the store.
        /// </summary>
        private readonly AppPurchaseCrossPlatformValidator _validator = new AppPurchaseCrossPlatformValidator();
        /// <summary>
        /// Null until OnInitialized runs; IsInitialized checks it.
        /// </summary>
        private IStoreController _controller;
        private IAppleExtensions _appleExtensions;
        /// <summary>
        /// Set only when HookOnClickBuyButton starts a purchase and cleared when the store answers
        /// through ProcessPurchase or OnPurchaseFailed. While it is set, further buy taps are
        /// refused.
        /// </summary>
        private bool _purchaseInProgress;
        /// <summary>
        /// Receives true on initialization only when the runtime store is the Apple store, as
        /// decided by AppPurchaseUtils.NeedRestorePurchase.
        /// </summary>
        private readonly BehaviorSubject<bool> NeedsRestoreButtonRxProperty = new BehaviorSubject<bool>(false);
        /// <summary>
        /// Starts false, so buttons stay disabled until OnInitialized pushes whether a controller
        /// arrived.
        /// </summary>
        private readonly BehaviorSubject<bool> ButtonInteractiveRxProperty = new BehaviorSubject<bool>(false);

        private IObservable<bool> NowRequestingBehaviorObservable
        {
            get { return AppPurchasePendingProductManager.Instance.NowRequestingBehaviorObservable; }
        }

        /// <summary>
        /// A plain Subject rather than a BehaviorSubject: a subscriber that arrives after an
        /// initialization error has been emitted never sees that error.
        /// </summary>
        private readonly Subject<AppPurchaseErrorType> AppPurchaseErrorRxProperty =
            new Subject<AppPurchaseErrorType>();

        /// <summary>
        /// The validator is configured before initialization starts, because ProcessPurchase
        /// depends on it once the store begins delivering purchases.
        /// </summary>
        public AppPurchaseImpl()
        {
            _validator.Configure();
            DoPurchasingInitialize();
        }

        public IObservable<bool> GetPendingProductExistsBehaviorObservable()
        {
            return AppPurchasePendingProductManager.Instance.GetPendingProductExistsBehaviorObservable();
        }

        public IObservable<AppPurchaseErrorType> GetAppPurchaseErrorObserable()
        {
            // Merges this class's initialization errors with the network and server errors raised
            // by the pending-product manager into one stream.
            return Observable.Merge(AppPurchaseErrorRxProperty,
                AppPurchasePendingProductManager.Instance.AppPurchaseErrorObservable);
        }

        public IObservable<bool> GetNowRequestingBehaviorObservable()
        {
            return NowRequestingBehaviorObservable;
        }

        public BehaviorSubject<bool> GetButtonInteractiveRxProperty()
        {
            return ButtonInteractiveRxProperty;
        }

        private void DoPurchasingInitialize()
        {
            // The catalogue comes from AppPurchaseManager's configured builder. Initialization is
            // asynchronous and ends in OnInitialized or OnInitializeFailed.
            var builder = AppPurchaseManager.GetConfiguredBuilder();
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Ready means a controller exists. When the runtime store is the Apple store, the Apple
        /// extension must exist as well; on other stores it is not required.
        /// </summary>
        private bool IsInitialized()
        {
            bool flag = true;
            flag &= _controller != null;
            if (AppPurchaseUtils.StorePlatformOnRuntime() == AppPurchaseStorePlatform.AppleStore)
            {
                flag &= _appleExtensions != null;
            }

            return flag;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            AppPurchaseLogUtils.LogOnInitialized(controller);
            _controller = controller;
            _appleExtensions = extensions.GetExtension<IAppleExtensions>();
            NeedsRestoreButtonRxProperty.OnNext(AppPurchaseUtils.NeedRestorePurchase());
            // OnDeferred only logs deferred purchases.
            _appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
            ButtonInteractiveRxProperty.OnNext(_controller != null);
        }

        /// <summary>
        /// Runs the manager's send step for the runtime platform's store and ignores the returned
        /// flag. It returns early before initialization and only logs on platforms other than
        /// Android and iOS.
        /// </summary>
        public void ProcessPendingPurchaseIfNeeds()
        {
            if (!IsInitialized()) return;
            switch (AppPurchaseUtils.PlatformOnRuntime())
            {
                case AppPurchasePlatform.Android:
                    AppPurchasePendingProductManager.Instance.GetRequestingFlagByRequestingIfNeeds(_controller,
                        AppPurchaseStorePlatform.GooglePlayStore);
                    break;
                case AppPurchasePlatform.Ios:
                    AppPurchasePendingProductManager.Instance.GetRequestingFlagByRequestingIfNeeds(_controller,
                        AppPurchaseStorePlatform.AppleStore);
                    break;
                default:
                    DEBUG.Log("skip");
                    break;
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            AppPurchaseLogUtils.LogOnProcessPurchase(e);
            Product product = e.purchasedProduct;
            string transactionID = product.transactionID;
            string receipt = product.receipt;
            // Any answer from the store ends the tap-initiated purchase, so the flag is cleared
            // before validation, including on the rejection paths.
            _purchaseInProgress = false;

            // Validate receipt first
            PurchaseProcessingResult? validateResult = _validator.Validate(receipt);
            // A value means the receipt was rejected. That result goes back to the store
            // unchanged, and the product never enters the pending collection.
            if (validateResult.HasValue)
            {
                Crashlytics.Log(string.Format("IAppPurchase#ProcessPurchase (receipt Validation failure)(failure receipt is {0})", receipt ?? string.Empty));
                return validateResult.Value;
            }
            
            // The receipt's Store field picks the parser. Each branch records the purchase as
            // Pending, immediately tries to send it to the server, and returns Pending so the
            // store does not finish the transaction until UpdatePendingProducts confirms it.
            switch (AppPurchaseResultParser.ExtractAppStoreEnum(receipt))
            {
                case AppStore.GooglePlay:
                    AndroidPurchaseResult adP =
                        AppPurchaseResultParser.ToAndroidPurchaseResult(e.purchasedProduct, transactionID, receipt);
                    DEBUG.Log(adP);
                    AppPurchasePendingProductManager.Instance.PendingProductCollection.UpdateAndroidPendingProducts(
                        _controller,
                        adP, PurchaseProcessingResult.Pending);
                    AppPurchasePendingProductManager.Instance.GetRequestingFlagByRequestingIfNeeds(_controller,
                        AppPurchaseStorePlatform.GooglePlayStore);
                    return PurchaseProcessingResult.Pending;
                case AppStore.AppleAppStore:
                    IosPurchaseResult i =
                        AppPurchaseResultParser.ToIosPurchaseResult(e.purchasedProduct, transactionID, receipt);
                    DEBUG.Log(i);
                    AppPurchasePendingProductManager.Instance.PendingProductCollection.UpdateIosPendingProducts(
                        _controller,
                        i, PurchaseProcessingResult.Pending);
                    AppPurchasePendingProductManager.Instance.GetRequestingFlagByRequestingIfNeeds(_controller,
                        AppPurchaseStorePlatform.AppleStore);
                    return PurchaseProcessingResult.Pending;
                // A missing or unrecognised Store value is logged and answered with Complete, so
                // the store finishes the transaction without it ever reaching the pending
                // collection.
                default:
                    Crashlytics.Log(string.Format("IAppPurchase#ProcessPurchase (receipt ExtractAppStoreEnum failure)(failure receipt is {0})", receipt ?? string.Empty));
                    return PurchaseProcessingResult.Complete;
            }
        }

        /// <summary>
        /// Only logs the failure and clears the flag; nothing is pushed to the error stream.
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
            AppPurchaseLogUtils.LogOnPurchaseFailed(item, r);
            _purchaseInProgress = false;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            AppPurchaseLogUtils.LogOnInitializeFailed(error);
            AppPurchaseErrorRxProperty.OnNext(AppPurchaseErrorType.InitializeError);
        }

        /// <summary>
        /// Checks in this order: not initialized (restarts initialization, returns
        /// PurchaseInProgressOnSystem); a purchase already with the store
        /// (PurchaseInProgressOnSystem); a server request running or just started
        /// (PurchaseInProgress); product ID not in the catalogue (PurchaseInProgress). Otherwise it
        /// starts the purchase and returns Purchase.
        /// </summary>
        public AppPurchaseHookOnClickBuyButtonResult HookOnClickBuyButton(AppPurchaseProductType productType)
        {
            AppPurchaseLogUtils.LogOnHookOnClickBuyButton();
            if (!IsInitialized())
            {
                DoPurchasingInitialize();
                return AppPurchaseHookOnClickBuyButtonResult.PurchaseInProgressOnSystem;
            }

            if (_purchaseInProgress)
            {
                AppPurchaseLogUtils.Log("Please wait, purchasing ...");
                return AppPurchaseHookOnClickBuyButtonResult.PurchaseInProgressOnSystem;
            }

            // This call has a side effect. When no request is running but a pending product
            // exists, it starts sending that product and returns true, so the tap is spent on
            // delivering the earlier purchase first.
            bool requestingNow = AppPurchasePendingProductManager.Instance.GetRequestingFlagByRequestingIfNeeds(
                _controller,
                AppPurchaseUtils.StorePlatformOnRuntime());
            if (requestingNow)
            {
                AppPurchaseLogUtils.Log("Please wait, purchasing ...");
                return AppPurchaseHookOnClickBuyButtonResult.PurchaseInProgress;
            }

            // Matches on definition.id; Find returns null when no product has that ID.
            Product targetProduct = _controller.products.all.ToList()
                .Find(e => e.definition.id == productType.ProductId);
            if (targetProduct == null)
            {
                return AppPurchaseHookOnClickBuyButtonResult.PurchaseInProgress;
            }

            // Set before InitiatePurchase so that a second tap in between is refused.
            _purchaseInProgress = true;
            _controller.InitiatePurchase(targetProduct);
            return AppPurchaseHookOnClickBuyButtonResult.Purchase;
        }

        private void OnDeferred(Product item)
        {
            AppPurchaseLogUtils.LogOnDeferred(item);
        }
    }
}
