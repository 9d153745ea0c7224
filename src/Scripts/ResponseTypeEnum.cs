/*
 * Response types: a not-enough-money payment error and an unknown error.
 */
namespace Telrinia
{
public enum ResponseTypeEnum
{
	PAYMENT_NOT_ENOUGH_MONEY_ERROR = 0,
	UNKNOWN_ERROR = 1,
}
}
