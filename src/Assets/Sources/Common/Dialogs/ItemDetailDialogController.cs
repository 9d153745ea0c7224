/*
 * Shows an item's name and description and loads its icon asynchronously; it is opened through
 * DialogPresenter via IDialog and hidden by the popups canvas via IUIPopupsDialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Telrinia;

namespace  Telrinia {
    public class ItemDetailDialogController : MonoBehaviour, DialogInterface.IDialog<DialogClickType.Yes, DialogData.ItemDetailDialog>, DialogInterface.IUIPopupsDialog
    {
        public Text InfoText;
        public Image Image;

        public readonly Subject<DialogClickType.Yes> ButtonYesClickEvent = new Subject<DialogClickType.Yes>();

        public void Show(DialogData.ItemDetailDialog data)
        {
            gameObject.SetActive(true);
            // The name and description are separated by a blank line.
            InfoText.text = data.ItemType.Name + "\n\n";
            InfoText.text += data.ItemType.Info;

            // Kept transparent until this item's sprite has loaded and been assigned.
            Image.color = Color.clear;

            // The subscription is tied to the GameObject, not to the dialog's visibility, so
            // hiding the dialog does not stop it.
            ItemModel.GetItemSpriteObservable(data.ItemType)
            .Subscribe(sprite =>
            {
                Image.sprite = sprite;
                Image.color = Color.white;
            }).AddTo(gameObject);
        }

        public DialogClickType.Yes GetCancelType()
        {
            // A backdrop tap or cancel-all therefore resolves this dialog as Yes.
            return DialogClickType.Yes.Yes;
        }

        public IObservable<DialogClickType.Yes> GetClickEvent()
        {
            return ButtonYesClickEvent;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
