/*
 * Drives one map tile on the map screen. Start resolves the tile's MapType, moves the shared map
 * character onto this tile whenever the player's current map equals its value, and darkens tiles
 * that are unopened or at or above COMING_SOON_MAP_VALUE. A tap shows one of four alerts, checked
 * in this order: return to the current map, coming soon, locked, or move. Only the move alert
 * changes the map before loading the room scene.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Telrinia
{
    public class MapSceneMapItemController : MonoBehaviour, IPointerClickHandler
    {
        public int mapTypeValue;
        public GameObject mapCharater;

        private MapType mapType;
        void Start()
        {
            mapType = MapType.GetMapType((MapMasterType) mapTypeValue);

            var entityModel = EntityModelRepository.GetPlayerEntityModel();
            // Every tile subscribes to the same property, and only the tile whose value matches
            // reparents the character, at offset (30, -30).
            entityModel.MapTypeValueRxProperty
                .ObserveOnMainThread()
                .Where(x => (int) x == mapTypeValue)
                .Subscribe(x =>
                {
                    mapCharater.transform.parent = gameObject.transform;
                    mapCharater.transform.localPosition = new Vector3(30, -30, 0);
                }).AddTo(gameObject);
            
            if (!PlayerCoreEntityModel.Instance.IsOpenedMap((MapMasterType) mapTypeValue))
            {
                // Locked and coming-soon tiles share one grey tint, so a tile at 8 or above is
                // grey whether or not its map is open.
                GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 3.0f);
            }

            if (mapTypeValue >= COMING_SOON_MAP_VALUE)
            {
                GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 3.0f);
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// Tile values from 8 upward are treated as not yet available.
        /// </summary>
        private static int COMING_SOON_MAP_VALUE = 8;
        public void OnPointerClick(PointerEventData eventData)
        {
            // Checked first, so tapping the current map only offers to return to the room scene
            // without changing the map, even when the value is coming-soon or unopened.
            if ((int) EntityModelRepository.GetPlayerEntityModel().MapTypeValueRxProperty.Value == mapTypeValue)
            {
                AlertUtils.ShowYesNo(string.Empty + mapType.Name + "に戻るんかの？", false)
                    .Subscribe(type =>
                    {
                        if (type != AlertYesNoClickType.YES)
                        {
                            return;
                        }
                        
                        SceneUtils.GoRoomScene();
                    });
            }
            else if (mapTypeValue >= COMING_SOON_MAP_VALUE)
            {
                AlertUtils.ShowYes(string.Empty + mapType.Name + "はアップデートで追加される予定じゃ！しばし待って欲しいのじゃ！", false)
                    .Subscribe(_ => { });
            }
            else if (!PlayerCoreEntityModel.Instance.IsOpenedMap((MapMasterType) mapTypeValue))
            {
                AlertUtils.ShowYes(string.Empty + mapType.Name + "はまだ早いのじゃ！わんにゃいとを育てて各マップのボスを倒すのじゃ！", false)
                    .Subscribe(_ => { });
            }
            else
            {
                AlertUtils.ShowYesNo(string.Empty + mapType.Name + "に移動するのか？\n移動するとボスHP、ボスメーターのリセット、画面上のこあくもん、画面上のアイテムが消去されるんじゃが問題ないか？", false)
                    .Subscribe(type =>
                    {
                        if (type != AlertYesNoClickType.YES)
                        {
                            return;
                        }

                        // Runs only after YES: the map changes, NeedsReloadEntities is set false,
                        // and then the room scene loads. Cancelling leaves everything unchanged.
                        MapModel.Change(mapType.Value);
                        ApplicationModel.Instance.NeedsReloadEntities = false;
                        SceneUtils.GoRoomScene();
                    });
            }
        }
    }
}
