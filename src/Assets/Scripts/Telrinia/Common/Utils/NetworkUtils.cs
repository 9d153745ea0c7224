/*
 * Reports whether the device currently has no network connection, based on Unity's reachability
 * flag.
 */
using UnityEngine;

namespace Telrinia {

    public static class NetworkUtils {

        public static bool NotReachable() {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }
    }
}
