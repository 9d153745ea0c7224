/*
 * An API response exposes its result type and two validity checks.
 */
namespace Telrinia
{
public interface IApiResponse
{
	string ResultType { get; }
	bool Check();
	bool CheckForError();
}
}
