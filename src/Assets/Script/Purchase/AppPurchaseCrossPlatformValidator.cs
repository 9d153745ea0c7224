/*
 * Checks store receipts locally with Unity IAP's CrossPlatformValidator, using tangle data only
 * for the platform the app runs on. Configure must run before Validate when AppPurchaseConstants
 * enables validation, because only Configure builds the validator. Validate returns Complete for a
 * receipt that throws IAPSecurityException and null in every other case, including when it skips
 * validation. A non-null result therefore means the receipt was rejected. Details of receipts that
 * pass are written to the Unity log.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Telrinia
{
    public class AppPurchaseCrossPlatformValidator
    {
        /// <summary>
        /// This stays null when validation is disabled. Validate's first guard returns before using
        /// it in that case.
        /// </summary>
        private CrossPlatformValidator validator;
    
        public void Configure()
        {
            // CrossPlatformValidator configure
            if (AppPurchaseConstants.IsReceiptValidationEnabled) {
                // Prepare the validator with the store tangles,
                // the Unity Application Identifier and the Bundle Identifier for iOS.
                string appIdentifier = Application.identifier;
                // Each tangle getter passes null for the store of the other platform, so the
                // validator only has key data for the current platform.
                validator = new CrossPlatformValidator(
                    GetGooglePlayTangle(),
                    GetAppleTangle(),
                    appIdentifier);
            }
        }

        private byte[] GetGooglePlayTangle()
        {
            return AppPurchaseUtils.IsUnityAndroid() ? GooglePlayTangle.Data() : null;
        }

        private byte[] GetAppleTangle()
        {
            return AppPurchaseUtils.IsUnityIos() ? AppleTangle.Data() : null;
        }

        /// <summary>
        /// Null means "no verdict". It covers validation being off, a store other than Google Play
        /// or Apple at runtime, the editor, and a receipt that passed.
        /// </summary>
        public PurchaseProcessingResult? Validate(string receipt)
        {
            if (!AppPurchaseConstants.IsReceiptValidationEnabled) return null;
        
            if (!AppPurchaseUtils.IsGooglePlayStoreOrAppleStoreOnRuntime()) return null;

            if (Environment.IsEditor) return null;
        
            // Only IAPSecurityException is caught, so other exceptions thrown by the validator
            // reach the caller.
            try {
                // On Google Play, result has a single product ID.
                // On Apple stores, receipts contain multiple products.
                IPurchaseReceipt[] result = validator.Validate(receipt);
                Debug.Log("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result) {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);

                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (google!=null) {
                        Debug.Log(google.purchaseState);
                        Debug.Log(google.purchaseToken);
                    }

                    UnityChannelReceipt unity = productReceipt as UnityChannelReceipt;
                    if (unity!=null) {
                        Debug.Log(unity.productID);
                        Debug.Log(unity.purchaseDate);
                        Debug.Log(unity.transactionID);
                    }

                    AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                    if (apple!=null) {
                        Debug.Log(apple.originalTransactionIdentifier);
                        Debug.Log(apple.subscriptionExpirationDate);
                        Debug.Log(apple.cancellationDate);
                        Debug.Log(apple.quantity);
                    }
                }
            } catch (IAPSecurityException reason) {
                Debug.Log("Invalid receipt, not unlocking content. " + reason);
                // PurchaseProcessingResult.Complete tells Unity IAP the transaction is finished,
                // so a rejected receipt is closed out, as the log line says, without unlocking
                // content.
                return PurchaseProcessingResult.Complete;
            }

            return null;
        }
    }
}
