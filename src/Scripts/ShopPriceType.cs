/*
 * The currency a shop price is paid in, with NONE as the zero value.
 */
namespace Telrinia
{
public enum ShopPriceType
{
	NONE = 0,
	MONEY = 1,
	Point = 2,
}
}
