/*
 * Shows and hides the room result log panel. Show publishes the dialog-close event, then fills the
 * header with the log's time span and its pop, killed and escaped counts. It then creates one
 * entry per dropped item and one row per character on the map, and activates the panel. Hide is
 * reached from the close button, the dialog-close event or ReverseVisible; it destroys those
 * entries and deactivates the panel. Enabling and disabling the object shows and hides the ad
 * banner.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Telrinia
{
    /// <summary>
    /// ログをだすやつ。RoomSceneControllerについているので表示非表示ができる。
    /// </summary>
    public class RoomSceneLogController : MonoBehaviour
    {
        // Inspectorから設定する
        public GameObject viewTime;
        public GameObject popCount;
        public GameObject killedCount;
        public GameObject escapedCount;
        /// <summary>
        /// dropItems and characterResults are containers whose children _show creates and Hide
        /// destroys.
        /// </summary>
        public GameObject dropItems;
        public GameObject characterResults;
        public Button closeButton;

        public GameObject dropItemPrefab;
        public GameObject characterResultPrefab;
        public GameObject characterResultItemOtherPrefab;

        // Use this for initialization
        private void Start()
        {
            closeButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    Hide();
                }).AddTo(gameObject);

            ApplicationEventsController.DialogCloseEvent.Subscribe(_ =>
            {
                Hide();
            }).AddTo(gameObject);
        }

        /// <summary>
        /// The banner follows the panel's active state, so the SetActive calls in Hide and _show
        /// toggle it.
        /// </summary>
        private void OnEnable()
        {
            AdSingletonModel.Instance().ShowBanner();
        }
        private void OnDisable()
        {
            AdSingletonModel.Instance().HideBanner();
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so removing children while iterating the
        /// transform does not disturb the loops.
        /// </summary>
        private void Hide()
        {
            foreach (Transform child in dropItems.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Transform child in characterResults.transform)
            {
                Destroy(child.gameObject);
            }

            gameObject.SetActive(false);
        }

        public void Show()
        {
            // Closes other dialogs. Once Start has subscribed, this panel also listens to that
            // event, so its own Hide clears the old entries before _show refills it.
            ApplicationEventsController.PublishDialogCloseEvent();
            _show();
        }

        public void ReverseVisible()
        {
            // Checks activeSelf, the panel's own flag, not whether its parents make it visible.
            if (gameObject.activeSelf)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        private void _show()
        {
            // Headerに表示するやつ
            var logEntityModel = EntityModelRepository.GetLogEntityModel();
            // Only hours and minutes are shown, e.g. 09:05～10:30, so a span that crosses midnight
            // reads like 23:50～00:10.
            viewTime.GetComponent<Text>().text =
                logEntityModel.BeginDateTime.ToString("HH:mm") + "～" + logEntityModel.EndDateTime.ToString("HH:mm");
            popCount.GetComponent<TextMeshProUGUI>().text = logEntityModel.GetEntity().PopCount.ToString();
            killedCount.GetComponent<TextMeshProUGUI>().text = logEntityModel.GetEntity().KilledCount.ToString();
            escapedCount.GetComponent<TextMeshProUGUI>().text = logEntityModel.GetEntity().EscapedCount.ToString();

            // ログたちをみせる
            EntityModelRepository.GetLogEntityModel().GetEntity().DropItemLog.ForEach(dropItemLog =>
            {
                var itemLog = Instantiate(dropItemPrefab, dropItems.transform, false);
                itemLog.GetComponentInChildren<Text>().text = "x" + dropItemLog.DropCount;

                ItemModel.GetItemSpriteObservable(ItemType.GetItemType(dropItemLog.ItemTypeId))
                    .Subscribe(sprite =>
                    {
                        itemLog.GetComponentInChildren<Image>().sprite = sprite;
                    })
                    .AddTo(gameObject);
            });
            // Rows follow the map's character order. FindOrCreateCharacterLog supplies a log even
            // for a character that has none yet.
            EntityModelRepository.GetMapEntityModel().GetCharacterEntityIds().ForEach((i, characterId) =>
            {
                var characterLogView = Instantiate(characterResultPrefab, characterResults.transform, false);
                var characterLog = logEntityModel.FindOrCreateCharacterLog(characterId);
                characterLogView.GetComponent<RoomSceneCharacterLogController>().Show(characterLog);
            });

            // Activated last, so the banner call in OnEnable happens after the content is built.
            gameObject.SetActive(true);
        }
    }
}
