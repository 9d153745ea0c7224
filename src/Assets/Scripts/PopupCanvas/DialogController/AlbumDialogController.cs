/*
 * Shows a saved image in a popup dialog. Show loads the sprite from the given file path, captions
 * it with that file's creation time, and hides the Yes button while the tutorial runs. Yes clicks
 * are pushed into the click stream that the dialog's caller reads through GetClickEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class AlbumDialogController :
        MonoBehaviour,
        DialogInterface.IDialog<DialogClickType.YesNo, DialogData.AlbumDialog>,
        DialogInterface.IUIPopupsDialog
    {
        // Unity UI
        public Text Text;
        public Image Image;
        public Button YesButton;

        // Streams
        public readonly Subject<DialogClickType.YesNo> ButtonYesNoClickEvent = new Subject<DialogClickType.YesNo>();

        /// <summary>
        /// The subscription is tied to the game object, so it ends when that object is destroyed.
        /// </summary>
        void Start()
        {
            // Buttons
            YesButton.OnClickAsObservable().Subscribe(_ => { ButtonYesNoClickEvent.OnNext(DialogClickType.YesNo.Yes); }).AddTo(gameObject);
        }

        public void Show(DialogData.AlbumDialog data)
        {
            gameObject.SetActive(true);
            Image.sprite = ImageUtils.LoadSprite(data.Path);
            var text = LocalFileUtils.GetFileCreationTimeString(data.Path);
            Text.text = text;
            // Hidden while TutorialModel reports the tutorial is active, so no Yes value can be
            // sent during it.
            YesButton.gameObject.SetActive(!TutorialModel.IsInTutorial());
        }

        /// <summary>
        /// A cancel reports No for this dialog, while the Yes-only dialogs report Yes.
        /// </summary>
        public DialogClickType.YesNo GetCancelType()
        {
            return DialogClickType.YesNo.No;
        }

        public IObservable<DialogClickType.YesNo> GetClickEvent()
        {
            return ButtonYesNoClickEvent;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
