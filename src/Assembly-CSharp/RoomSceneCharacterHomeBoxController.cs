/*
 * Shows the characters not yet on the map and places the tapped one onto it. Show filters the
 * repository's characters against the map's character ids, toggles the empty-list notice, closes
 * other dialogs, and then activates and fills the scroll list. Start routes the list's clicked ids
 * to AddCharacterToMap and hides the box.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class RoomSceneCharacterHomeBoxController : MonoBehaviour
    {
        public RoomSceneCharacterHomeBoxScrollController ScrollController;
        public GameObject NoCharacterGameObject;
        public Button CloseButton;

        private void Start()
        {
            // Hides this box when any dialog opens. Show publishes that event before its own
            // SetActive(true), so it does not hide itself.
            ApplicationEventsController.DialogCloseEvent.Subscribe(_ => { Hide(); }).AddTo(gameObject);

            CloseButton.OnClickAsObservable().Subscribe(_ => Hide()).AddTo(gameObject);

            ScrollController.OnClickEvent.Subscribe(characterId =>
            {
                // A false result means the map would not take another character. The box closes
                // either way, and the alert text states a limit of three.
                var isSucessful = EntityModelRepository.AddCharacterToMap(characterId);
                Hide();

                if (!isSucessful)
                {
                    AlertUtils.ShowYes(
                        "画面に出せるのは3匹までじゃ。画面から出したいわんにゃいとを押してわんにゃいとの詳細から「リストに戻す」を押すのじゃ。", false).Subscribe();
                }
            }).AddTo(gameObject);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            var characterEntityIdsOnMaps = EntityModelRepository.GetMapEntityModel().GetCharacterEntityIds();
            var characterEntityList = EntityRepository.Instance.GetCharacterEntityList()
                .Where(x => !characterEntityIdsOnMaps.Contains(x.Id))
                .ToList();

            // 選択肢が空の場合は「わんにゃいとが近くにいないのじゃ」を表示する
            NoCharacterGameObject.SetActive(characterEntityList.Count == 0);

            // HomeBoxやChangeWeaponBoxなどを閉じる
            ApplicationEventsController.PublishDialogCloseEvent();

            // The box is activated before the list is filled so that each node's image-loading
            // coroutine can start.
            gameObject.SetActive(true);

            ScrollController.ChangeDataAndRefreshDisplay(characterEntityList);
        }
    }
}
