/*
 * Manages files under the app's persistent data path, mainly PNG screenshots kept in a
 * "screenshots" folder. Writing a screenshot creates the folder if needed and builds a unique file
 * name from the current time, the size and a GUID. The listing and creation-time helpers read
 * those files back.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Telrinia {

    public class LocalFileUtils {

        public static string ApplicationDataPath {
            get { return Application.dataPath; }
        }
        public static string ApplicationPersistentDataPath {
            get { return Application.persistentDataPath; }
        }
        public static string ApplicationScreenshotsDirPath {
            get { return ApplicationPersistentDataPath + "/screenshots"; }
        }

        private static void MakeDirIfNeeds(string path) {
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Builds names like "screen_{date}_{width}x{height}_{GUID}.png"; the GUID has its dashes
        /// removed and is in upper case, so two shots taken in the same second still get different
        /// names.
        /// </summary>
        private static string MakeScreenShotFilePath(string width, string height) {
            MakeDirIfNeeds(ApplicationScreenshotsDirPath);

            string date = DateTimeUtils.GetFileNameFromUtcNow();
            string guid = Guid.NewGuid().ToString().Replace("-", string.Empty).ToUpper();
            return String.Format("{0}/screen_{1}_{2}x{3}_{4}.png", ApplicationScreenshotsDirPath, date, width, height, guid);
        }

        /// <summary>
        /// Creates the folder first so the listing never fails on a missing directory, then returns
        /// only the top-level PNGs, newest first by creation time.
        /// </summary>
        public static List<string> GetScreenShotFiles() {
            MakeDirIfNeeds(ApplicationScreenshotsDirPath);
            return Directory.GetFiles(ApplicationScreenshotsDirPath, "*.png", System.IO.SearchOption.TopDirectoryOnly)
                .OrderByDescending(File.GetCreationTime)
                .ToList();
        }

        public static string WriteScreenShotTexture2D(string width, string height, Texture2D tex) {
            string path = MakeScreenShotFilePath(width, height);
            byte[] bytes = tex.EncodeToPNG();
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Returns an empty string when the file does not exist; otherwise it returns the local
        /// creation time formatted as in the example.
        /// </summary>
        public static string GetFileCreationTimeString(string fileName) {
            // 例）2017/01/11 00:00
            DateTime? dt = GetFileCreationTime(fileName);
            return dt.HasValue ? dt.Value.ToString("yyyy/MM/dd HH:mm") : string.Empty;
        }

        public static DateTime? GetFileCreationTime(string fileName) {
            if (File.Exists(fileName)) {
                return File.GetCreationTime(fileName);
            }
            return null;
        }

        /// <summary>
        /// Unlike WriteScreenShotTexture2D, this writes to the exact path given and does not create
        /// any directory.
        /// </summary>
        public static void WriteTexture2D(string filename, Texture2D tex) {
            byte[] bytes = tex.EncodeToPNG();
            File.WriteAllBytes(filename, bytes);
        }

        public static void DeleteFile(string path) {
            File.Delete(path);
        }
    }
}
