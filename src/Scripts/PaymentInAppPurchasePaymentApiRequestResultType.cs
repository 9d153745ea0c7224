/*
 * Outcome of an in-app purchase payment API request: valid, invalid or unknown.
 */
namespace Telrinia
{
public enum PaymentInAppPurchasePaymentApiRequestResultType
{
	Valid = 0,
	Invalid = 1,
	Unknown = 2,
}
}
