/*
 * Plain width and height pair, as floats, for an iOS native size.
 */
namespace Telrinia
{
public struct IosNativeSize
{
	public float Width;
	public float Height;
}
}
