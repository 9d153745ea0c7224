/*
 * Map ids start at 1, so default(MapMasterType) names no map.
 */
namespace Telrinia
{
public enum MapMasterType
{
	Room = 1,
	Park = 2,
	Spa = 3,
	SuperMarket = 4,
	Restaurant = 5,
	Zoo = 6,
	Ramen = 7,
	Aquarium = 8,
	DemonicWorld = 9,
	Universe = 10,
}
}
