/*
 * Owns the single popup canvas that DialogPresenter opens dialogs on. Showing or hiding it
 * broadcasts a cancel-all, hides every active child dialog and replaces the bag holding pending
 * dialog subscriptions. It also hides itself whenever the application-wide dialog close event
 * arrives.
 */
using System;
using UnityEngine;
using UniRx;
using Telrinia;
using DialogInterface;

namespace  Telrinia {
    public class UIPopupsController : MonoBehaviour
    {
        public DialogBackgroundController DialogBackgroundController;

        public CompositeDisposable DisposableBag = new CompositeDisposable();
        private readonly Subject<Unit> _cancelAllEvent = new Subject<Unit>();

        /// <summary>
        /// A new merged stream is built on each read; it fires on a backdrop tap or on CancelAll.
        /// </summary>
        public IObservable<Unit> CancelAllEvent { get { return DialogBackgroundController.OnClickBackgroundEvent.Merge(_cancelAllEvent).Share(); } }

        void Start()
        {
            // Start runs only after the canvas is first active, so this close event is not
            // observed before then.
            ApplicationEventsController.DialogCloseEvent.Subscribe(_ => { 
                // PopupsControllerを閉じる
                HideCanvas();
            }).AddTo(gameObject);
        }

        public void ShowCanvas(bool dimBackground)
        {
            // Activated before CancelAll because GetComponentsInChildren skips inactive objects;
            // otherwise open dialogs would not be found.
            gameObject.SetActive(true);
            CancelAll();

            DialogBackgroundController.SetDim(dimBackground);
        }

        public void HideCanvas()
        {
            // Runs before deactivation so that the open dialogs are still found and hidden.
            CancelAll();
            gameObject.SetActive(false);
        }

        private void CancelAll()
        {
            // Fired before the bag is renewed, while dialog subscriptions are still attached.
            _cancelAllEvent.OnNext(Unit.Default);
            HideAllChildPanels();
            RenewDisposableBag();
        }

        private void HideAllChildPanels()
        {
            var dialogs = GetComponentsInChildren(typeof(IUIPopupsDialog));
            foreach (var dialogComponent in dialogs)
            {
                var dialogInterface = dialogComponent as IUIPopupsDialog;
                if (dialogInterface != null)
                    dialogInterface.Hide();
            }
        }

        private void RenewDisposableBag()
        {
            DisposableBag.Dispose();
            // A disposed CompositeDisposable disposes anything added to it at once, so the next
            // dialog's subscription needs a fresh bag.
            DisposableBag = new CompositeDisposable();
        }
    }
}
