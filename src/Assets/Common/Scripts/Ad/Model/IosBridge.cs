/*
 * Gets the screen size from a native function on an iPhone and gives out its width or its height.
 * On any other runtime both are null. Each getter calls the native function afresh.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// iOS のネイティブプラグインから画面の大きさを受け取ります。iOS 以外では値がありません。
    /// </summary>
    public static class IosBridge
    {
        public static float? GetScreenWidth()
        {
            var size = GetNativeScreenSize();
            return size.HasValue ? size.Value.Width : (float?) null;
        }

        public static float? GetScreenHeight()
        {
            var size = GetNativeScreenSize();
            return size.HasValue ? size.Value.Height : (float?) null;
        }

        private static IosNativeSize? GetNativeScreenSize()
        {
            // The runtime check keeps the call into the __Internal entry point to iPhone runtimes
            // only.
            if (!Environment.IsRuntimeIphone())
            {
                return null;
            }

            return _telriniaGetScreenSize();
        }

        [DllImport("__Internal")]
        private static extern IosNativeSize _telriniaGetScreenSize();
    }
}
