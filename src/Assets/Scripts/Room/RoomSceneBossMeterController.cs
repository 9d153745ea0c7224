/*
 * Moves the boss meter image vertically between posMin and posMax according to the boss meter
 * model's percentage. It updates on the main thread each time the count changes. The emitted count
 * is ignored, and the percent is read again from the repository.
 */
using UnityEngine;
using UniRx;

namespace Telrinia
{
    public class RoomSceneBossMeterController : UnityEngine.MonoBehaviour
    {
        public GameObject bossMeterImage;

        private float posMin = -26.0f;
        private float posMax = 30.0f;

        void Start()
        {
            EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.ObserveOnMainThread()
                .DistinctUntilChanged()
                .Subscribe(x =>
                {
                    // If GetPercent returns 0.5, posChange is 56 * 0.5 = 28, which places the
                    // image at y 2.
                    float posChange = (posMax - posMin) * EntityModelRepository.GetBossMeterEntityModel().GetPercent();
                    bossMeterImage.transform.localPosition = new Vector3(
                        bossMeterImage.transform.localPosition.x,
                        posMin + posChange,
                        bossMeterImage.transform.localPosition.z);
                }).AddTo(this.gameObject);
        }
    }
}
