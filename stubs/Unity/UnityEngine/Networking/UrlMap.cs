// Stand-in setting for the engine's HTTP (UnityWebRequest, WWW, UniRx's ObservableWWW): TELRINIA_URL_MAP =
// "prefix=replacement;..." rewrites the start of a URL, so the game's own addresses can point at this machine.
// The setting is read at each call; the longest matching prefix wins.
using System;

namespace UnityStandIn
{
    public static class UrlMap
    {
        public static string Rewrite(string url)
        {
            var map = Environment.GetEnvironmentVariable("TELRINIA_URL_MAP");
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(map))
            {
                return url;
            }
            string bestPrefix = null;
            string bestReplacement = null;
            foreach (var entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                var prefix = entry.Substring(0, eq).Trim();
                if (url.StartsWith(prefix, StringComparison.Ordinal) && (bestPrefix == null || prefix.Length > bestPrefix.Length))
                {
                    bestPrefix = prefix;
                    bestReplacement = entry.Substring(eq + 1).Trim();
                }
            }
            return bestPrefix == null ? url : bestReplacement + url.Substring(bestPrefix.Length);
        }
    }
}
