/*
 * Opens one dialog on the shared popups canvas and returns a stream that yields a single result:
 * either the dialog's own click, or its cancel type when the backdrop is tapped or a cancel-all
 * fires.
 */
using System;
using DialogInterface;
using JetBrains.Annotations;
using UniRx;
using Telrinia;

namespace  Telrinia {
    public class DialogPresenter<TClickType, TDataType>
    {
        [NotNull]
        private readonly IDialog<TClickType, TDataType> _dialogController;
        [NotNull]
        private readonly UIPopupsController _uiPopupsController;

        public DialogPresenter(UIPopupsController uiPopupsController, IDialog<TClickType, TDataType> dialogController)
        {
            _uiPopupsController = uiPopupsController;
            _dialogController = dialogController;
        }

        public IObservable<TClickType> Show(TDataType data, bool dimBackground = false)
        {
            // 外部からのダイアログクローズ通知
            ApplicationEventsController.PublishDialogCloseEvent();

            var dialogController = _dialogController;
            _uiPopupsController.ShowCanvas(dimBackground);
            // Must follow ShowCanvas, because ShowCanvas hides every active child dialog; in the
            // other order the new dialog would be hidden at once.
            dialogController.Show(data);

            var resultEvent = new Subject<TClickType>();

            var dialogClick = dialogController.GetClickEvent();

             var cancelType = dialogController.GetCancelType();
            // Read once here, so a backdrop tap resolves with the cancel value the dialog reported
            // when it opened.
            var backgroundClick = _uiPopupsController.CancelAllEvent.Select(_ => cancelType).Share();

            // Subscribed after ShowCanvas, so the cancel-all fired while opening does not resolve
            // this dialog; the subscription sits in the canvas bag and is disposed the next time
            // the canvas is shown or hidden.
            dialogClick.Merge(backgroundClick)
            .ObserveOnMainThread()
            .First()
            .Subscribe(x =>
            {
                resultEvent.OnNext(x);
                _uiPopupsController.HideCanvas();
            }).AddTo(_uiPopupsController.DisposableBag);

            // A Subject does not replay, so callers must subscribe before the result fires.
            return resultEvent.First();
        }
    }
}
