/*
 * Step of the Twitter post flow: logging in or posting.
 */
namespace Telrinia
{
public enum TwitterPostFlowType
{
	Login = 0,
	Post = 1,
}
}
