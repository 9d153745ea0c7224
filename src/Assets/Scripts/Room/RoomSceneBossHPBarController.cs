/*
 * Draws a boss HP bar as three sprite layers, each covering a third of maxHP. Values pushed into
 * HpDisplayObserver are handled on the main thread. Only the layer holding the current value is
 * drawn white and the others are cleared. That layer then slides horizontally between posMin and
 * posMax in proportion to the HP within its third.
 */
using System;
using UnityEngine;
using UniRx;

namespace Telrinia
{
    public class RoomSceneBossHPBarController : UnityEngine.MonoBehaviour
    {
        public GameObject hp1;
        public GameObject hp2;
        public GameObject hp3;

        public float maxHP;
        private SpriteRenderer hpSpriteRenderer1;
        private SpriteRenderer hpSpriteRenderer2;
        private SpriteRenderer hpSpriteRenderer3;

        private float posMax = 0.385f;
        private float posMin = -0.217f;

        public IObserver<float> HpDisplayObserver
        {
            get { return _hpDisplayRxProperty; }
        }

        /// <summary>
        /// BehaviorSubject starts at 0 and replays its latest value, so the subscription made in
        /// Start draws the newest HP even if it arrived earlier.
        /// </summary>
        private readonly BehaviorSubject<float> _hpDisplayRxProperty = new BehaviorSubject<float>(0);

        void Awake()
        {
            hpSpriteRenderer1 = this.hp1.GetComponent<SpriteRenderer>();
            hpSpriteRenderer2 = this.hp2.GetComponent<SpriteRenderer>();
            hpSpriteRenderer3 = this.hp3.GetComponent<SpriteRenderer>();
        }

        void Start()
        {
            _hpDisplayRxProperty.ObserveOnMainThread().Subscribe(x =>
            {
                float hpPerLayer = maxHP / 3;

                // Example: maxHP 300 gives 100 per layer, and x 150 yields index 1, so hp2 is
                // shown.
                int hpLayerIndex = (int)(x / hpPerLayer);
                GameObject hpLayerObject = hp1;

                // Values below one third land here, including negatives, because the int cast
                // truncates toward zero.
                if (hpLayerIndex <= 0)
                {
                    hpLayerObject = hp3;
                    hpSpriteRenderer1.color = Color.clear;
                    hpSpriteRenderer2.color = Color.clear;
                    hpSpriteRenderer3.color = Color.white;
                    hpLayerIndex = 0;
                }
                else if (hpLayerIndex == 1)
                {
                    hpLayerObject = hp2;
                    hpSpriteRenderer1.color = Color.clear;
                    hpSpriteRenderer2.color = Color.white;
                    hpSpriteRenderer3.color = Color.clear;
                }
                else if (hpLayerIndex >= 2)
                {
                    hpLayerObject = hp1;
                    hpSpriteRenderer1.color = Color.white;
                    hpSpriteRenderer2.color = Color.clear;
                    hpSpriteRenderer3.color = Color.clear;
                    hpLayerIndex = 2;
                }

                // Continuing the example, (150 - 100) / 100 = 0.5, and 0.602 * 0.5 added to posMin
                // puts hp2 at about 0.084. At x equal to maxHP, the index clamps to 2 and the
                // fraction is 1, which gives exactly posMax.
                float posChange = (posMax - posMin) * ((x - hpLayerIndex * hpPerLayer) / hpPerLayer);
                var nextPosition = new Vector3(
                    posMin + posChange,
                    hpLayerObject.transform.localPosition.y,
                    hpLayerObject.transform.localPosition.z
                );
                hpLayerObject.transform.localPosition = nextPosition;
            }).AddTo(this.gameObject);
        }
    }
}
