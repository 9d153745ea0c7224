/*
 * Buttons an item alert reports as clicked: YES, Charge or NO.
 */
namespace Telrinia
{
public enum ItemAlertYesNoClickType
{
	YES = 0,
	Charge = 1,
	NO = 2,
}
}
