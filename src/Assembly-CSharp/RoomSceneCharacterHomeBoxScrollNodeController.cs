/*
 * Renders one character entry in the home box list. Setup stores the entity, sets the HP bar and
 * level text from the character's model, and starts loading the character's "normal" pose sprite.
 * Start turns button clicks into the character id on OnClickEvent. The image stays transparent
 * until the sprite has loaded and been sized, so no placeholder shows.
 */
using System.Collections;
using System;
using UniRx;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class RoomSceneCharacterHomeBoxScrollNodeController : MonoBehaviour
    {
        public Button BackgroundButton;
        public Image CharacterImage;
        public GameObject HPBar;
        public GameObject LevelTextGameObject;
        /// <summary>
        /// Set by Setup; clicks that arrive before Setup are ignored because this is still null.
        /// </summary>
        private CharacterEntity _characterEntity;

        public readonly Subject<string> OnClickEvent = new Subject<string>();

        private void Start()
        {
            BackgroundButton.OnClickAsObservable().Subscribe(
                _ => {
                    if (_characterEntity != null)
                    {
                        OnClickEvent.OnNext(_characterEntity.Id);
                    }
                }).AddTo(this.gameObject);
        }

        public void Setup(CharacterEntity characterEntity)
        {
            _characterEntity = characterEntity;

            SetImage(characterEntity.CharactertTypeValue);

            // Refresh HP Bar
            var characterEntityModel = EntityModelRepository.GetCharacterEntityModel(_characterEntity);
            // maxHP is assigned before the current HP is pushed to HpDisplayObserver.
            HPBar.GetComponent<RoomSceneHPBarForRectTransformController>().maxHP = characterEntityModel.MaxHP();
            HPBar.GetComponent<RoomSceneHPBarForRectTransformController>().HpDisplayObserver.OnNext(characterEntityModel.Hp);

            // Refresh Level Text
            LevelTextGameObject.GetComponent<TextMeshProUGUI>().text = characterEntityModel.Level.ToString();
        }

        private void SetImage(CharacterMasterType characterMasterType)
        {
            // 切り替わるまで、真っ黒で表示されるのはみっともないので、非アクティブ化しておく。
            CharacterImage.color = Color.clear;

            // StartCoroutine requires an active GameObject; the scroll controller activates each
            // node before calling Setup.
            StartCoroutine(SetImageAfterActive(characterMasterType));
        }

        /// <summary>
        /// Looks for the asset named "normal" among all assets of the character's pose bundle. If
        /// the request yields no assets or none with that name, the image stays transparent.
        /// </summary>
        private IEnumerator SetImageAfterActive(CharacterMasterType characterMasterType)
        {
            AssetBundleRequest req = TelriniaCommonsAssetsLoader.LoadAsyncCharacterPoseSprites(characterMasterType);
            yield return req;

            var assets = req.allAssets;
            if (assets == null)
            {
                yield break;
            }

            var normalAsset = Array.Find(assets, asset => asset.name == "normal");
            if (normalAsset == null)
            {
                yield break;
            }

            var sprite = normalAsset as Sprite;

            // Sizes the image to the sprite's pixel size, computed as bounds in world units times
            // pixels per unit; for example, 2.56 units at 100 ppu gives 256.
            CharacterImage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(
                sprite.bounds.size.x * sprite.pixelsPerUnit,
                sprite.bounds.size.y * sprite.pixelsPerUnit);

            CharacterImage.sprite = sprite;

            // normal の画像が、一瞬他の画像で置き換わって見えてしまうので、いったん非アクティブにしておく。
            // ここでアクティブにする。
            CharacterImage.color = Color.white;
        }
    }
}
