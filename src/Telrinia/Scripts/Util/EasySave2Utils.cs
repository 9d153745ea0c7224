using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Telrinia
{
    public static class EasySave2Utils
    {
        private static string MakeIdentifier(string key, string tag, bool encryptEnabled = true)
        {
            var parameters = new[]
                {
                    tag != null ? "tag=" + tag : string.Empty,
                    encryptEnabled ? "encrypt=true" : string.Empty,
                    encryptEnabled ? "password=YOUR_SAVE_PASSWORD" : string.Empty
                }
                .Where(x => !string.IsNullOrEmpty(x))
                .ToArray();
            if (parameters.Length == 0) return key;
            return key + "?" + string.Join("&", parameters);
        }

        public static void SaveObject<T>([CanBeNull] T obj, string key, string tag = null) where T : class
        {
            if (obj == null) return;
            try
            {
                string identifier = MakeIdentifier(key, tag);
                DeleteWithIdentifier(identifier);
                ES2.Save(obj, identifier);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public static void SaveValue<T>(T value, string key, string tag = null) where T : struct
        {
            try
            {
                string identifier = MakeIdentifier(key, tag);
                DeleteWithIdentifier(identifier);
                ES2.Save(value, identifier);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public static void SaveList<T>([CanBeNull] List<T> obj, string key, string tag = null)
        {
            if (obj == null) return;
            try
            {
                var identifier = MakeIdentifier(key, tag);
                DeleteWithIdentifier(identifier);
                ES2.Save(obj, identifier);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public static void SaveDictionary<K, V>(Dictionary<K, V> obj, string key, string tag = null)
        {
            try
            {
                var identifier = MakeIdentifier(key, tag);
                DeleteWithIdentifier(identifier);
                ES2.Save(obj, identifier);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public static bool SaveValueRetryable<T>(T value, string key, string tag, int retryTimes) where T : struct
        {
            return _saveValueRetryable(value, key, tag, retryTimes);
        }

        public static bool SaveListRetryable<T>(List<T> value, string key, string tag, int retryTimes)
        {
            return _saveListRetryable(value, key, tag, retryTimes);
        }

        public static bool SaveDictionaryRetryable<K, V>(Dictionary<K, V> value, string key, string tag, int retryTimes)
        {
            return _saveDictionaryRetryable(value, key, tag, retryTimes);
        }

        private static bool _saveValueRetryable<T>(T value, string key, string tag, int retryCount) where T : struct
        {
            bool success = false;
            for (int i = 0; i < retryCount; ++i)
            {
                SaveValue(value, key, tag);
                if (LoadValue<T>(key, tag) == null) continue;
                success = true;
                break;
            }

            return success;
        }

        private static bool _saveListRetryable<T>(List<T> value, string key, string tag, int retryCount)
        {
            bool success = false;
            for (int i = 0; i < retryCount; ++i)
            {
                SaveList(value, key, tag);
                if (LoadList<T>(key, tag) == null) continue;
                success = true;
                break;
            }

            return success;
        }

        private static bool _saveDictionaryRetryable<K, V>(Dictionary<K, V> value, string key, string tag, int retryCount)
        {
            bool success = false;
            for (int i = 0; i < retryCount; ++i)
            {
                SaveDictionary(value, key, tag);
                if (LoadDictionary<K, V>(key, tag) == null) continue;
                success = true;
                break;
            }

            return success;
        }

        [CanBeNull]
        public static T LoadObject<T>(string key, string tag) where T : class
        {
            var result = (T)null;
            var identifier = MakeIdentifier(key, tag);
            if (ES2.Exists(identifier))
            {
                try
                {
                    result = ES2.Load<T>(identifier);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            return result;
        }

        [CanBeNull]
        public static T? LoadValue<T>(string key, string tag = null) where T : struct
        {
            var result = default(T?);
            var identifier = MakeIdentifier(key, tag);
            if (ES2.Exists(identifier))
            {
                try
                {
                    result = ES2.Load<T>(identifier);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            return result;
        }

        [CanBeNull]
        public static List<T> LoadList<T>(string key, string tag = null)
        {
            var result = (List<T>) null;
            var identifier = MakeIdentifier(key, tag);
            if (ES2.Exists(identifier))
            {
                try
                {
                    result = ES2.LoadList<T>(identifier);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            return result;
        }

        [CanBeNull]
        public static Dictionary<K, V> LoadDictionary<K, V>(string key, string tag = null)
        {
            var result = (Dictionary<K, V>) null;
            var identifier = MakeIdentifier(key, tag);
            if (ES2.Exists(identifier))
            {
                try
                {
                    result = ES2.LoadDictionary<K, V>(identifier);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            return result;
        }

        private static void DeleteWithIdentifier(string identifier)
        {
            try
            {
                ES2.Delete(identifier);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public static void Delete(string key, string tag = null)
        {
            try
            {
                ES2.Delete(MakeIdentifier(key, tag));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
