using System;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class RoomScenePhotoQuestAlertCanvasRootController : MonoBehaviour
    {
        public RoomScenePhotoQuestAlertCanvasController RoomScenePhotoQuestAlertCanvasController;
        
        private CompositeDisposable DisposableBag = new CompositeDisposable();

        private RoomScenePhotoQuestAlertCanvasPanelController RoomScenePhotoQuestAlertCanvasPanelController
        {
            get { return RoomScenePhotoQuestAlertCanvasController.RoomScenePhotoQuestAlertCanvasPanelController; }
        }

        private readonly Subject<Unit> _customCancelClickEvent = new Subject<Unit>();

        private IObservable<Unit> CancelClickEvent
        {
            get
            {
                // A new merged stream is built on every access. A click on the dim image and a
                // custom cancel both count as cancel.
                return Observable.Merge(
                    RoomScenePhotoQuestAlertCanvasController.DimImageEventTrigger.OnPointerClickAsObservable()
                        .Select(x => Unit.Default),
                    _customCancelClickEvent
                ).Share();
            }
        }

        public static RoomScenePhotoQuestAlertCanvasRootController GetControllerOnScene()
        {
            // Needs a root-level object with exactly this name. If none exists, Find returns null
            // and GetComponent throws.
            return GameObject.Find("/RoomScenePhotoQuestAlertCanvasRoot")
                .GetComponent<RoomScenePhotoQuestAlertCanvasRootController>();
        }

        void Awake()
        {
            RoomScenePhotoQuestAlertCanvasController.Configure();
        }

        public IObservable<RoomScenePhotoQuestAlertYesNoClickType> ShowYesNo(RoomScenePhotoQuestAlertData data,
            bool dimBackground = false)
        {
            // Close any alert still showing and drop its subscriptions before this one takes over.
            cancelAllAlertEvent();
            RoomScenePhotoQuestAlertCanvasPanelController.ShowYesNo(data);
            RoomScenePhotoQuestAlertCanvasController.Show(dimBackground);
            var subject = new Subject<RoomScenePhotoQuestAlertYesNoClickType>();
            // Only the first event is taken: a panel Yes/No, or a cancel mapped to NO. Later
            // clicks are ignored.
            Observable.Merge(
                    RoomScenePhotoQuestAlertCanvasPanelController.ButtonYesNoClickEvent,
                    CancelClickEvent
                        .Select(_ => RoomScenePhotoQuestAlertYesNoClickType.NO)
                )
                .First()
                .ObserveOnMainThread()
                .Subscribe(x =>
                {
                    subject.OnNext(x);
                    // Hide disposes DisposableBag, which includes this subscription.
                    Hide();
                })
                .AddTo(DisposableBag);
            // The subject is never completed, so First is what gives callers one value and then
            // completion.
            return subject.First();
        }

        public void Hide()
        {
            RoomScenePhotoQuestAlertCanvasController.Hide();
            cancelAllAlertEvent();
        }

        /// <summary>
        /// The cancel signal goes out before the bag is disposed, so subscriptions still pending
        /// can receive it.
        /// </summary>
        void cancelAllAlertEvent()
        {
            _customCancelClickEvent.OnNext(Unit.Default);
            RoomScenePhotoQuestAlertCanvasPanelController.Hide();
            DisposableBag.Dispose();
            // A disposed CompositeDisposable immediately disposes anything added later, so it must
            // be replaced.
            DisposableBag = new CompositeDisposable();
        }
    }
}
