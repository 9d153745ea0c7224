/*
 * Groups the button enums for one-button and two-button overlays.
 */
namespace Telrinia
{
public static class OverlayClickType
{
	public enum Yes
	{
		Yes = 0,
	}
	public enum YesNo
	{
		Yes = 0,
		No = 1,
	}
}
}
