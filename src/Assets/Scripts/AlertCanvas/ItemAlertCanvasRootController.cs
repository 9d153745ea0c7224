/*
 * Runs one item alert at a time and reports the player's answer as an observable. Show first tears
 * down any earlier alert. It then picks one of three panels by alert type, fills and shows that
 * panel, and shows the canvas with an optional dim. The answer is the first of three events: the
 * panel's yes/no click, a tap on the dim image, or an internal cancel, and both cancel sources map
 * to NO. Subscriptions live in DisposableBag, which is disposed and replaced on each Show and
 * Hide, so only the newest alert stays wired.
 */
using System;
using UniRx;
using UnityEngine;
using UniRx.Triggers;
using JetBrains.Annotations;
using UnityEngine.UI;

namespace Telrinia
{
    public class ItemAlertCanvasRootController : MonoBehaviour
    {
        public ItemAlertCanvasController ItemAlertCanvasController;

        private CompositeDisposable DisposableBag = new CompositeDisposable();
        /// <summary>
        /// Internal cancel source. cancelAllAlertEvent pushes into it, so a chain built by an
        /// earlier Show sees a cancel before its subscription is disposed.
        /// </summary>
        private readonly Subject<Unit> _customCancelClickEvent = new Subject<Unit>();

        private ItemAlertCanvasPanelController ItemAlertCanvasPanelController
        {
            get { return ItemAlertCanvasController.ItemAlertCanvasPanelController; }
        }

        private ItemAlertCanvasPanelController ItemDoneAlertCanvasPanelController
        {
            get { return ItemAlertCanvasController.ItemDoneAlertCanvasPanelController; }
        }

        private ItemAlertCanvasPanelController ItemNeedsChargeAlertCanvasPanelController
        {
            get { return ItemAlertCanvasController.ItemNeedsChargeAlertCanvasPanelController; }
        }

        /// <summary>
        /// Builds a new shared stream on every read, so each Show gets its own merge of dim-image
        /// taps and internal cancels.
        /// </summary>
        private IObservable<Unit> CancelClickEvent
        {
            get
            {
                return ItemAlertCanvasController.DimImageEventTrigger.OnPointerClickAsObservable()
                    .Select(x => Unit.Default)
                    .Merge(_customCancelClickEvent)
                    .Share();
            }
        }

        /// <summary>
        /// GameObject.Find returns only an active object at this root path. If there is none,
        /// GetComponent is called on null and throws.
        /// </summary>
        public static ItemAlertCanvasRootController GetControllerOnScene()
        {
            return GameObject.Find("/ItemAlertCanvasRoot").GetComponent<ItemAlertCanvasRootController>();
        }

        private void Awake()
        {
            ItemAlertCanvasController.Configure();
        }

        public IObservable<ItemAlertYesNoClickType> Show(ItemAlertType alertType, ItemType itemType,
            bool dimBackground = false)
        {
            cancelAllAlertEvent();

            ItemAlertCanvasPanelController panel;
            switch (alertType)
            {
                case ItemAlertType.MoneyNormal:
                case ItemAlertType.PointNormal:
                case ItemAlertType.NotEnoughMoney:
                    panel = ItemAlertCanvasPanelController;
                    break;
                case ItemAlertType.NeedsCharge:
                    panel = ItemNeedsChargeAlertCanvasPanelController;
                    break;
                case ItemAlertType.Done:
                    panel = ItemDoneAlertCanvasPanelController;
                    break;
                // Any other alert type falls back to the done panel.
                default:
                    panel = ItemDoneAlertCanvasPanelController;
                    break;
            }

            panel.UpdateWith(alertType, itemType);
            panel.Show();
            this.ItemAlertCanvasController.Show(dimBackground);

            var subject = new Subject<ItemAlertYesNoClickType>();

            panel.ButtonYesNoClickEvent
                .Merge(CancelClickEvent.Select(_ => ItemAlertYesNoClickType.NO))
                .First()
                .ObserveOnMainThread()
                .Subscribe(x =>
                {
                    subject.OnNext(x);
                    Hide();
                })
                .AddTo(DisposableBag);

            // subject is a plain Subject, so the answer reaches only observers subscribed before
            // the click arrives. First completes the result after that single value.
            return subject.First();
        }

        public void Hide()
        {
            ItemAlertCanvasController.Hide();
            cancelAllAlertEvent();
        }

        private void cancelAllAlertEvent()
        {
            _customCancelClickEvent.OnNext(Unit.Default);
            ItemAlertCanvasPanelController.Hide();
            ItemDoneAlertCanvasPanelController.Hide();
            ItemNeedsChargeAlertCanvasPanelController.Hide();
            DisposableBag.Dispose();
            DisposableBag = new CompositeDisposable();
        }
    }
}
