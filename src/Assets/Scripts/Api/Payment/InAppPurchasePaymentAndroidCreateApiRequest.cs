/*
 * Request that registers an Android in-app purchase with the server.
 */
namespace Telrinia
{
    public class PaymentInAppPurchasePaymentAndroidCreateApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/payment/in-app-purchase-payment/android/create";
    }
}
