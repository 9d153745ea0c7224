/*
 * On Start, subscribes to the map sprite stream and assigns each sprite it emits to the attached
 * Image, disposing the subscription with the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    /// <summary>
    /// 背景のスプライトを設定してくれるファイル
    /// </summary>
    public class RoomSceneBackGroundController : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            // スプライトを取得して設定してくれる
            MapModel.GetMapSpriteBehaviorObservable()
                .Subscribe(sprite =>
                {
                    GetComponent<Image>().sprite = sprite;
                }).AddTo(gameObject);
        }
    }
}
