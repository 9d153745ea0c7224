/*
 * Passes power-stone open requests, each carrying a character model and a position, through one
 * private subject exposed both as an observer for publishers and as an observable for subscribers.
 */
using System;
using UnityEngine;
using UniRx;

namespace Telrinia {
    public class RoomScenePowerStoneOpenData {
        public RoomScenePowerStoneOpenData () {}

        public CharacterEntityModel CharacterEntityModel { get; set; }
        public Vector3 Position { get; set; }
    }

    public class RoomScenePowerStoneModel {
        static readonly RoomScenePowerStoneModel Instance = new RoomScenePowerStoneModel();
        readonly Subject<RoomScenePowerStoneOpenData> _powerStoneOpenEvent = new Subject<RoomScenePowerStoneOpenData>();

        public RoomScenePowerStoneModel() {}

        static Subject<RoomScenePowerStoneOpenData> PowerStoneOpenEvent {
            get { return Instance._powerStoneOpenEvent; }
        }

        // PowerStone Open Observer
        public static IObserver<RoomScenePowerStoneOpenData> GetPowerStoneOpenEventObserver() {
            return PowerStoneOpenEvent;
        }

        /// <summary>
        /// Returns the same subject as the observer, so a pushed value reaches only those already
        /// subscribed.
        /// </summary>
        public static IObservable<RoomScenePowerStoneOpenData> GetPowerStoneOpenEventObservable() {
            return PowerStoneOpenEvent;
        }
    }
}
