using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class RoomScenePhotoQuestAlertCanvasPanelController : MonoBehaviour
    {
        public readonly Subject<RoomScenePhotoQuestAlertYesNoClickType>
            ButtonYesNoClickEvent = new Subject<RoomScenePhotoQuestAlertYesNoClickType>();

        public Text TitleText;
        public Image Image;
        public Text NumberText;
        public Text TotalNumberText;
        public AudioSource SEaudioSource;

        public void ShowYesNo(RoomScenePhotoQuestAlertData data)
        {
            gameObject.SetActive(true);

            TitleText.text = data.TitleTextStr;
            // Clear the previous quest's sprite so it doesn't stay visible until the new sprite
            // arrives.
            Image.sprite = null;
            PhotoQuestModel.GetPhotographedQuestSpriteOrDefaultObservable(data.QuestId)
                .Subscribe(sprite => { Image.sprite = sprite; });
            NumberText.text = data.NumberTextStr;
            TotalNumberText.text = data.TotalNumberTextStr;
            // The sound starts one frame after activation plus half a second. It is tied to this
            // GameObject, so destroying the object first cancels it.
            Observable.TimerFrame(1)
                .Subscribe(_ => { SEaudioSource.PlayDelayed(0.5f); })
                .AddTo(gameObject);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
