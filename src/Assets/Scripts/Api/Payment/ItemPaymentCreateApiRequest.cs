/*
 * Request that buys one item, identified by the item id parameter.
 */
namespace Telrinia
{
    public class PaymentItemPaymentCreateApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/payment/item-payment/create";
    }
}
