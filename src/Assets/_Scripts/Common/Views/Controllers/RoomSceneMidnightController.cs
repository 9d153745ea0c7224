/*
 * Shows the midnight screen while the application model reports midnight and hides it otherwise;
 * repeated equal values are ignored.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class RoomSceneMidnightController : MonoBehaviour
    {
        public GameObject midnightScreen;
        // Start is called before the first frame update
        void Start()
        {
            ApplicationModel.IsMidnightBehaviorObservable
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Subscribe(isMidnight => {
                    midnightScreen.SetActive(isMidnight);
                }).AddTo(gameObject);
        }
    }
}
