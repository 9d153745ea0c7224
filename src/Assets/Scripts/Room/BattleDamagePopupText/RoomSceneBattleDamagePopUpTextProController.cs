/*
 * Holds one pooled damage text and resets it for reuse. Configure reparents the text, sets its
 * local position and scale, writes the string, and restores full alpha after the previous
 * fade-out.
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
    public class RoomSceneBattleDamagePopUpTextProController : MonoBehaviour
    {
        [NotNull]
        public TextMeshProUGUI ValueText;

        [NotNull]
        public CanvasGroup CanvasGroup;

        public void Configure(Transform parent, Vector3 localPosition, Vector3 localScale, string text)
        {
            transform.SetParent(parent);
            transform.localPosition = localPosition;
            transform.localScale = localScale;

            ValueText.text = text;
            CanvasGroup.alpha = 1f;
        }
    }
}
