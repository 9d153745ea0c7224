/*
 * Sends the player to the room scene when the back button is clicked, and makes the button
 * non-interactive while the tutorial is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class BackToRoomSceneButtonController : MonoBehaviour
    {
        // Unity UI
        public Button BackButton;

        void Start()
        {
            TutorialModel.GetIsInTutorialBehaviorObservable().Subscribe(inTutorial => { BackButton.interactable = !inTutorial; }).AddTo(gameObject);

            // ThrottleFirstFrame(60) ignores further clicks for 60 frames after one is handled, so
            // a double tap starts only one scene change.
            BackButton.OnClickAsObservable().ThrottleFirstFrame(60).Subscribe(_ => { SceneUtils.GoRoomScene(); }).AddTo(gameObject);
        }
    }
}
