/*
 * Request for a random character purchase, sent with no parameters.
 */
namespace Telrinia
{
    public class PaymentCharacterRandomPaymentCreateApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/payment/character-random-payment/create";
    }
}
