/*
 * Response of the Android purchase registration. GetPaymentResultType maps "payment_valid" to
 * Valid and "payment_invalid" to Invalid; any other result_type, null included, maps to Unknown.
 * Check always passes, so callers must inspect the result type, and the result carries the new
 * currency total.
 */
using System;

namespace Telrinia
{
    [Serializable]
    public class PaymentInAppPurchasePaymentAndroidCreateApiResponse : BasicApiResponse
    {
        public PaymentInAppPurchasePaymentAndroidCreateApiResponseResult result;

        public PaymentInAppPurchasePaymentApiRequestResultType GetPaymentResultType()
        {
            switch (result_type)
            {
                case "payment_valid":
                    return PaymentInAppPurchasePaymentApiRequestResultType.Valid;
                case "payment_invalid":
                    return PaymentInAppPurchasePaymentApiRequestResultType.Invalid;
                default:
                    return PaymentInAppPurchasePaymentApiRequestResultType.Unknown;
            }
        }

        public override bool Check()
        {
            return true;
        }
    }

    [Serializable]
    public class PaymentInAppPurchasePaymentAndroidCreateApiResponseResult
    {
        public int total_currency;
    }
}
