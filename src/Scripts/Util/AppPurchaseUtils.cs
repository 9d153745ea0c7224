/*
 * Answers which platform and which store the app runs on. Each answer is computed once and cached
 * in a nullable static field. IsUnityAndroid returns true and IsUnityIos returns false, so
 * PlatformOnRuntime is Android. The store is GooglePlayStore when StandardPurchasingModule reports
 * GooglePlay, and Others otherwise.
 */
using UnityEngine.Purchasing;

namespace Telrinia
{
    public static class AppPurchaseUtils
    {
        /// <summary>
        /// Null until first asked. Once set it is never reset, so later changes in what the helper
        /// checks return have no effect.
        /// </summary>
        private static AppPurchasePlatform? _platformOnRuntime;
        private static AppPurchaseStorePlatform? _storePlatformOnRuntime;

        public static bool IsUnityAndroid()
        {
            return true;
        }

        public static bool IsUnityIos()
        {
            return false;
        }

        /// <summary>
        /// True only for the two stores that the pending-product flow handles.
        /// </summary>
        public static bool IsGooglePlayStoreOrAppleStoreOnRuntime()
        {
            switch (StorePlatformOnRuntime())
            {
                case AppPurchaseStorePlatform.GooglePlayStore:
                case AppPurchaseStorePlatform.AppleStore:
                    return true;
                default:
                    return false;
            }
        }

        public static AppPurchasePlatform PlatformOnRuntime()
        {
            if (!_platformOnRuntime.HasValue)
            {
                if (IsAndroidPlatform())
                {
                    _platformOnRuntime = AppPurchasePlatform.Android;
                }
                else if (IsIosPlatform())
                {
                    _platformOnRuntime = AppPurchasePlatform.Ios;
                }
                else
                {
                    _platformOnRuntime = AppPurchasePlatform.Others;
                }
            }

            return _platformOnRuntime.Value;
        }

        public static AppPurchaseStorePlatform StorePlatformOnRuntime()
        {
            if (!_storePlatformOnRuntime.HasValue)
            {
                if (IsGooglePlayStore())
                {
                    _storePlatformOnRuntime = AppPurchaseStorePlatform.GooglePlayStore;
                }
                else if (IsAppleStore())
                {
                    _storePlatformOnRuntime = AppPurchaseStorePlatform.AppleStore;
                }
                else
                {
                    _storePlatformOnRuntime = AppPurchaseStorePlatform.Others;
                }
            }

            return _storePlatformOnRuntime.Value;
        }

        /// <summary>
        /// Restore is needed only on the Apple store.
        /// </summary>
        public static bool NeedRestorePurchase()
        {
            return StorePlatformOnRuntime() == AppPurchaseStorePlatform.AppleStore;
        }

        private static bool IsGooglePlayStore()
        {
            // Both conditions must hold: running on Android is not enough when the purchasing
            // module reports an app store other than GooglePlay.
            return IsAndroidPlatform() &&
                   StandardPurchasingModule.Instance().appStore == AppStore.GooglePlay;
        }

        private static bool IsAppleStore()
        {
            return IsIosPlatform();
        }

        private static bool IsAndroidPlatform()
        {
            return IsUnityAndroid();
        }

        private static bool IsIosPlatform()
        {
            return IsUnityIos();
        }
    }
}
