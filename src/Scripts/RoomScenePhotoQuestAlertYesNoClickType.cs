/*
 * Choice clicked on the room scene photo quest alert: YES or NO.
 */
namespace Telrinia
{
public enum RoomScenePhotoQuestAlertYesNoClickType
{
	YES = 0,
	NO = 1,
}
}
