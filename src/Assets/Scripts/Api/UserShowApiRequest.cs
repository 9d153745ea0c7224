/*
 * Request for the user's full state, sent with no parameters.
 */
namespace Telrinia
{
    public class UserShowApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/user/show";
    }
}
