/*
 * Request that updates the user's photo quests.
 */
namespace Telrinia
{
    public class UserPhotoQuestUpdateApiRequest : BasicApiRequest
    {
        public override string Path =>
            "/user/photo-quest/update";
    }
}
