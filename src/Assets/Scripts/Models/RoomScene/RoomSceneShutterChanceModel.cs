/*
 * Relays shutter-chance check signals through one private subject, handed out as an observer to
 * trigger checks and as an observable to react to them; late subscribers get no earlier signals.
 */
using System;
using UniRx;

namespace Telrinia {
    public class RoomSceneShutterChanceModel {
        static readonly RoomSceneShutterChanceModel Instance = new RoomSceneShutterChanceModel();
        readonly Subject<Unit> _shutterChanceCheckEvent = new Subject<Unit>();

        public RoomSceneShutterChanceModel() {}

        public static IObserver<Unit> GetShutterChanceCheckEventObserver() {
            return Instance._shutterChanceCheckEvent;
        }

        public static IObservable<Unit> GetShutterChanceCheckEventObservable() {
            return Instance._shutterChanceCheckEvent;
        }
    }
}
