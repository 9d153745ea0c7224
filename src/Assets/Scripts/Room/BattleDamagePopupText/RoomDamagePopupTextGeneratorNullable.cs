/*
 * Satisfies the popup generator interface without creating or displaying anything.
 */
using UniRx;
using UniRx.Toolkit;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using JetBrains.Annotations;
using UnityEngine.EventSystems;

namespace Telrinia
{
    // ポップアップをNullで生成しないようにした。
    // ポップアップを非表示にしたい時は、これを利用すればいい。
    public class RoomDamagePopUpTextGeneratorNullable : RoomDamagePopUpTextGeneratable
    {
        /// <summary>
        /// Ignores every argument, so callers need no null check before calling Popup.
        /// </summary>
        public void Popup(int number, Vector3 popupPosition, RoomDamagePopupTextType textType)
        {
        }
    }
}
