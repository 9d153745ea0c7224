/*
 * Result of a reward video: success, failure or canceled.
 */
namespace Telrinia
{
public enum VideoRewardResult
{
	Success = 0,
	Failure = 1,
	Canceled = 2,
}
}
