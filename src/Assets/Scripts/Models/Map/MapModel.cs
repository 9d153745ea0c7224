/*
 * Handles the map: switching the current map, loading map, moving-point and map-object sprites,
 * and a shared stream of drop-item events. Each sprite observable wraps a coroutine that waits for
 * an asynchronous asset load, emits one sprite and completes, so nothing loads until something
 * subscribes. The map-sprite stream follows the player's map-type property, so a Change call feeds
 * a new image to its subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Telrinia {
    public class MapModel {
        public static readonly MapModel Instance = new MapModel();
        public readonly Subject<DropItemEntity> _addDropItemEvent = new Subject<DropItemEntity>();

        MapModel() { }

        /// <summary>
        /// Pushes the new map type into the player's property first, which drives map-sprite
        /// subscribers, then reinitializes the map entity for that type and requests a full save;
        /// it always returns true.
        /// </summary>
        public static bool Change(MapMasterType mapValue) {
            EntityModelRepository.GetPlayerEntityModel()
                .MapTypeValueRxProperty
                .OnNext(mapValue);

            EntityModelRepository.GetMapEntityModel()
                .InitializeForMapChanged(mapValue);

            // セーブ
            DataStoreSingletonModel.SaveAllRequest(true);

            return true;
        }

        // マップのSpriteを取得する Observable
        public static IObservable<UnityEngine.Sprite> GetMapSpriteBehaviorObservable() {
            // Each map-type value starts a fresh load coroutine on the main thread, and Switch
            // drops the load for the previous value, so after two quick changes only the latest
            // map's sprite is emitted.
            return EntityModelRepository
                .GetPlayerEntityModel()
                .MapTypeValueRxProperty
                .ObserveOnMainThread()
                .Select(mapTypeValue => {
                    return Observable.FromCoroutine<UnityEngine.Sprite>(observer => LoadMapImage(mapTypeValue, observer));
                })
                .Switch();
        }

        // マップの移動先マークのSpriteを取得する Observable
        public static IObservable<UnityEngine.Sprite> GetMapMovingPointSpriteObservable(string movingSpriteName) {
            return Observable.FromCoroutine<UnityEngine.Sprite>(observer => LoadMapMovingPointSprite(movingSpriteName, observer));
        }

        // マップのオブジェクトのSpriteを取得する Observable
        public static IObservable<UnityEngine.Sprite> GetMapObjectSpriteObservable(string spriteName) {
            return Observable.FromCoroutine<UnityEngine.Sprite>(observer => LoadMapObjectSprite(spriteName, observer));
        }

        static IEnumerator LoadMapImage(MapMasterType mapTypeValue, IObserver<UnityEngine.Sprite> observer) {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncMapSprite(mapTypeValue);
            yield return req;

            // The cast gives null when the loaded asset is missing or not a Sprite, so subscribers
            // may receive null.
            observer.OnNext(req.asset as UnityEngine.Sprite);
            observer.OnCompleted();
        }

        static IEnumerator LoadMapMovingPointSprite(string movingSpriteName, IObserver<UnityEngine.Sprite> observer) {
            // ポイントのみ
            if(movingSpriteName == null) {
                // A null name means only a point is drawn, so null is emitted without loading
                // anything.
                observer.OnNext(null);
                observer.OnCompleted();
                yield break;
            }

            var req = TelriniaCommonsAssetsLoader.LoadAsyncMapMovingPointSprite(movingSpriteName);
            yield return req;

            observer.OnNext(req.asset as UnityEngine.Sprite);
            observer.OnCompleted();
        }

        static IEnumerator LoadMapObjectSprite(string spriteName, IObserver<UnityEngine.Sprite> observer) {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncMapObjectSprite(spriteName);
            yield return req;

            observer.OnNext(req.asset as UnityEngine.Sprite);
            observer.OnCompleted();
        }

        /// <summary>
        /// Static access to the singleton's subject; producers push drop items here, and
        /// RoomSceneGameModel subscribes to spawn them in the room.
        /// </summary>
        public static Subject<DropItemEntity> AddDropItemEvent {
            get { return Instance._addDropItemEvent; }
        }

        public static IObservable<DropItemEntity> GetAddDropItemEventOfAll() {
            return AddDropItemEvent;
        }
    }
}
