/*
 * An event reported to Unity Analytics, identified by a non-null name.
 */
using JetBrains.Annotations;
namespace Telrinia
{
public interface IUnityAnalyticsEvent
{
	[NotNull]
	string GetEventName();
}
}
