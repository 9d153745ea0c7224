/*
 * Sync state of item consumption status: initial, none, syncing or error.
 */
namespace Telrinia
{
public enum UserItemConsumeStatusSyncStatus
{
	Initial = 0,
	None = 1,
	Syncing = 2,
	Error = 3,
}
}
