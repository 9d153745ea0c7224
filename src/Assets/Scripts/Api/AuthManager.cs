/*
 * Stores one account's credentials on the device as JSON, encrypted through CipherUtils into a
 * file under Application.persistentDataPath, and keeps the last loaded or saved value in memory.
 * LoadUserAuthData and SaveUserAuthData both run under one lock, so two threads never touch the
 * cache fields and the file at the same time. Loading returns the cached value when its path
 * matches the current one. Otherwise it reads, decrypts and checks the file, and any failure or
 * missing field yields null instead of an exception. UserAuthExists and UserAuthDataForDisplay
 * only wrap LoadUserAuthData.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// サーバーで作ったアカウントの認証情報を端末に暗号化して保存する。
    /// </summary>
    public static class AuthManager
    {
        private const string UserAuthFileKey = "telrinia_ud/auth/UA";
        private const string UserAuthEncryptKey = "YOUR_AUTH_ENCRYPT_KEY";
        private const string UserAuthEncryptSalt = "YOUR_AUTH_ENCRYPT_SALT";

        private static readonly object LockObject = new object();

        /// <summary>
        /// Set only after a successful load or save. A null result is never cached, so a missing
        /// file is checked again on every call.
        /// </summary>
        private static UserAuthData? _cachedUserAuthData;

        /// <summary>
        /// Path that the cached value belongs to; comparing it with the current path makes a
        /// changed persistentDataPath force a fresh read.
        /// </summary>
        private static string _cachedUserAuthFilePath;

        [Serializable]
        private class StoredUserAuthData
        {
            public string identify;
            public string secret;
        }

        public static bool UserAuthExists()
        {
            return LoadUserAuthData().HasValue;
        }

        /// <summary>
        /// 画面に表示するための認証情報。まだアカウントがなければ null。
        /// </summary>
        [CanBeNull]
        public static UserAuthData? UserAuthDataForDisplay()
        {
            return LoadUserAuthData();
        }

        [CanBeNull]
        public static UserAuthData? LoadUserAuthData()
        {
            lock (LockObject)
            {
                var path = GetUserAuthFilePath();
                if (_cachedUserAuthData.HasValue && _cachedUserAuthFilePath == path)
                {
                    return _cachedUserAuthData;
                }

                if (!File.Exists(path))
                {
                    return null;
                }

                try
                {
                    var json = CipherUtils.GetDecryptedString(File.ReadAllText(path), UserAuthEncryptKey,
                        UserAuthEncryptSalt);
                    var stored = JsonConvert.DeserializeObject<StoredUserAuthData>(json);
                    // Both fields must be non-empty; a partial record is logged and treated as no
                    // account.
                    if (stored == null || string.IsNullOrEmpty(stored.identify) || string.IsNullOrEmpty(stored.secret))
                    {
                        Debug.LogError("AuthManager: stored user auth data is incomplete");
                        return null;
                    }

                    _cachedUserAuthData = new UserAuthData(stored.identify, stored.secret);
                    _cachedUserAuthFilePath = path;
                    return _cachedUserAuthData;
                }
                catch (Exception e)
                {
                    // Read, decryption and parse errors are logged and reported as no account, so
                    // callers only have to handle null.
                    Debug.LogError(e);
                    return null;
                }
            }
        }

        public static void SaveUserAuthData(UserAuthData userAuthData)
        {
            lock (LockObject)
            {
                var json = JsonConvert.SerializeObject(new StoredUserAuthData
                {
                    identify = userAuthData.Identify,
                    secret = userAuthData.Secret
                });
                var encrypted = CipherUtils.GetEncryptedBase64String(json, UserAuthEncryptKey, UserAuthEncryptSalt);

                var path = GetUserAuthFilePath();
                // Creates the nested folders named in the key path the first time a save happens.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // Writes the full content to a sibling .tmp file first and then moves it over the
                // target with overwrite, so the existing file is not replaced until the new
                // content is complete.
                var temporaryPath = path + ".tmp";
                File.WriteAllText(temporaryPath, encrypted);
                File.Move(temporaryPath, path, true);

                // The cache is updated only after the file operations, so an exception during the
                // write leaves the previous cached value.
                _cachedUserAuthData = userAuthData;
                _cachedUserAuthFilePath = path;
            }
        }

        private static string GetUserAuthFilePath()
        {
            return Path.Combine(Application.persistentDataPath, UserAuthFileKey);
        }
    }
}
