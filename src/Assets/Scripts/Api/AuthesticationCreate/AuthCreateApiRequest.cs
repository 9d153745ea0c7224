/*
 * Request whose only own setting is the /auth/create path.
 */
namespace Telrinia
{
    public class AuthCreateApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/auth/create";
    }
}
