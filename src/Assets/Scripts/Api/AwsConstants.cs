/*
 * Holds the game server base URL, which ApiUrl returns unchanged.
 */
namespace Telrinia
{
    public static class AwsConstants
    {
        private const string ApiBaseUrl = "https://api.telrinia.example";

        /// <summary>
        /// ゲームサーバーAPIのURL。各APIのパスは "/" から始まるので、末尾に "/" は付けない。
        /// </summary>
        public static string ApiUrl()
        {
            return ApiBaseUrl;
        }
    }
}
