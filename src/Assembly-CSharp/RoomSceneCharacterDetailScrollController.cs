/*
 * Lists up to six item nodes in a scroll content panel. ChangeDataAndRefreshDisplay stores a
 * trimmed copy of the list and rebuilds it: RemoveNodes destroys every child of ContentPanel, and
 * AddNodes instantiates one node prefab per item and passes the item to that node's controller.
 * Start rebuilds once with the initial empty list, which only clears the panel.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneCharacterDetailScrollController : MonoBehaviour
    {
        public Transform ContentPanel;
        private List<ItemEntity> _itemList = new List<ItemEntity>();

        private const int MaxElementCount = 6;

        private void Start()
        {
            this.RefreshDisplay();
        }

        public void ChangeDataAndRefreshDisplay(List<ItemEntity> itemList)
        {
            // GetRange copies the first min(6, Count) items, so nine items show six and an empty
            // list shows none.
            _itemList = itemList.GetRange(0, Mathf.Min(MaxElementCount, itemList.Count));
            this.RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            this.RemoveNodes();
            this.AddNodes();
        }

        private void RemoveNodes()
        {
            // Each child is detached before destruction because Destroy only takes effect at frame
            // end. Without SetParent(null), childCount would never drop and this loop would not
            // end.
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
            _itemList.ForEach(entity =>
            {
                var listObject = Instantiate(PrefabFactory.CharacterDetailScrollNodePrefab, ContentPanel);
                listObject.SetActive(true); // プレファブは非アクティブになっているので、明示的にアクティブ化する

                listObject.GetComponent<RoomSceneCharacterDetailScrollNodeController>().Setup(entity);
            });
        }
    }
}
