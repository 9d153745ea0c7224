/*
 * Request for the user's current currency.
 */
namespace Telrinia
{
    public class PaymentShowApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/payment/show";
    }
}
