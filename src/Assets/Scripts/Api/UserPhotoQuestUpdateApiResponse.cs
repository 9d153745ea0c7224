/*
 * Response of the photo quest update; its result has no fields, and Check always passes.
 */
using System;

namespace Telrinia
{
    [Serializable]
    public class UserPhotoQuestUpdateApiResponse : BasicApiResponse
    {
        public UserPhotoQuestUpdateApiResponseResult result;

        public override bool Check()
        {
            return true;
        }
    }

    [Serializable]
    public class UserPhotoQuestUpdateApiResponseResult
    {
    }
}
