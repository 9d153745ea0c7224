/*
 * Shows an item alert one Update frame after the call, on the main thread, and forwards the yes/no
 * result from the scene's alert controller.
 */
using System;
using UniRx;

namespace Telrinia {

    public static class ItemAlertUtils {
        public static IObservable<ItemAlertYesNoClickType> Show(ItemAlertType alertType, ItemType itemType, bool dimBackground = false) {
            // The controller is looked up inside SelectMany, so it is found only after the frame
            // delay and not at the moment Show is called.
            return Observable.DelayFrame(Observable.Return(1), 1, FrameCountType.Update)
                .ObserveOnMainThread()
                .SelectMany(_ => ItemAlertCanvasRootController.GetControllerOnScene().Show(alertType, itemType, dimBackground));
        }
    }
}
