/*
 * Loads photo-quest images as single-value observables: header sprites by map type, quest sprites
 * by quest ID, and the player's own photograph for a quest, falling back to the quest sprite. Each
 * load runs as a coroutine only when subscribed, emits once, then completes.
 */
using System;
using System.Collections;
using UnityEngine;
using UniRx;

namespace Telrinia {
    public class PhotoQuestModel {
        public static readonly PhotoQuestModel Instance = new PhotoQuestModel();
    
        PhotoQuestModel() { }

        // フォトクエストのHeaderのSpriteを取得する Observable
        public static IObservable<Sprite> GetHeaderSpriteObservable(PhotoQuestMapType photoQuestMapType) {
            return Observable.FromCoroutine<Sprite>(observer => LoadHeaderSprite(photoQuestMapType, observer));
        }

        static IEnumerator LoadHeaderSprite(PhotoQuestMapType photoQuestMapType, IObserver<Sprite> observer) {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncPhotoQuestHeaderSprite(photoQuestMapType.GetSpriteName());
            yield return req;

            observer.OnNext(req.asset as Sprite);
            observer.OnCompleted();
        }

        /// <summary>
        /// Looks up the quest's photographed file path in a copy of the player's map; the file is
        /// loaded only when the path is non-empty and the file exists, and a null loaded sprite
        /// still falls back to the quest sprite, so a deleted or unreadable photo shows the quest
        /// image.
        /// </summary>
        public static IObservable<Sprite> GetPhotographedQuestSpriteOrDefaultObservable(int questId) {
            string photographedFilePath = PlayerCoreEntityModel.Instance.GetPhotoQuestIdToPhotographedFileNameMapCopied().GetObjectOrNull<int, string>(questId);
            if(! string.IsNullOrEmpty(photographedFilePath) && System.IO.File.Exists(photographedFilePath)) {

                return ImageUtils
                    .LoadSpriteObservable(photographedFilePath)
                    .SelectMany(x => x != null 
                        ? Observable.Return(x)  // 撮影画像を返す
                        : GetQuestSpriteObservable(questId)  // クエスト用の画像を返す
                    );
            }

            // クエスト用の画像を返す
            return GetQuestSpriteObservable(questId);
        }

        // フォトクエストのQuestのSpriteを取得する Observable
        public static IObservable<Sprite> GetQuestSpriteObservable(int questId) {
            return Observable.FromCoroutine<Sprite>(observer => LoadQuestSprite(questId, observer));
        }

        static IEnumerator LoadQuestSprite(int questId, IObserver<Sprite> observer) {
            // The asset name is the decimal ID, for example quest 12 loads the sprite named "12".
            var req = TelriniaCommonsAssetsLoader.LoadAsyncPhotoQuestSprite(questId.ToString());
            yield return req;

            observer.OnNext(req.asset as Sprite);
            observer.OnCompleted();
        }
    }
}
