/*
 * Places an item's remaining-time bar by moving the hp object's x between posMin and posMax in
 * proportion to remaining over full duration; for example, half remaining gives -0.335 + 0.665 ×
 * 0.5 ≈ -0.0025.
 */
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneCharacterDetailBoxTimeBarController : MonoBehaviour
    {
        public GameObject hp;

        private float posMax = 0.33f;
        private float posMin = -0.335f;

        public void SetUp(ItemEntity entity)
        {
            var width = (posMax - posMin) * (entity.EffectiveDuration / entity.CachedItemType.EffectiveDuration);
            var position = new Vector3(posMin + width, hp.transform.localPosition.y, hp.transform.localPosition.z);
            hp.transform.localPosition = position;
        }
    }
}
