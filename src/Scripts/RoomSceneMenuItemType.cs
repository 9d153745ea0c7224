/*
 * Room menu entries are numbered from 1, so the value 0 names no entry.
 */
namespace Telrinia
{
public enum RoomSceneMenuItemType
{
	GachaValue = 1,
	ItemShopValue = 2,
	PlayerDataValue = 3,
	AddKinghtValue = 4,
	PhotoBookValue = 5,
	AlbumValue = 6,
	MapValue = 7,
	HelpValue = 8,
}
}
