/*
 * Gives the rest of the game one static entry point for in-app purchasing, backed by an
 * IAppPurchase core that is created lazily. The facade owns its own subjects. When the core is
 * built, StartSubscrivers pipes the core's streams into them, so observables handed out before the
 * core exists start emitting once it is created. While TutorialModel reports the tutorial, every
 * public call avoids creating the core. In that state the getters return subjects that only hold
 * their starting values.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Telrinia
{
    public class AppPurchase
    {
        private static readonly AppPurchase Instance = new AppPurchase();

        /// <summary>
        /// The field is volatile so the first, unlocked null check in GetCoreInstance sees a fully
        /// published reference from another thread.
        /// </summary>
        private volatile IAppPurchase _lazyinitialized;
        private readonly object Lock = new object();

        /// <summary>
        /// The BehaviorSubjects start at false, so a new subscriber gets false at once, or the
        /// latest forwarded value after that.
        /// </summary>
        private readonly BehaviorSubject<bool> _buttonInteractiveRxProperty = new BehaviorSubject<bool>(false);
        private readonly Subject<AppPurchaseErrorType> _appPurchaseErrorEvent = new Subject<AppPurchaseErrorType>();
        private readonly BehaviorSubject<bool> _nowPurchasingRxProperty = new BehaviorSubject<bool>(false);

        private AppPurchase()
        {
        }

        private IAppPurchase GetCoreInstance()
        {
            // This is double-checked locking. The second check inside the lock stops two threads
            // from each building an AppPurchaseImpl and wiring duplicate forwarders.
            if (_lazyinitialized == null) {
                lock(Lock) {
                    if (_lazyinitialized == null) {
                        _lazyinitialized = new AppPurchaseImpl();
                        StartSubscrivers(_lazyinitialized);
                    }
                }
            }

            return _lazyinitialized;
        }

        private void StartSubscrivers(IAppPurchase appPurchaseImpl)
        {
            appPurchaseImpl.GetButtonInteractiveRxProperty()
                .Subscribe(x => _buttonInteractiveRxProperty.OnNext(x));

            appPurchaseImpl.GetAppPurchaseErrorObserable()
                .Subscribe(x => _appPurchaseErrorEvent.OnNext(x));

            var nowRequestingSubject = appPurchaseImpl.GetNowRequestingBehaviorObservable();
            var existsNotCompletedProduct = appPurchaseImpl.GetPendingProductExistsBehaviorObservable();
            // CombineLatest emits only after both sources have emitted at least once. After that,
            // purchasing counts as in progress while a request is running or a pending product
            // exists. For example, requesting=false with pending=true forwards true.
            Observable.CombineLatest(nowRequestingSubject, existsNotCompletedProduct, (b1, b2) => {
                return b1 || b2;
            }).Subscribe(x => _nowPurchasingRxProperty.OnNext(x));
        }

        private void PrepareCoreInstanceIfNeeds()
        {
            // During the tutorial the core is not created, so the getters below return the
            // facade's idle subjects.
            if (TutorialModel.IsInTutorial()) return;
            if (_lazyinitialized != null) return;
            var tmp = GetCoreInstance();
        }

        public static IObservable<bool> GetNowPurchasingBehaviorObservable()
        {
            Instance.PrepareCoreInstanceIfNeeds();
            return Instance._nowPurchasingRxProperty;
        }
    
        public static IObservable<AppPurchaseErrorType> GetAppPurchaseErrorObservable()
        {
            Instance.PrepareCoreInstanceIfNeeds();
            return Instance._appPurchaseErrorEvent;
        }
    
        public static IObservable<bool> GetButtonInteractiveBehaviorObservable()
        {
            Instance.PrepareCoreInstanceIfNeeds();
            return Instance._buttonInteractiveRxProperty;
        }
    
        public static void ProcessPendingPurchaseIfNeeds()
        {
            if (TutorialModel.IsInTutorial()) return;
            Instance.GetCoreInstance().ProcessPendingPurchaseIfNeeds();
        }

        public static AppPurchaseHookOnClickBuyButtonResult HookOnClickBuyButton(AppPurchaseProductType productType)
        {
            // In the tutorial the buy tap is answered as if a purchase were already in progress,
            // and the store core is never touched.
            if (TutorialModel.IsInTutorial()) return AppPurchaseHookOnClickBuyButtonResult.PurchaseInProgressOnSystem;
            return Instance.GetCoreInstance().HookOnClickBuyButton(productType);
        }
    }
}
