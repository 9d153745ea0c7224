/*
 * Extension methods that turn a ResponseTypeEnum into a numeric code and a result_type string.
 * Only the payment not-enough-money member has its own values: 40201 and its member name as text.
 * Every other member, UNKNOWN_ERROR included, falls to 99999 and "UNKNOWN_ERROR".
 */
namespace Telrinia
{
    public static class ResponseTypeEnumUtils
    {
        public static int GetResponseTypeCode(this ResponseTypeEnum responseTypeEnum)
        {
            switch (responseTypeEnum)
            {
                // 決済
                case ResponseTypeEnum.PAYMENT_NOT_ENOUGH_MONEY_ERROR:
                    return 40201;
                case ResponseTypeEnum.UNKNOWN_ERROR:
                default:
                    return 99999;
            }
        }

        public static string GetResultType(this ResponseTypeEnum responseTypeEnum)
        {
            switch (responseTypeEnum)
            {
                // 決済
                case ResponseTypeEnum.PAYMENT_NOT_ENOUGH_MONEY_ERROR:
                    return "PAYMENT_NOT_ENOUGH_MONEY_ERROR";
                case ResponseTypeEnum.UNKNOWN_ERROR:
                default:
                    return "UNKNOWN_ERROR";
            }
        }
    }
}
