// Stand-in for Unity's UnityEngine.PlayerPrefs: a key-value file (playerprefs.json) under
// Application.persistentDataPath, read again when that folder changes. Save writes it; so do pause and quit.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _values;
        private static string _dir;

        private static string FilePath(string dir)
        {
            return Path.Combine(dir, "playerprefs.json");
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                var dir = Application.persistentDataPath;
                if (_values == null || _dir != dir)
                {
                    _dir = dir;
                    var path = FilePath(dir);
                    _values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(path)) ?? new Dictionary<string, int>()
                        : new Dictionary<string, int>();
                }
                return _values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Save()
        {
            if (_values == null)
            {
                return;
            }
            var path = FilePath(_dir);
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(_values, Formatting.Indented));
            File.Move(temp, path, true);
        }

        // Drops what is held in memory (the player starts afresh and reads the file again).
        internal static void Forget()
        {
            _values = null;
            _dir = null;
        }
    }
}
