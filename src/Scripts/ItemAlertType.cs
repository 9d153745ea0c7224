/*
 * Kinds of item alert, from a normal purchase to a shortage, a charge prompt and done.
 */
namespace Telrinia
{
public enum ItemAlertType
{
	MoneyNormal = 0,
	PointNormal = 1,
	NotEnoughMoney = 2,
	NeedsCharge = 3,
	Done = 4,
}
}
