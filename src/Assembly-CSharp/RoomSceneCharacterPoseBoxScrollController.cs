/*
 * Rebuilds the pose list under ContentPanel. ChangeDataAndRefreshDisplay stores the character and
 * the (enabled, pose) pairs, RemoveNodes clears the old nodes, and AddNodes instantiates one node
 * per pair and passes it the character data. Start refreshes before any data is set, and because
 * AddNodes returns early while _characterMasterData is null, that first refresh only clears the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneCharacterPoseBoxScrollController : MonoBehaviour
    {
        /// <summary>
        /// Null until the first ChangeDataAndRefreshDisplay; while it is null, AddNodes builds
        /// nothing.
        /// </summary>
        private CharacterMasterData _characterMasterData;
        public Transform ContentPanel;

        //Eppy.Tuple<bool, CharacterTypePoseMasterData> で、(有効化かどうか, ポーズのデータ)
        private List<Eppy.Tuple<bool, CharacterTypePoseMasterData>> _itemList =
            new List<Eppy.Tuple<bool, CharacterTypePoseMasterData>>();

        private void Start()
        {
            this.RefreshDisplay();
        }

        public void ChangeDataAndRefreshDisplay(CharacterMasterData characterMasterData,
            List<Eppy.Tuple<bool, CharacterTypePoseMasterData>> itemList
        )
        {
            // Both fields are set before RefreshDisplay because AddNodes reads them.
            _itemList = itemList;
            _characterMasterData = characterMasterData;
            this.RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            this.RemoveNodes();
            this.AddNodes();
        }

        private void RemoveNodes()
        {
            // Each child is detached before it is destroyed so that childCount falls at once,
            // since destruction only happens at frame end. Otherwise this loop would not finish.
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
            if (_characterMasterData == null)
            {
                return;
            }
            
            _itemList.ForEach(data =>
            {
                var listObject = Instantiate(PrefabFactory.CharacterPoseBoxScrollNodePrefab, ContentPanel);
                listObject.SetActive(true); // プレファブは非アクティブになっているので、明示的にアクティブ化する

                var ctrl = listObject.GetComponent<RoomSceneCharacterPoseBoxScrollNodeController>();
                // Item1 is the enabled flag and Item2 is the pose data.
                ctrl.Setup(_characterMasterData, data.Item1, data.Item2);
            });
        }
    }
}
