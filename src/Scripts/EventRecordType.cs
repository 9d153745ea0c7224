/*
 * Analytics service an event is recorded to: Adjust or Unity Analytics.
 */
namespace Telrinia
{
public enum EventRecordType
{
	Adjust = 0,
	UnityAnalytics = 1,
}
}
