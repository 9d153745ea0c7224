using System;
using UniRx;

namespace Telrinia
{
    public static class AlertUtils
    {
        /// <summary>
        /// This is cold: nothing appears until it is subscribed. Showing waits one frame and
        /// returns to the main thread before the controller is looked up.
        /// </summary>
        public static IObservable<AlertYesNoClickType> ShowYesNo(string text, bool dimBackground = false)
        {
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ => AlertCanvasRootController.GetControllerOnScene().ShowYesNo(text, dimBackground));
        }

        public static IObservable<AlertYesClickType> ShowYes(string text, bool dimBackground = false)
        {
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ => AlertCanvasRootController.GetControllerOnScene().ShowYes(text, dimBackground));
        }
    }
}
