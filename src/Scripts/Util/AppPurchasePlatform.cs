/*
 * Kinds of device the app may run on, with fixed numeric values.
 */
namespace Telrinia
{
    /// <summary>
    /// アプリが動いている端末の種類
    /// </summary>
    public enum AppPurchasePlatform
    {
        Android = 0,
        Ios = 1,
        Others = 2,
    }
}
