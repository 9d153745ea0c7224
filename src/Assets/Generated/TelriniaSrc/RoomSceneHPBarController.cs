/*
 * Slides an HP fill sprite horizontally so its position matches the current HP as a fraction of
 * maxHP.
 */
using System;
using UniRx;
using UnityEngine;

/**
 * HPバーのHPに合わせたスケール管理をする
 */

namespace Telrinia
{
    public class RoomSceneHPBarController : MonoBehaviour
    {
        public GameObject hp;
        public float maxHP;

        /// <summary>
        /// Starts at 0, so the fill sits at posMin until the first HP value arrives.
        /// </summary>
        private readonly UniRx.BehaviorSubject<float> _hpDisplayRxProperty = new UniRx.BehaviorSubject<float>(0);


        private float posMax = 0.385f;
        private float posMin = -0.217f;

        public IObserver<float> HpDisplayObserver
        {
            get { return _hpDisplayRxProperty; }
        }


        void Start()
        {
            _hpDisplayRxProperty
                .ObserveOnMainThread()
                .Subscribe(x =>
                {
                    // The fill spans 0.602 units. For example, with maxHP 200 and HP 100 the width
                    // is 0.301, so the fill moves to x = -0.217 + 0.301 = 0.084.
                    float width = (posMax - posMin) * (x / maxHP);
                    var slidePos = new Vector3(posMin + width, hp.transform.localPosition.y, hp.transform.localPosition.z);
                    hp.transform.localPosition = slidePos;
                }).AddTo(this.gameObject);
        }
    }
}
