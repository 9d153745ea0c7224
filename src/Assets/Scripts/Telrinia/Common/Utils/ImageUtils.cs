/*
 * Turns image files on disk into Texture2D and Sprite objects, either at once or spread over
 * frames, and cuts rectangles out of textures. The async path runs a UniRx coroutine that reads
 * the file, decodes it into a texture, and passes that texture to a second coroutine that wraps it
 * in a sprite. Failures on either path do not raise errors: the synchronous methods return null,
 * and the observables emit one null value and then complete.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UniRx;

namespace Telrinia {

    public static class ImageUtils {

        /// <summary>
        /// Copies the pixels inside clipRect into a new RGB24 texture without mipmaps; all four
        /// rect values are truncated to int, so (10.7, 20, 100.9, 50) copies a 100x50 block
        /// starting at x=10.
        /// </summary>
        public static Texture2D GetClippedTexture2D(Texture2D originalTexture2D, Rect clipRect) {
            Texture2D tex2d = new Texture2D((int)clipRect.width, (int)clipRect.height, TextureFormat.RGB24, false);
            tex2d.SetPixels(originalTexture2D.GetPixels((int)clipRect.x, (int)clipRect.y, (int)clipRect.width, (int)clipRect.height));
            // Apply uploads the copied pixels to the GPU so the texture can be drawn.
            tex2d.Apply();
            return tex2d;
        }

        /// <summary>
        /// Runs the texture load and then the sprite creation; a missing or undecodable file
        /// reaches the subscriber as a null sprite.
        /// </summary>
        public static IObservable<Sprite> LoadSpriteObservable(string filePath) {
            return LoadTextureObservable(filePath).SelectMany(( Texture2D texture2D ) => LoadSpriteObservable(texture2D));
        }

        private static IObservable<Texture2D> LoadTextureObservable(string filePath) {
            return Observable.FromCoroutine<Texture2D>((observer) => LoadTextureCoroutine(observer, filePath));
        }

        private static IObservable<Sprite> LoadSpriteObservable(Texture2D spriteTexture, float PixelsPerUnit = 100f) {
            return Observable.FromCoroutine<Sprite>((observer) => LoadSpriteCoroutine(observer, spriteTexture, PixelsPerUnit));
        }

        /// <summary>
        /// Uses a pivot of (0,0), so the sprite is anchored at its bottom-left corner, and covers
        /// the whole texture.
        /// </summary>
        private static IEnumerator LoadSpriteCoroutine(IObserver<Sprite> observer, Texture2D spriteTexture, float PixelsPerUnit = 100f) {
            if (spriteTexture == null) {
                observer.OnNext(null);
                observer.OnCompleted();
                yield break;
            }
            Sprite sprite = Sprite.Create(spriteTexture, new Rect(0f, 0f, spriteTexture.width, spriteTexture.height), new Vector2(0f, 0f), PixelsPerUnit);
            observer.OnNext(sprite);
            observer.OnCompleted();
            yield break;
        }

        private static IEnumerator LoadTextureCoroutine(IObserver<Texture2D> observer, string filePath) {
            if (!File.Exists(filePath)) {
                observer.OnNext(null);
                observer.OnCompleted();
                yield break;
            }
            // Yields a frame before opening the file so the caller's frame is not lengthened by
            // the read.
            yield return null;

            byte[] fileData;
            using (FileStream fileStream = File.OpenRead(filePath)) {
                // The buffer size and the read counters are ints, so a larger file is reported as
                // null.
                if (fileStream.Length > Int32.MaxValue) {
                    observer.OnNext(null);
                    observer.OnCompleted();
                    yield break;
                }
                int readPos = 0;
                int remain = (int)fileStream.Length;
                byte[] buffer = new byte[fileStream.Length];
                yield return null;

                // Reads in a loop and yields a frame once 0.01 s of real time has passed, so a
                // large file is read over several frames.
                const float GoNextFrameInterval = 0.01f;
                float goNextFrameTime = Time.realtimeSinceStartup + GoNextFrameInterval;
                while (remain > 0) {
                    int progress = fileStream.Read(buffer, readPos, remain);
                    // If Read returns 0 before every byte has arrived, the file ended early, and
                    // the result is reported as null.
                    if (progress == 0) {
                        observer.OnNext(null);
                        observer.OnCompleted();
                        yield break;
                    }
                    readPos += progress;
                    remain -= progress;
                    if (Time.realtimeSinceStartup >= goNextFrameTime) {
                        yield return null;
                        goNextFrameTime = Time.realtimeSinceStartup + GoNextFrameInterval;
                    }
                }
                fileData = buffer;
            }

            // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
            Texture2D tex2d = new Texture2D(2, 2);
            yield return null;

            bool result = tex2d.LoadImage(fileData);
            yield return null;

            if (!result) {
                observer.OnNext(null);
                observer.OnCompleted();
                yield break;
            }
            observer.OnNext(tex2d);
            observer.OnCompleted();
            yield break;
        }

        /// <summary>
        /// Synchronous form of the texture load: it reads and decodes within the current frame and
        /// returns null if the file is missing or fails to decode.
        /// </summary>
        public static Texture2D LoadTexture(string FilePath) {
            // 指定したパスに存在するかどうかを確認。存在していたらファイルを読み込む
            if (File.Exists(FilePath)) {
                // ファイルを読み込んでバイト配列を返す
                byte[] FileData = File.ReadAllBytes(FilePath);
                Texture2D Tex2D;
                // テクスチャ2次元のインスタンスを生成
                Tex2D = new Texture2D(2, 2);
                // 画像ファイルをテクスチャに貼り付け。するとテクスチャのサイズは画像と同じになる
                if (Tex2D.LoadImage(FileData)) {
                    return Tex2D;
                }
            }
            return null; // 読み込み失敗
        }

        /// <summary>
        /// Same sprite shape as the async path: the whole texture with a bottom-left pivot, or null
        /// if the texture cannot be loaded.
        /// </summary>
        public static Sprite LoadSprite(string filePath, float PixelsPerUnit = 100f) {
            Texture2D spriteTexture = LoadTexture(filePath);
            if (spriteTexture == null) {
                return null;
            }
            return Sprite.Create(spriteTexture, new Rect(0f, 0f, spriteTexture.width, spriteTexture.height), new Vector2(0f, 0f), PixelsPerUnit);
        }
    }
}
