/*
 * Request for the item consume update; ApiRequestFacade supplies its parameters.
 */
namespace Telrinia
{
    public class UserItemConsumeUpdateApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/user/item/consume/update";
    }
}
