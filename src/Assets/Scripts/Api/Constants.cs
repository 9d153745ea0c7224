/*
 * Platform reports "ios" when the runtime is iPhone and "android" for every other runtime.
 */
namespace Telrinia
{
    public static class Constants
    {
        /// <summary>
        /// サーバーにアカウントを作る時に送る端末の種類
        /// </summary>
        public static string Platform
        {
            get { return Environment.IsRuntimeIphone() ? "ios" : "android"; }
        }
    }
}
