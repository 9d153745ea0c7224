/*
 * Holds the URL and "{}" body for the version request, and the version response model. That model
 * does not derive from BasicApiResponse, so it has no result_type. Its own Check requires a major
 * version of at least 1 and a minor version of at least 0.
 */
using System;
using UnityEngine;

namespace Telrinia
{
    public static class VersionShowApi
    {
        /// <summary>
        /// Static field initializers run once, when the class is first used, so the URL is built
        /// from AwsConstants.ApiUrl() at that point and then kept.
        /// </summary>
        public static string VersionApiUrl = AwsConstants.ApiUrl() + "/version/show";
        public static byte[] EmptyRequestBody = StringUtils.Utf8StringToBytes("{}");
    }

    [Serializable]
    public class VersionApiResponse
    {
        public int require_major_version;
        public int require_minor_version;

        public virtual bool Check()
        {
            return require_major_version >= 1 &&
                   require_minor_version >= 0;
        }
    }
}
