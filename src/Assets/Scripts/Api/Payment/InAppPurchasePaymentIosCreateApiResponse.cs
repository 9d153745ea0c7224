/*
 * Response of the iOS purchase registration, mirroring the Android response. result_type
 * "payment_valid" and "payment_invalid" map to Valid and Invalid, and anything else maps to
 * Unknown. Check accepts every response, and the result carries the updated total_currency.
 */
using System;

namespace Telrinia
{
    [Serializable]
    public class PaymentInAppPurchasePaymentIosCreateApiResponse : BasicApiResponse
    {
        public PaymentInAppPurchasePaymentIosCreateApiResponseResult result;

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
    public class PaymentInAppPurchasePaymentIosCreateApiResponseResult
    {
        public int total_currency;
    }
}
