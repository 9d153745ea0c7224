/*
 * Fills and shows the photo quest alert panel. Its ButtonYesNoClickEvent subject is the answer
 * stream the root controller listens to.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class PhotoQuestAlertCanvasPanelController : MonoBehaviour
    {
        public Text TitleText;
        public Text DetailText;
        public Image Image;
        public Text NumberText;

        public readonly Subject<PhotoQuestAlertYesNoClickType> ButtonYesNoClickEvent =
            new Subject<PhotoQuestAlertYesNoClickType>();

        public void ShowYesNo(PhotoQuestAlertData data)
        {
            gameObject.SetActive(true);

            TitleText.text = data.TitleTextStr;
            DetailText.text = data.DetailTextStr;

            // The sprite is cleared first because the quest image arrives through an observable.
            // Without this, the previous quest's picture would stay until the new one loads.
            Image.sprite = null;
            PhotoQuestModel.GetPhotographedQuestSpriteOrDefaultObservable(data.QuestId).Subscribe(sprite =>
            {
                Image.sprite = sprite;
            });

            NumberText.text = data.NumberTextStr;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
