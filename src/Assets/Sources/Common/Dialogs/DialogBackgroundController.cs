/*
 * Dims the dialog backdrop and turns taps on it into a Unit stream, which UIPopupsController
 * merges into its cancel signal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;
using Telrinia;

namespace  Telrinia {
    public class DialogBackgroundController : MonoBehaviour
    {
        public Image DimImage;
        public ObservableEventTrigger DimImageEventTrigger;
        /// <summary>
        /// Each read builds a new shared stream, and every pointer click on the backdrop emits one
        /// Unit.
        /// </summary>
        public IObservable<Unit> OnClickBackgroundEvent { get { return DimImageEventTrigger.OnPointerClickAsObservable().Select(_ => Unit.Default).Share(); } }

        public void SetDim(bool dimBackground)
        {
            // Alpha is 180 of 255 when dimmed and 0 otherwise.
            DimImage.color = new Color32(0, 0, 0, (byte)(dimBackground ? 180 : 0));
        }
    }
}
