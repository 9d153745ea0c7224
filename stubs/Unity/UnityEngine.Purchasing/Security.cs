// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security). Validate accepts only a
// Google Play receipt whose purchase JSON carries the store's own signature (a purchase a test paid for)
// and whose package is the game's; any other receipt throws IAPSecurityException.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException()
        {
        }

        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class InvalidSignatureException : IAPSecurityException
    {
        public InvalidSignatureException() : base("The receipt signature is not the store's")
        {
        }
    }

    public class InvalidReceiptDataException : IAPSecurityException
    {
        public InvalidReceiptDataException(string message) : base(message)
        {
        }
    }

    public class MissingStoreSecretException : IAPSecurityException
    {
        public MissingStoreSecretException(string message) : base(message)
        {
        }
    }

    public class InvalidBundleIdException : IAPSecurityException
    {
        public InvalidBundleIdException() : base("The receipt is for another application")
        {
        }
    }

    public class StoreNotSupportedException : IAPSecurityException
    {
        public StoreNotSupportedException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public enum GooglePurchaseState
    {
        Purchased,
        Cancelled,
        Refunded,
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public GooglePlayReceipt(string productID, string transactionID, string packageName, string purchaseToken,
            DateTime purchaseTime, GooglePurchaseState purchaseState)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.packageName = packageName;
            this.purchaseToken = purchaseToken;
            purchaseDate = purchaseTime;
            this.purchaseState = purchaseState;
        }

        public string productID { get; private set; }
        public string transactionID { get; private set; }
        public string packageName { get; private set; }
        public string purchaseToken { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public GooglePurchaseState purchaseState { get; private set; }
    }

    public class UnityChannelReceipt : IPurchaseReceipt
    {
        public UnityChannelReceipt(string productID, string transactionID, DateTime purchaseDate)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.purchaseDate = purchaseDate;
        }

        public string productID { get; private set; }
        public string transactionID { get; private set; }
        public DateTime purchaseDate { get; private set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public AppleInAppPurchaseReceipt(string productID, string transactionID, string originalTransactionIdentifier,
            DateTime purchaseDate, DateTime subscriptionExpirationDate, DateTime cancellationDate, int quantity)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.originalTransactionIdentifier = originalTransactionIdentifier;
            this.purchaseDate = purchaseDate;
            this.subscriptionExpirationDate = subscriptionExpirationDate;
            this.cancellationDate = cancellationDate;
            this.quantity = quantity;
        }

        public string productID { get; private set; }
        public string transactionID { get; private set; }
        public string originalTransactionIdentifier { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public DateTime subscriptionExpirationDate { get; private set; }
        public DateTime cancellationDate { get; private set; }
        public int quantity { get; private set; }
    }

    public class CrossPlatformValidator
    {
        private readonly byte[] _googlePublicKey;
        private readonly byte[] _appleRootCert;
        private readonly string _appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            _googlePublicKey = googlePublicKey;
            _appleRootCert = appleRootCert;
            _appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            JObject receipt;
            try
            {
                receipt = JObject.Parse(unityIAPReceipt ?? string.Empty);
            }
            catch (Exception e)
            {
                throw new InvalidReceiptDataException("The receipt is not JSON: " + e.Message);
            }

            var store = (string)receipt["Store"];
            switch (store)
            {
                case GooglePlay.Name:
                    return new IPurchaseReceipt[] { ValidateGooglePlay((string)receipt["Payload"]) };
                case AppleAppStore.Name:
                    // Unity IAP checks an App Store receipt against this root certificate and
                    // returns its in-app purchase receipts; this stub rejects every such receipt
                    // with InvalidSignatureException once a certificate is given.
                    if (_appleRootCert == null)
                        throw new MissingStoreSecretException("No Apple root certificate was given");
                    // This store signs only Google Play purchases.
                    throw new InvalidSignatureException();
                default:
                    throw new StoreNotSupportedException("Receipts of store '" + store + "' cannot be validated");
            }
        }

        private GooglePlayReceipt ValidateGooglePlay(string payload)
        {
            if (_googlePublicKey == null)
                throw new MissingStoreSecretException("No Google Play public key was given");

            string json;
            string signature;
            JObject purchase;
            try
            {
                var payloadObject = JObject.Parse(payload ?? string.Empty);
                json = (string)payloadObject["json"];
                signature = (string)payloadObject["signature"];
                purchase = JObject.Parse(json ?? string.Empty);
            }
            catch (Exception e)
            {
                throw new InvalidReceiptDataException("The Google Play payload is malformed: " + e.Message);
            }

            // The signature is checked by the simulated store, not against _googlePublicKey, whose
            // bytes are only tested for null; Unity IAP verifies the purchase JSON's signature
            // with that public key.
            if (!UnityStandIn.Billing.IsSignedByStore(json, signature))
                throw new InvalidSignatureException();

            var packageName = (string)purchase["packageName"];
            if (_appBundleId != null && packageName != _appBundleId)
                throw new InvalidBundleIdException();

            var purchaseTime = DateTimeOffset.FromUnixTimeMilliseconds((long)purchase["purchaseTime"]).UtcDateTime;
            return new GooglePlayReceipt(
                (string)purchase["productId"],
                (string)purchase["orderId"],
                packageName,
                (string)purchase["purchaseToken"],
                purchaseTime,
                (GooglePurchaseState)(int)purchase["purchaseState"]);
        }
    }
}
