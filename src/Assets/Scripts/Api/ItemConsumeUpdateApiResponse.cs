/*
 * Response of the item consume update; its result class has no fields, and Check always passes
 * without reading result_type.
 */
using System;

namespace Telrinia
{
    [Serializable]
    public class UserItemConsumeUpdateApiResponse : BasicApiResponse
    {
        public UserItemConsumeUpdateApiResponseResult result;

        public override bool Check()
        {
            return true;
        }
    }

    [Serializable]
    public class UserItemConsumeUpdateApiResponseResult
    {
    }
}
