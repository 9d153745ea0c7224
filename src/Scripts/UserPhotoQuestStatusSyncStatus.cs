/*
 * Sync state of photo quest status: initial, none, syncing or error.
 */
namespace Telrinia
{
public enum UserPhotoQuestStatusSyncStatus
{
	Initial = 0,
	None = 1,
	Syncing = 2,
	Error = 3,
}
}
