/*
 * Shows one alert at a time and returns the user's answer as an observable. Awake configures the
 * canvas. ShowYesNo and ShowYes first cancel any open alert and show the panel. They then take the
 * first click or cancel, forward it to a fresh subject and hide the alert. A cancel is either a
 * click on the dim background or the internal cancel signal. Subscriptions are kept in
 * DisposableBag, which is disposed and replaced on each cancel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace Telrinia
{
    public class AlertCanvasRootController : MonoBehaviour
    {
        // UI
        public AlertCanvasController AlertCanvasController;

        /// <summary>
        /// Filled only after Configure runs in Awake.
        /// </summary>
        private AlertCanvasPanelController AlertCanvasPanelController => AlertCanvasController.AlertCanvasPanelController;

        /// <summary>
        /// Not readonly, because cancelAllAlertEvent replaces it after disposing it. A disposed
        /// CompositeDisposable would dispose anything added to it straight away.
        /// </summary>
        private CompositeDisposable DisposableBag = new CompositeDisposable();

        /// <summary>
        /// Fired by cancelAllAlertEvent to end a pending alert the same way a background click
        /// does.
        /// </summary>
        private readonly Subject<Unit> _customCancelClickEvent = new Subject<Unit>();

        /// <summary>
        /// Rebuilt on each access, so each Show merges its own background-click stream.
        /// </summary>
        private IObservable<Unit> CancelClickEvent => AlertCanvasController.DimImageEventTrigger
            .OnPointerClickAsObservable()
            .Select(x => Unit.Default)
            .Merge(_customCancelClickEvent)
            .Share();

        public static AlertCanvasRootController GetControllerOnScene()
        {
            // Expects a root-level object named AlertCanvasRoot. If it is missing, Find returns
            // null and the GetComponent call throws.
            return GameObject.Find("/AlertCanvasRoot").GetComponent<AlertCanvasRootController>();
        }

        private void Awake()
        {
            AlertCanvasController.Configure();
        }

        public IObservable<AlertYesNoClickType> ShowYesNo(string text, bool dimBackground = false)
        {
            // Clears any earlier alert's panel and subscriptions, so only this alert's clicks are
            // handled.
            cancelAllAlertEvent();
            AlertCanvasPanelController.ShowYesNo(text);
            AlertCanvasController.Show(dimBackground: dimBackground);
            var resultSubject = new Subject<AlertYesNoClickType>();
            AlertCanvasPanelController.ButtonYesNoClickEvent
                .Merge(CancelClickEvent.Select(_ => AlertYesNoClickType.NO))
                .First()
                .ObserveOnMainThread()
                .Subscribe(x =>
                {
                    resultSubject.OnNext(x);
                    Hide();
                }).AddTo(DisposableBag);

            // The caller's stream completes after one answer. A Subject keeps no values, so a
            // caller that subscribes after the answer is sent misses it.
            return resultSubject.First();
        }

        public IObservable<AlertYesClickType> ShowYes(string text, bool dimBackground = false)
        {
            cancelAllAlertEvent();
            AlertCanvasPanelController.ShowYes(text);
            AlertCanvasController.Show(dimBackground: dimBackground);
            var resultSubject = new Subject<AlertYesClickType>();
            AlertCanvasPanelController.ButtonYesClickEvent
                .Merge(CancelClickEvent.Select(_ => AlertYesClickType.YES))
                .First()
                .ObserveOnMainThread()
                .Subscribe(x =>
                {
                    resultSubject.OnNext(x);
                    Hide();
                }).AddTo(DisposableBag);

            return resultSubject.First();
        }

        public void Hide()
        {
            AlertCanvasController.Hide();
            // 他のシーンで使ったとき用に、flush しておく
            AlertCanvasPanelController.Text.text = null;
            cancelAllAlertEvent();
        }

        private void cancelAllAlertEvent()
        {
            _customCancelClickEvent.OnNext(Unit.Default);
            AlertCanvasPanelController.Hide();
            // Disposes every pending alert subscription; the new bag then collects the next
            // alert's subscriptions.
            DisposableBag.Dispose();
            DisposableBag = new CompositeDisposable();
        }
    }
}
