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
}
