using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// アプリが動いている環境（端末の種類、エディタ、リリースビルドかどうか）
    /// </summary>
    public static class Environment
    {
        public static bool IsEditor
        {
            get { return Application.isEditor; }
        }

        /// <summary>
        /// ストア配布用のビルドかどうか。開発ビルドとエディタでは false。
        /// </summary>
        public static bool IsRelease
        {
            get
            {
#if DEVELOPMENT_BUILD
                return false;
#else
                return !Application.isEditor;
#endif
            }
        }

        public static bool IsRuntimeAndroid()
        {
            return !Application.isEditor && Application.platform == RuntimePlatform.Android;
        }

        public static bool IsRuntimeIphone()
        {
            return !Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }
}
