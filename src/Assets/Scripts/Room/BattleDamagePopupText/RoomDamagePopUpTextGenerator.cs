/*
 * Shows floating damage numbers over world positions, reusing text objects from a pool. Popup
 * turns a positive number into an event and starts a coroutine. The coroutine maps the world point
 * into this object's rect, rents a text, and colors and offsets it by side. It then grows and
 * drifts the text for half a second, fades it out over ten steps, and returns it. A timer trims
 * idle pooled texts every 20 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Toolkit;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using JetBrains.Annotations;
using UnityEngine.EventSystems;

namespace Telrinia
{
    public class RoomDamagePopUpTextGenerator : MonoBehaviour, RoomDamagePopUpTextGeneratable
    {
        readonly RoomSceneBattleDamagePopUpTextProControllerPool objectPool = new RoomSceneBattleDamagePopUpTextProControllerPool();

        void Start()
        {
            Observable.Interval(System.TimeSpan.FromSeconds(20)).Subscribe(_ =>
            {
                // Shrink keeps 80% of the idle instances but no fewer than 10. For example, 30
                // idle texts drop to 24.
                objectPool.Shrink(0.8f, 10, false);
            }).AddTo(gameObject);
        }

        public void Popup(int number, Vector3 popupPosition, RoomDamagePopupTextType textType)
        {
            // Zero and negative values show nothing.
            if (number <= 0) return;
            var e = new RoomDamegePopupTextEvent(number.ToString(), textType);
            _Popup(e, popupPosition);
        }

        void _Popup(RoomDamegePopupTextEvent textEvent, UnityEngine.Vector3 popupPosition)
        {
            var list = new List<RoomDamegePopupTextEvent>();
            list.Add(textEvent);
            StartCoroutine(ExecPopup(list, popupPosition));
        }

        IEnumerator ExecPopup(List<RoomDamegePopupTextEvent> textEvents, UnityEngine.Vector3 popupPosition)
        {
            foreach (var textEvent in textEvents)
            {
                // Each popup in the list finishes before the next one starts. Popup always passes
                // a single item.
                yield return StartCoroutine(ExecPopup(textEvent, popupPosition));
            }
        }

        IEnumerator ExecPopup(RoomDamegePopupTextEvent textEvent, UnityEngine.Vector3 popupPosition)
        {
            var target = gameObject;
            // The world point goes to screen space through the main camera, then into local
            // coordinates of this RectTransform, which becomes the text's parent.
            var screenPoint = Camera.main.WorldToScreenPoint(popupPosition);
            Vector2 screenLocalPoint = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                target.GetComponent<RectTransform>(),
                new Vector2(screenPoint.x, screenPoint.y),
                Camera.main,
                out screenLocalPoint);

            var localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var controller = objectPool.Rent();
            controller.Configure(
                    target.transform,
                    new Vector3(screenLocalPoint.x, screenLocalPoint.y, 0),
                    localScale,
                    textEvent.Text);

            var root = controller.gameObject;

            // Example: a point mapped to (0, 0) puts a character hit at (-60, 100) and an enemy
            // hit at (60, 100). Any other text type keeps the mapped point and whatever color the
            // rented text already has.
            switch (textEvent.TextType)
            {
                case RoomDamagePopupTextType.Character: // キャラは赤文字で左に表示する
                    controller.ValueText.color = Color.red;
                    root.transform.localPosition =
                        new Vector3(root.transform.localPosition.x - 60, root.transform.localPosition.y + 50 * 2, root.transform.localPosition.z);
                    iTween.MoveAdd(root, iTween.Hash("y", 1f/2, "easeType", iTween.EaseType.easeOutSine, "time", 1f/2)); // 重ねた時にわかりやすいように、アニメーションは早めにおわらせる
                    break;
                case RoomDamagePopupTextType.Enemy: // 敵は白文字で右に表示する
                    controller.ValueText.color = Color.white;
                    root.transform.localPosition =
                        new Vector3(root.transform.localPosition.x + 60, root.transform.localPosition.y + 50 * 2, root.transform.localPosition.z);
                    iTween.MoveAdd(root, iTween.Hash("y", 1f/2, "easeType", iTween.EaseType.easeOutSine, "time", 1f/2)); // 重ねた時にわかりやすいように、アニメーションは早めにおわらせる
                    break;
            }

            // Configure resets scale to 1 on every rent, so this 1.5x growth does not compound
            // across reuses.
            iTween.ScaleBy(root, iTween.Hash("x", 1.5f, "y", 1.5f, "easeType", iTween.EaseType.easeOutSine, "time", 1 / 2f));

            yield return new WaitForSeconds(1 / 2f);

            // Range(0, 10).Reverse() yields 9 down to 0, so alpha steps 0.9, 0.8 ... 0.0, one step
            // every 0.05 s, for about half a second.
            foreach (var i in Enumerable.Range(0, 10).Reverse())
            {
                controller.CanvasGroup.alpha = (float)i / 10;
                yield return new WaitForSeconds(0.05f);
            }

            // The text goes back to the pool at alpha 0, and Configure restores alpha 1 on its
            // next rent.
            objectPool.Return(controller);
        }

    }
}
