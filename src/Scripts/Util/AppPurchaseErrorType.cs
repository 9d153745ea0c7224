/*
 * Kinds of in-app purchase failure, each with a fixed numeric value.
 */
namespace Telrinia
{
    /// <summary>
    /// アプリ内課金で起きたエラーの種類
    /// </summary>
    public enum AppPurchaseErrorType
    {
        NetworkError = 0,
        InitializeError = 1,
        UnknownError = 2,
    }
}
