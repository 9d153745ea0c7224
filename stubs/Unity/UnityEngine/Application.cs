// Stand-in for Unity's UnityEngine.Application on an Android phone. persistentDataPath comes from the setting
// TELRINIA_DATA_DIR (default: a folder under the user's home); the network state is set through UnityStandIn.Device.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("TELRINIA_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telrinia");
                }
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        // The game's installed data: beside the running program.
        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// Version and identifier are fixed strings here, whereas Unity reads both from the
        /// project's player settings.
        /// </summary>
        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "jp.co.lanvetro.telrinia"; }
        }

        public static NetworkReachability internetReachability
        {
            get { return UnityStandIn.Device.InternetReachability; }
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    // The phone's state that tests may change.
    public static class Device
    {
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void Reset()
        {
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
