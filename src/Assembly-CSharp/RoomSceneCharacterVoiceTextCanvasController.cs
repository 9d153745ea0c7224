/*
 * Hides the character speech bubbles whenever the voice-close observable emits, by calling Hide on
 * the RoomSceneCharacterVoiceTextController found on the assigned GameObject. The subscription
 * lasts until this GameObject is destroyed.
 */
using UnityEngine;
using UniRx;

namespace Telrinia
{
    public class RoomSceneCharacterVoiceTextCanvasController : MonoBehaviour
    {
        public GameObject CharacterVoiceTextControllerGameObject;

        private void Start()
        {
            RoomSceneCharacterVoiceModel.GetCharacterVoiceCloseObservable().Subscribe(_ =>
                {
                    HideCharacterVoiceText();
                }
            ).AddTo(this.gameObject);
        }

        private RoomSceneCharacterVoiceTextController FindCharacterVoiceTextController()
        {
            return CharacterVoiceTextControllerGameObject.GetComponent<RoomSceneCharacterVoiceTextController>();
        }

        public void HideCharacterVoiceText()
        {
            this.FindCharacterVoiceTextController().Hide();
        }
    }
}
