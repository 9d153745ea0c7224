/*
 * Opens the pose dialog for one character, listing all of its poses and marking whether each is
 * unlocked. Show closes other dialogs, pairs each pose with an enabled flag, activates itself and
 * passes the pairs to the scroll controller. Start hooks Hide to the close button and to the
 * dialog-close event.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class RoomSceneCharacterPoseBoxController : MonoBehaviour
    {
        public RoomSceneCharacterPoseBoxScrollController ScrollController;
        public Button CloseButton;

        private void Start()
        {
            ApplicationEventsController.DialogCloseEvent.Subscribe(_ => { Hide(); }).AddTo(gameObject);

            CloseButton.OnClickAsObservable().Subscribe(_ => Hide()).AddTo(gameObject);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(CharacterMasterData characterMasterData,
            System.Collections.Generic.List<CharacterTypePoseMasterData> availablePoseList
        )
        {
            // HomeBoxやChangeWeaponBoxなどを閉じる
            ApplicationEventsController.PublishDialogCloseEvent();

            // このキャラで使われ得るポーズ一覧 + 有効化されているかどうか(true => 有効化, false => ロック)
            var poseTupleList = characterMasterData.GetPoses().Select(
                data =>
                {
                    // A pose counts as enabled when its Type appears in availablePoseList; for
                    // example, if two of four poses' types are in that list, two tuples carry true
                    // and two carry false.
                    var isEnabled = availablePoseList.Any(availablePose => availablePose.Type == data.Type);
                    return Eppy.Tuple.Create(isEnabled, data);
                }).ToList();

            gameObject.SetActive(true);

            ScrollController.ChangeDataAndRefreshDisplay(characterMasterData, poseTupleList);
        }
    }
}
