/*
 * Response of /auth/create that carries a new account's identify and secret. Check adds to the
 * base check that result and both strings are present. ToUserAuthData relies on this because it
 * reads them without null checks.
 */
using System;

namespace Telrinia
{
    /// <summary>
    /// /auth/createのレスポンス。サーバーが作ったアカウントの認証情報を持つ。
    /// </summary>
    [Serializable]
    public class AuthCreateApiResponse : BasicApiResponse
    {
        public AuthCreateApiResponseResult result;

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }

            return result != null &&
                   !string.IsNullOrEmpty(result.identify) &&
                   !string.IsNullOrEmpty(result.secret);
        }

        public UserAuthData ToUserAuthData()
        {
            return new UserAuthData(result.identify, result.secret);
        }
    }

    [Serializable]
    public class AuthCreateApiResponseResult
    {
        public string identify;
        public string secret;
    }
}
