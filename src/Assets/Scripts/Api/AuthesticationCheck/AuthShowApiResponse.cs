/*
 * Response model for /auth/show as filled by JsonUtility. GetAuthResult turns the result_type
 * string into the AuthResult value used by the facade's credential check. Check always passes, so
 * result_type is the only thing callers look at.
 */
using System;
namespace Telrinia
{
    /// <summary>
    /// /auth/showのレスポンス
    /// </summary>
    [Serializable] // jsonUtility.FromJsonで読み込むために必要
    public class AuthShowApiResponseResult
    {
    }

    /// <summary>
    /// /auth/showのレスポンス。送った認証情報が使えるかどうかを result_type で返す。
    /// </summary>
    [Serializable]
    public class AuthShowApiResponse : BasicApiResponse
    {
        public enum AuthResult
        {
            Valid = 0,
            Invalid = 1,
            UnknownError = 2,
        }

        public AuthShowApiResponseResult result;

        public AuthResult GetAuthResult()
        {
            // Matching is exact and case-sensitive; a null or unlisted result_type falls to
            // default and yields UnknownError.
            switch (result_type)
            {
                case "auth_valid":
                    return AuthResult.Valid;
                case "auth_invalid":
                    return AuthResult.Invalid;
                default:
                    return GetUnknownErrorAuthResult();
            }
        }

        public static AuthResult GetUnknownErrorAuthResult()
        {
            return AuthResult.UnknownError;
        }

        public override bool Check()
        {
            return true;
        }
    }
}
