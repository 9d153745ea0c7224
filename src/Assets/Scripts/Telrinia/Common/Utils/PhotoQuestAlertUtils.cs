/*
 * Shows a photo-quest yes/no alert one Update frame later on the main thread and forwards which
 * button was clicked.
 */
using System;
using UniRx;

namespace Telrinia {

    public class PhotoQuestAlertUtils {

        public static IObservable<PhotoQuestAlertYesNoClickType> ShowYesNo(PhotoQuestAlertData data, bool dimBackground = false) {
            // Delaying by a frame and switching to the main thread means the scene controller is
            // fetched and used only where Unity objects can be touched.
            return Observable.DelayFrame(Observable.Return(1), 1, FrameCountType.Update)
                .ObserveOnMainThread()
                .SelectMany(_ => PhotoQuestAlertCanvasRootController.GetControllerOnScene().ShowYesNo(data, dimBackground));
        }
    }
}
