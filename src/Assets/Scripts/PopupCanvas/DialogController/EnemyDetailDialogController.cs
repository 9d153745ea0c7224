/*
 * Shows an enemy's info text and sprite in a popup dialog. Show sets the text at once and makes
 * the image clear, then waits on an observable for the enemy's sprite. When a non-null sprite
 * arrives, it is shown and its size is fitted into a 220 by 300 box, keeping the aspect ratio.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class EnemyDetailDialogController :
        MonoBehaviour,
        DialogInterface.IDialog<DialogClickType.Yes, DialogData.EnemyDetailDialog>,
        DialogInterface.IUIPopupsDialog
    {
        // Unity UI
        public Text Text;
        public Image Image;

        // Streams
        public readonly Subject<DialogClickType.Yes> ButtonYesClickEvent = new Subject<DialogClickType.Yes>();

        public void Show(DialogData.EnemyDetailDialog data)
        {
            gameObject.SetActive(true);
            Text.text = data.EnemyEntityModel.GetEnemyType().Info;
            // A clear color keeps the previous or empty image invisible until the sprite arrives,
            // and keeps it invisible if the sprite is null.
            Image.color = Color.clear;
            EnemyModel.GetEnemySpriteObservable(data.EnemyEntityModel.GetEnemyType()).Subscribe(sprite =>
            {
                if (sprite == null)
                {
                    return;
                }

                Image.sprite = sprite;
                Image.color = Color.white;
                // 大きめの敵画像はダイアログに収まるようにサイズ調整
                float width = sprite.rect.size.x;
                float height = sprite.rect.size.y;
                float scaleX = width / 220;
                float scaleY = height / 300;
                // This only ever shrinks. For example, a 440x300 sprite gives scales 2 and 1, so
                // both sides are divided by 2 to give 220x150. A 100x100 sprite keeps its own
                // pixel size.
                if (scaleX > 1 || scaleY > 1)
                {
                    var maxScale = Mathf.Max(scaleX, scaleY);
                    width /= maxScale;
                    height /= maxScale;
                }

                // Sets the displayed UI size from the sprite's pixel size, after any scaling.
                Image.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            });
        }

        /// <summary>
        /// A cancel reports the same Yes value as a button press.
        /// </summary>
        public DialogClickType.Yes GetCancelType()
        {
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
