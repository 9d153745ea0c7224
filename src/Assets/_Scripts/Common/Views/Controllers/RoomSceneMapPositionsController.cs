/*
 * Builds the map position markers for the player's current map and shows them only while a
 * character is being dragged. Each position gets a marker under mapPositions that carries its
 * index. Positions flagged as moving points also get a moving-point object, parented outside this
 * object's root and given its position data before its Start runs.
 */
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrinia
{
    public class RoomSceneMapPositionsController : MonoBehaviour
    {
        public GameObject mapPositions;
        public GameObject mapMovingPointPrehab;
        public GameObject mapPositionPrehab;
        void Start()
        {
            var playerEntityModel= EntityModelRepository.GetPlayerEntityModel();

            var mapType = MapType.GetMapType(playerEntityModel.MapTypeValueRxProperty.Value);
            mapType.Positions.ForEach(pos => {
                var newMapposition = Instantiate(mapPositionPrehab, mapPositions.transform, false);
                newMapposition.transform.localPosition = new Vector3(pos.X, pos.Y, 0);

                newMapposition.GetComponent<RoomSceneMapPositionController>().Setup(pos.index);

                //移動目標なら、アニメーションは移動目標に着けて、移動目標には、移動目標用のアニメーターをつける。
                if (pos.IsMovingPoint)
                {
                    var newMapMovingPoint = Instantiate(mapMovingPointPrehab, transform.root.parent, false);
                    newMapMovingPoint.GetComponent<RoomSceneMovingPointController>().SetUp(pos);
                }
            });

            CharacterModel.GetStateObservableOfAll()
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Subscribe(x => 
                {
                    // Any state other than DRAG hides all markers at once.
                    mapPositions.SetActive( x == CharacterEntityState.DRAG);
                }).AddTo(gameObject);
        }
    }
}
