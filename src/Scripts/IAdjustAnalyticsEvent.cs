/*
 * Contract for an event reported to Adjust: its id, revenue and currency.
 */
using JetBrains.Annotations;
namespace Telrinia
{
public interface IAdjustAnalyticsEvent
{
	[NotNull]
	string GetEventId();
	int GetRevenue();
	[NotNull]
	string GetRevenueCurrency();
}
}
