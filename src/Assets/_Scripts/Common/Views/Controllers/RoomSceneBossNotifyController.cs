/*
 * Shows the boss notice screen for three seconds when the room finishes loading with a boss on the
 * map. Each FINISH_LOADING state checks the map again. The screen opens only if a boss exists and
 * the previous check found none, which is tracked in a static flag.
 */
using System;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneBossNotifyController : MonoBehaviour
    {
        public GameObject BossNotifyScreen;
    
        void Start()
        {
            EntityModelRepository.GetRoomEntityModel().StateRxProperty
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Where(x => x == RoomEntityState.FINISH_LOADING)
                .Subscribe(state => {
                    bool existsBoss = EntityModelRepository.GetMapEntityModel().ExistsBoss();
                    if (!_bossNotifyScreenShown)
                    {
                        if (existsBoss)
                        {
                            BossNotifyScreen.SetActive(true);
                            Observable
                                .Interval(TimeSpan.FromSeconds(3.0))
                                .Take(1)
                                .Subscribe(_ => {
                                    BossNotifyScreen.SetActive(false);
                                }).AddTo(gameObject); 
                        }
                    }
                    // Storing existsBoss rather than true lets the notice show again after a load
                    // that had no boss in between.
                    _bossNotifyScreenShown = existsBoss;
                }).AddTo(gameObject);
        }
        
        /// <summary>
        /// Static, so the flag is shared by all instances and survives scene reloads within one
        /// run.
        /// </summary>
        private static bool _bossNotifyScreenShown = false;
    }
}
