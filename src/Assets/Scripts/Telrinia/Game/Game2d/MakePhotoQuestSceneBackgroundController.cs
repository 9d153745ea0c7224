/*
 * Sets the Image on this GameObject to the map sprite for a map type, loaded asynchronously from
 * the common asset bundle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia {

    public class MakePhotoQuestSceneBackgroundController : MonoBehaviour {

        public MakePhotoQuestSceneBackgroundController() {
        }

        public void Setup(MapMasterType mapTypeValue) {
            // The coroutine starts when this Subscribe call runs. The sprite is set once the
            // bundle request has finished, so the Image keeps its old sprite until then. An Image
            // component must be on the same GameObject.
            Observable.FromCoroutine<Sprite>((observer) => LoadMapImage(mapTypeValue, observer)).Subscribe((Sprite sprite) => {
                this.GetComponent<Image>().sprite = sprite;
            });
        }
        System.Collections.IEnumerator LoadMapImage(MapMasterType mapTypeValue, IObserver<Sprite> observer) {
            AssetBundleRequest req = TelriniaCommonsAssetsLoader.LoadAsyncMapSprite(mapTypeValue);
            yield return req;
            // The cast with "as" yields null if the asset is missing or is not a Sprite, which
            // clears the Image's sprite.
            observer.OnNext(req.asset as Sprite);
            observer.OnCompleted();
        }
    }
}
