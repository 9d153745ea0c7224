/*
 * Slides an HP bar fill horizontally in proportion to values pushed through HpDisplayObserver,
 * mapping 0..maxHP onto anchored x from -21.7 to 38.5.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneHPBarForRectTransformController : MonoBehaviour
    {
        public GameObject hp;

        private float posMax = 38.5f;
        private float posMin = -21.7f;

        public float maxHP;

        private RectTransform _rectTransform;

        public IObserver<float> HpDisplayObserver
        {
            get { return _hpDisplayRxProperty; }
        }
        private void Awake()
        {
            _rectTransform = hp.GetComponent<RectTransform>();
        }
        void Start()
        {
            _hpDisplayRxProperty
                .ObserveOnMainThread()
                .Subscribe(x => 
                {
                    // Example: with maxHP 100, a value of 50 gives width 30.1, so x becomes 8.4;
                    // maxHP must be nonzero.
                    var width = (posMax - posMin) * (x / maxHP);
                    var newPos = new Vector2(posMin + width, _rectTransform.anchoredPosition.y);
                    _rectTransform.anchoredPosition = newPos;
                }).AddTo(gameObject);
        }

        /// <summary>
        /// A BehaviorSubject keeps the latest value, so the bar starts at posMin and a value pushed
        /// before Start is still applied.
        /// </summary>
        private readonly BehaviorSubject<float> _hpDisplayRxProperty =
            new BehaviorSubject<float>(0.0f);
    }


}
