namespace Telrinia
{
public enum PurchaseAnalyticsEvent
{
	Coin25Product = 0,
	Coin50Product = 1,
	Coin250Product = 2,
	Coin750Product = 3,
}
}
