/*
 * Wires the room scene's bottom bar buttons to their panels and enables the camera and power stone
 * buttons by tutorial step. Start subscribes to the tutorial step stream and to each button's
 * clicks, tying every subscription to this object's lifetime, and hides the log, menu and item
 * box. The power stone button switches between OpenPowerStone and ClosePowerStone according to
 * _isPowerStoneOpened. Opening sends up to three resting knights out with a slot position each;
 * closing puts back those still in the opened state.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    /// <summary>
    /// 部屋シーンのUIキャンバス. 各ボックスとポップアップの置き場所を持ち、下のボタン(カメラ、パワーストーン、ログ、メニュー、アイテム)を制御する.
    /// </summary>
    public class RoomSceneUICanvasController : MonoBehaviour
    {
        public GameObject CharacterBox;
        public GameObject CharacterPoseBox;
        public GameObject CharacterHomeBox;
        public GameObject UIPopups;
        public GameObject UIs;

        [SerializeField] public Button CameraButton;
        [SerializeField] public Button PowerStoneButton;
        [SerializeField] public Button LogButton;
        [SerializeField] public RoomSceneLogController LogController;
        [SerializeField] public Button MenuButton;
        [SerializeField] public Button ItemButton;
        [SerializeField] public RoomSceneMenuPanelController MenuPanelController;
        [SerializeField] public RoomScenePlayerItemBoxController PlayerItemBoxController;

        // パワーストーンを開いた時に休憩中のわんにゃいとを並べる位置
        static readonly Vector3[] PowerStoneOpenPositions =
        {
            new Vector3(-1.35f, 0f, 0f),
            new Vector3(0f, 0f, 0f),
            new Vector3(1.35f, 0f, 0f),
        };

        /// <summary>
        /// Starts false, so the first power stone click opens; only OpenPowerStone and
        /// ClosePowerStone change it.
        /// </summary>
        bool _isPowerStoneOpened = false;

        void Start()
        {
            // At BeforePhotoQuest the camera button is clickable even if CameraButtonAvailale is
            // false for that step; a click then only reaches HookDoPhotoQuest.
            TutorialModel.GetTutorialStepBehaviorObservable()
                .Subscribe(tutorialStep =>
                {
                    // 写真クエストのチュートリアルはカメラボタンを押して始まる
                    CameraButton.interactable = TutorialModel.CameraButtonAvailale(tutorialStep)
                                                || tutorialStep == TutorialStep.BeforePhotoQuest;
                    PowerStoneButton.interactable = TutorialModel.PowerStoneAvailale(tutorialStep);
                })
                .AddTo(gameObject);

            CameraButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    // The hook runs before the check, so a click counts for the tutorial even when
                    // the photo canvas is not toggled.
                    TutorialModel.HookDoPhotoQuest();
                    // Reads the step again at click time, after the hook has run, rather than
                    // relying on the step that set interactable.
                    if (!TutorialModel.CameraButtonAvailale(TutorialModel.GetCurrentTutorialStep()))
                    {
                        return;
                    }
                    RoomScenePhotoCanvasRootController.FindOnRoomScene().ReversePhotoCanvasVisible();
                })
                .AddTo(gameObject);

            PowerStoneButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    if (_isPowerStoneOpened)
                    {
                        ClosePowerStone();
                    }
                    else
                    {
                        OpenPowerStone();
                    }
                })
                .AddTo(gameObject);

            LogButton.OnClickAsObservable()
                .Subscribe(_ => LogController.ReverseVisible())
                .AddTo(gameObject);

            // ログ、くろねこメニューとアイテムボックスは閉じた状態で始まり、ボタンで開け閉めする
            LogController.gameObject.SetActive(false);
            MenuPanelController.gameObject.SetActive(false);
            PlayerItemBoxController.gameObject.SetActive(false);
            // ドラッグ中のアイテムは、閉じたアイテムボックスの外(このキャンバスの上)に置く
            PlayerItemBoxController.dragCanvas = gameObject;

            MenuButton.OnClickAsObservable()
                .Subscribe(_ => MenuPanelController.ReverseVisibility())
                .AddTo(gameObject);

            ItemButton.OnClickAsObservable()
                .Subscribe(_ => PlayerItemBoxController.ReverseVisible())
                .AddTo(gameObject);
        }

        /// <summary>
        /// パワーストーンを開いて、休憩中のわんにゃいとを取り出せるようにする
        /// </summary>
        void OpenPowerStone()
        {
            _isPowerStoneOpened = true;
            TutorialModel.HookOpenPowerStone();

            // Only knights resting in the stone, in the repository's order, and at most one per
            // slot: with five resting, the first three go to x = -1.35, 0 and 1.35, and the other
            // two get no event.
            var stayingModels = EntityModelRepository.GetCharacterEntityModels()
                .Where(model => model.State == CharacterEntityState.STAY_POWER_STONE)
                .Take(PowerStoneOpenPositions.Length)
                .ToList();
            for (var i = 0; i < stayingModels.Count; i++)
            {
                // Each event pairs a knight with the slot of the same index.
                RoomScenePowerStoneModel.GetPowerStoneOpenEventObserver().OnNext(new RoomScenePowerStoneOpenData
                {
                    CharacterEntityModel = stayingModels[i],
                    Position = PowerStoneOpenPositions[i],
                });
            }
        }

        /// <summary>
        /// パワーストーンを閉じて、取り出さなかったわんにゃいとを石に戻す
        /// </summary>
        void ClosePowerStone()
        {
            _isPowerStoneOpened = false;
            TutorialModel.HookClosePowerStone();

            // Only objects tagged "Character" are checked; a knight no longer in
            // STAY_POWER_STONE_OPEN (already taken out) is left as it is.
            foreach (var characterObject in GameObject.FindGameObjectsWithTag("Character"))
            {
                var characterController = characterObject.GetComponent<RoomSceneCharacterController>();
                if (characterController.entityModel.State != CharacterEntityState.STAY_POWER_STONE_OPEN)
                {
                    continue;
                }
                // Back to resting in the stone, and scaled to zero so it is not seen while the
                // object itself stays.
                characterController.entityModel.State = CharacterEntityState.STAY_POWER_STONE;
                characterObject.transform.localScale = Vector3.zero;
            }
        }
    }
}
