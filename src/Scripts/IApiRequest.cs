/*
 * Describes an API call as an HTTP method, a path and a parameter dictionary.
 */
using System.Collections.Generic;
namespace Telrinia
{
public interface IApiRequest
{
	ApiRequestMethod Method { get; }
	string Path { get; }
	Dictionary<string, object> GetParameter();
}
public enum ApiRequestMethod
{
	GET = 0,
	POST = 1,
	PUT = 2,
	DELETE = 3,
}
}
