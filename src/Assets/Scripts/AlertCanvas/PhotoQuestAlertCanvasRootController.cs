/*
 * Runs one photo quest alert at a time and returns the player's answer as an observable. ShowYesNo
 * cancels any earlier alert, fills the panel from the data and shows the canvas with an optional
 * dim. It then waits for the first of a panel yes/no click, a dim tap or an internal cancel, and
 * the last two map to NO. That first answer is forwarded on the main thread and the alert is
 * hidden. Every Show and Hide disposes and replaces DisposableBag.
 */
using System;
using UniRx;
using UnityEngine;
using UniRx.Triggers;
using JetBrains.Annotations;
using UnityEngine.UI;

namespace Telrinia
{
    public class PhotoQuestAlertCanvasRootController : MonoBehaviour
    {
        public PhotoQuestAlertCanvasController PhotoQuestAlertCanvasController;

        private CompositeDisposable DisposableBag = new CompositeDisposable();
        private readonly Subject<Unit> _customCancelClickEvent = new Subject<Unit>();

        private PhotoQuestAlertCanvasPanelController PhotoQuestAlertCanvasPanelController
        {
            get { return PhotoQuestAlertCanvasController.PhotoQuestAlertCanvasPanelController; }
        }

        /// <summary>
        /// Each read builds a fresh shared merge of dim-image taps and the internal cancel subject.
        /// </summary>
        private IObservable<Unit> CancelClickEvent
        {
            get
            {
                return PhotoQuestAlertCanvasController.DimImageEventTrigger.OnPointerClickAsObservable()
                    .Select(x => Unit.Default)
                    .Merge(_customCancelClickEvent)
                    .Share();
            }
        }

        public static PhotoQuestAlertCanvasRootController GetControllerOnScene()
        {
            return GameObject.Find("/PhotoQuestAlertCanvasRoot").GetComponent<PhotoQuestAlertCanvasRootController>();
        }

        private void Awake()
        {
            PhotoQuestAlertCanvasController.Configure();
        }

        public IObservable<PhotoQuestAlertYesNoClickType> ShowYesNo(PhotoQuestAlertData data, bool dimBackground = false)
        {
            cancelAllAlertEvent();

            this.PhotoQuestAlertCanvasPanelController.ShowYesNo(data);

            this.PhotoQuestAlertCanvasController.Show(dimBackground);

            var subject = new Subject<PhotoQuestAlertYesNoClickType>();

            this.PhotoQuestAlertCanvasPanelController.ButtonYesNoClickEvent
                .Merge(CancelClickEvent.Select(_ => PhotoQuestAlertYesNoClickType.NO))
                .First()
                .ObserveOnMainThread()
                .Subscribe(x =>
                {
                    subject.OnNext(x);
                    Hide();
                })
                .AddTo(DisposableBag);

            // The answer is pushed through a plain Subject, so a caller must subscribe before the
            // player answers to receive it.
            return subject.First();
        }

        public void Hide()
        {
            PhotoQuestAlertCanvasController.Hide();
            cancelAllAlertEvent();
        }

        private void cancelAllAlertEvent()
        {
            // The cancel is emitted before the bag is disposed, while any earlier ShowYesNo chain
            // is still subscribed to it.
            _customCancelClickEvent.OnNext(Unit.Default);
            PhotoQuestAlertCanvasPanelController.Hide();
            DisposableBag.Dispose();
            DisposableBag = new CompositeDisposable();
        }
    }
}
