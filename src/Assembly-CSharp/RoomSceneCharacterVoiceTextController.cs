/*
 * Shows speech bubbles next to characters in the room. When the room state changes to
 * FINISH_LOADING, Start walks every GameObject tagged Character. For each one whose model has
 * voice text, it takes the first inactive of three bubble objects, positions it, writes the text
 * and clears the model's text. Hide deactivates all three bubbles and the controller's own
 * GameObject.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public struct RoomSceneCharacterVoiceTextParam
    {
        public string VoiceText;
        public Vector3 Position;

        /// <summary>
        /// Treats y = 0 as above.
        /// </summary>
        public bool IsCharacterAbove()
        {
            return Position.y >= 0;
        }
    }

    public class RoomSceneCharacterVoiceTextController : MonoBehaviour
    {
        public GameObject TopTextBoxGameObject1;
        public GameObject TopTextBoxGameObject2;
        public GameObject TopTextBoxGameObject3;

        private void Start()
        {
            var boxes = new[] {TopTextBoxGameObject1, TopTextBoxGameObject2, TopTextBoxGameObject3};

            // ObserveOnMainThread is needed because Unity objects may only be touched on the main
            // thread. DistinctUntilChanged keeps a repeated FINISH_LOADING value from triggering
            // another pass.
            EntityModelRepository.GetRoomEntityModel().StateRxProperty.ObserveOnMainThread().DistinctUntilChanged()
                .Where(x => x == RoomEntityState.FINISH_LOADING)
                .Subscribe(_ =>
                {
                    GameObject.FindGameObjectsWithTag("Character").ForEach(
                        (cnt, charaGameObj) =>
                        {
                            var characterController = charaGameObj.GetComponent<RoomSceneCharacterController>();

                            var voiceText = characterController.entityModel.GetVoiceText();
                            // Characters with empty voice text get no bubble.
                            if (voiceText != string.Empty)
                            {
                                // Only three bubbles exist, so a fourth speaking character in the
                                // same pass is skipped. It keeps its voice text, because
                                // ResetVoiceText runs only in Show.
                                var box = boxes.FirstOrDefault(x => !x.activeSelf);
                                if (box != null)
                                {
                                    Show(box, characterController);
                                }
                            }
                        }
                    );
                }).AddTo(gameObject);
        }

        /// <summary>
        /// Also activates the controller's own GameObject, since Hide deactivates it along with the
        /// bubbles.
        /// </summary>
        private void Show(GameObject textBoxGameObject, RoomSceneCharacterController characterController)
        {
            // 吹き出し箱を表示する
            gameObject.SetActive(true);
            textBoxGameObject.SetActive(true);

            // 吹き出し箱の位置を調整する
            textBoxGameObject.transform.position = GetAdjustedPosition(characterController.gameObject);

            // 吹き出し箱の文字を表示する
            textBoxGameObject.GetComponentInChildren<Text>().text = characterController.entityModel.GetVoiceText();

            // Clears the model's voice text after it is displayed, so the same line is not shown
            // again on a later FINISH_LOADING.
            characterController.entityModel.ResetVoiceText();
        }

        private bool IsCharacterAbove(GameObject character)
        {
            return character.transform.position.y >= 0;
        }

        /// <summary>
        /// Bubbles go below characters in the upper half (y &gt;= 0) and above characters in the
        /// lower half; for example, a character at y 1.0 gets its bubble at 0.4, and one at y -2.0
        /// gets it at -0.2.
        /// </summary>
        private Vector3 GetAdjustedPosition(GameObject character)
        {
            Vector3 pos = character.transform.position;
            if (IsCharacterAbove(character))
            {
                pos.y -= 0.6f; // テキストボックスを 0.6 下げる
            }
            else
            {
                pos.y += 1.8f; // テキストボックスを 1.8 上げる
            }

            return pos;
        }

        private void HideTexts()
        {
            TopTextBoxGameObject1.SetActive(false);
            TopTextBoxGameObject2.SetActive(false);
            TopTextBoxGameObject3.SetActive(false);
        }

        /// <summary>
        /// Deactivates all three bubbles as well as the GameObject, so the next Show starts with
        /// every bubble free.
        /// </summary>
        public void Hide()
        {
            HideTexts();
            this.gameObject.SetActive(false);
        }
    }
}
