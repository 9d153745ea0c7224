/*
 * Shows one quest cell. Setup chooses a full-colour or greyed image, and one of three difficulty
 * markers, from the quest's condition count and whether the player has resolved it. It then loads
 * the quest sprite asynchronously. Start wires the button so a click forwards the cell data to the
 * owning section node.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Eppy;

namespace Telrinia
{
    public class PhotoQuestSceneScrollViewNodesItemController : MonoBehaviour
    {
        [CanBeNull] private Tuple<int, PhotoQuestSceneDataList.CellData> _item;
        [CanBeNull] private PhotoQuestSceneScrollViewNodeController _controller;

        public Button ImageButton;
        public GameObject EasyGameObject;
        public GameObject NormalGameObject;
        public GameObject HardGameObject;
        public GameObject ClearedEasyGameObject;
        public GameObject ClearedNormalGameObject;
        public GameObject ClearedHardGameObject;

        private void Start()
        {
            ImageButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Both fields stay null until Setup runs, so a click before then does nothing.
                if (object.ReferenceEquals(_item, null) || _controller == null)
                {
                    return;
                }

                _controller.OnClickItem(_item.Item2);
            }).AddTo(gameObject);
        }

        public void Setup(Tuple<int, PhotoQuestSceneDataList.CellData> item, 
            PhotoQuestSceneScrollViewNodeController controller)
        {
            _item = item;
            // One condition maps to easy and two to normal. Any other count, including zero or
            // three, maps to hard.
            var conditionCount = item.Item2.QuestData.QuestConditionList.Count;
            var player = EntityModelRepository.GetPlayerEntityModel();
            var image = ImageButton.GetComponent<Image>();
            if (player.IsResolvedQuest(item.Item2.QuestData.QuestId))
            {
                image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                if (conditionCount == 1)
                {
                    ClearedEasyGameObject.SetActive(true);
                }
                else if (conditionCount == 2)
                {
                    ClearedNormalGameObject.SetActive(true);
                }
                else
                {
                    ClearedHardGameObject.SetActive(true);
                }
            }
            else
            {
                // Unresolved quests are tinted grey, 153 of 255 in each colour channel, at full
                // alpha.
                image.color = new Color(153.0f / 255.0f, 153.0f / 255.0f, 153.0f / 255.0f, 255.0f / 255.0f);
                if (conditionCount == 1)
                {
                    EasyGameObject.SetActive(true);
                }
                else if (conditionCount == 2)
                {
                    NormalGameObject.SetActive(true);
                }
                else
                {
                    HardGameObject.SetActive(true);
                }
            }
            // The sprite is applied whenever the observable emits, which may be after Setup has
            // returned.
            PhotoQuestModel.GetQuestSpriteObservable(item.Item2.QuestData.QuestId).Subscribe(sprite =>
            { 
                image.sprite = sprite;
            });
            _controller = controller;
        }
    }
}
