/*
 * Opens a quest detail dialog when a cell is clicked. Start finds the scene components object and
 * subscribes to the scroll view's click event. Each click copies the quest's title, description,
 * ID, reward kind and reward amount into the alert data.
 */
using UnityEngine;
using UniRx;

namespace Telrinia
{
    public class PhotoQuestSceneUICanvasController : MonoBehaviour
    {
        private PhotoQuestSceneComponentsController Components;

        private void Start()
        {
            Components = PhotoQuestSceneComponentsController.Find();

            Components.PhotoQuestSceneScrollViewController.ItemClickEvent.Subscribe(item =>
            {
                var quest = item.QuestData;
                var data = new PhotoQuestAlertData
                {
                    TitleTextStr = quest.QuestTitle,
                    DetailTextStr = quest.QuestInfo,
                    QuestId = quest.QuestId,
                    KindTextStr = quest.Reward.GetRewardKindString(),
                    NumberTextStr = quest.Reward.Reward.ToString(),
                };
                PhotoQuestAlertUtils.ShowYesNo(data, true).Subscribe(x =>
                {
                    // NOP: VOID
                });
            }).AddTo(gameObject);
        }
    }
}
