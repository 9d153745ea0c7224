/*
 * Request whose only own setting is the /auth/show path.
 */
namespace Telrinia
{
    public class AuthShowApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/auth/show";
    }
}
