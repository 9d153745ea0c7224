/*
 * Request that registers an iOS in-app purchase with the server.
 */
namespace Telrinia
{
    public class PaymentInAppPurchasePaymentIosCreateApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/payment/in-app-purchase-payment/ios/create";
    }
}
