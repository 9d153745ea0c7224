/*
 * Pairs a popup's display string with its text type. In the generator, the type picks the text's
 * color and offset.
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
    public class RoomDamegePopupTextEvent
    {
        public RoomDamegePopupTextEvent(string text, RoomDamagePopupTextType textType)
        {
            Text = text;
            TextType = textType;
        }

        public string Text { get; set; }
        public RoomDamagePopupTextType TextType { get; set; }
    }
}
