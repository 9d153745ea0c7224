/*
 * Pair of identify and secret for one account, set only in the constructor and built by
 * AuthManager and AuthCreateApiResponse.
 */
namespace Telrinia
{
    /// <summary>
    /// ゲームサーバーのアカウントの認証情報。Identify はユーザーIDとして画面にも表示される。
    /// </summary>
    public struct UserAuthData
    {
        public UserAuthData(string identify, string secret)
        {
            Identify = identify;
            Secret = secret;
        }

        public string Identify { get; private set; }

        public string Secret { get; private set; }
    }
}
