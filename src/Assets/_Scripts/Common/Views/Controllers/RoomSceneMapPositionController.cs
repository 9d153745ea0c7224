/*
 * Marks a map position and plays its animation while a boss-type enemy stands on it.
 */
using System.Linq;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneMapPositionController : MonoBehaviour
    {
        private int _mapPositionIndex = -1;
        public void Setup(int index)
        {
            _mapPositionIndex = index;
        }
        /// <summary>
        /// Checks again on each enable, so the highlight follows the current enemies; until Setup
        /// runs, the index is -1.
        /// </summary>
        void OnEnable()
        {
            if(EntityModelRepository.GetMapEntityModel()
                .GetEnemies()
                .Where(entity => entity.MapPositionIndex == _mapPositionIndex)
                .Where(entity => entity.EnemyTypeValue == EntityModelRepository.GetMapEntityModel().BossTypeRxProperty.Value)
                .Count() > 0){
                GetComponent<Animation>().Play();
            }
            else
            {
                GetComponent<Animation>().Stop();
                // Reset to white so no tint from the stopped animation remains.
                GetComponent<SpriteRenderer>().color = Color.white;
            }
        }
    }
}
