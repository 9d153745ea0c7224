/*
 * Builds one node per character in ContentPanel and forwards each node's click, carrying the
 * character id, through its own OnClickEvent to the home box. The list passed in is kept by
 * reference, not copied. RemoveNodes empties the panel before AddNodes adds the new nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Telrinia
{
    public class RoomSceneCharacterHomeBoxScrollController : MonoBehaviour
    {
        public Transform ContentPanel;
        private List<CharacterEntity> _itemList = new List<CharacterEntity>();

        public readonly Subject<string> OnClickEvent = new Subject<string>();

        private void Start()
        {
            this.RefreshDisplay();
        }

        public void ChangeDataAndRefreshDisplay(List<CharacterEntity> itemList)
        {
            _itemList = itemList;
            this.RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            this.RemoveNodes();
            this.AddNodes();
        }

        private void RemoveNodes()
        {
            // Each child is detached before DestroyObject, whose removal is deferred to frame end.
            // Otherwise childCount would not change and the loop would repeat forever.
            while (ContentPanel.childCount > 0)
            {
                //今設定されているノードを削除

                var oldNodeObject = ContentPanel.transform.GetChild(0).gameObject;

                // 即座に非アクティブ化
                oldNodeObject.SetActive(false);

                // 親オブジェクトから外す
                oldNodeObject.transform.SetParent(null);

                // 参照が無くなったので破棄
                DestroyObject(oldNodeObject);
            }
        }

        private void AddNodes()
        {
            // 新リストを追加
            _itemList.ForEach(item =>
            {
                var listObject = Instantiate(PrefabFactory.CharacterHomeBoxScrollNodePrefab, ContentPanel);
                listObject.SetActive(true); // プレファブは非アクティブになっているので、明示的にアクティブ化する
                var ctrl = listObject.GetComponent<RoomSceneCharacterHomeBoxScrollNodeController>();
                ctrl.Setup(item);

                // The forwarding subscription is tied to the node's GameObject, so destroying the
                // node in RemoveNodes ends it.
                ctrl.OnClickEvent.Subscribe(characterId => { OnClickEvent.OnNext(characterId); }).AddTo(ctrl.gameObject);
            });
        }
    }
}
