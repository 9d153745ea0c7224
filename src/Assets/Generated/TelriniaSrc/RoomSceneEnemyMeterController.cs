/*
 * Shows the map's enemy meter level as an image. Awake loads the UI sprite sheet, and Start binds
 * the level to the sprite whose name is "meter" followed by the level, so level 3 selects
 * "meter3".
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class RoomSceneEnemyMeterController : MonoBehaviour
    {
        public GameObject enemyMeterImage;
        private Sprite[] sprites;
        private MapEnemyMeterEntityModel _mapEnemyMeterEntityModel;

        void Awake()
        {
            _mapEnemyMeterEntityModel = EntityModelRepository.GetEnemyMeterEntityModel();
            sprites = Resources.LoadAll<Sprite>("UISprites/uiparts");
        }

        void Start()
        {
            _mapEnemyMeterEntityModel.LevelRxProperty.ObserveOnMainThread().Subscribe(
                x =>
                {
                    // 使用したいスプライト名を参照する
                    enemyMeterImage.GetComponent<Image>().sprite = GetSprite("meter" + x);
                }
            ).AddTo(this.gameObject);
        }


        /// <summary>
        /// Searches the loaded sprites by exact name. If no sprite matches, the result is null.
        /// </summary>
        public Sprite GetSprite(string spriteName)
        {
            return Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
        }
    }
}
