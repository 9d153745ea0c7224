/*
 * Kinds of store used for in-app purchases, with fixed numeric values.
 */
namespace Telrinia
{
    /// <summary>
    /// アプリ内課金に使うストアの種類
    /// </summary>
    public enum AppPurchaseStorePlatform
    {
        GooglePlayStore = 0,
        AppleStore = 1,
        Others = 2,
    }
}
