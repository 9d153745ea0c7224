/*
 * Response of /payment/show carrying the user's currency; Check always passes, so a missing result
 * is not rejected.
 */
using System;

namespace Telrinia
{
    [Serializable]
    public class PaymentShowApiResponse : BasicApiResponse
    {
        public PaymentShowApiResponseResult result;

        public override bool Check()
        {
            return true;
        }
    }

    [Serializable]
    public class PaymentShowApiResponseResult
    {
        public int currency;
    }
}
