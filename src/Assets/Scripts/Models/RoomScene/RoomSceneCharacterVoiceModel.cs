/*
 * Carries the room-scene character-voice close signal through one private subject: taps are pushed
 * into the observer, and subscribers of the observable react to those taps or to any dialog close
 * event.
 */
using System;
using UniRx;

namespace Telrinia {
    public class RoomSceneCharacterVoiceModel {
        static readonly RoomSceneCharacterVoiceModel Instance = new RoomSceneCharacterVoiceModel();
        readonly Subject<Unit> _characterVoiceCloseEvent = new Subject<Unit>();

        public RoomSceneCharacterVoiceModel() {}

        static Subject<Unit> CharacterVoiceCloseEvent {
            get { return Instance._characterVoiceCloseEvent; }
        }

        // タップ Observer
        public static IObserver<Unit> GetCharacterVoiceCloseObserver() {
            return CharacterVoiceCloseEvent;
        }

        public static IObservable<Unit> GetCharacterVoiceCloseObservable() {
            // Merging means either a tap or a dialog close reaches subscribers.
            return Observable.Merge(CharacterVoiceCloseEvent, ApplicationEventsController.DialogCloseEvent);
        }
    }
}
