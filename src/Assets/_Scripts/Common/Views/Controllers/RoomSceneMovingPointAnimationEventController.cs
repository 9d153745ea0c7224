/*
 * Switches the sorting layers of a moving point's sprite and of its character as an animation
 * plays, so the character can pass behind or in front of scenery. The switches that place sprites
 * in Default recompute the shared object order; the foreground switch does not.
 */
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrinia
{
    public class RoomSceneMovingPointAnimationEventController : MonoBehaviour
    {
        public GameObject CharacterObj;

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void ChangeSortingLayerToDefaultForAnimationEvent()
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Default";
            RoomSceneUtils.CalcAndFittingObjectsOrder();
        }
        public void ChangeSortingLayerToBackGroundMovingPointForAnimationEvent()
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "BackgroundMovingPoint";
            // The character returns to Default while the moving point drops behind it into the
            // background layer.
            CharacterObj.GetComponentInChildren<RoomSceneCharacterController>().ChangeSortingLayer("Default");
            RoomSceneUtils.CalcAndFittingObjectsOrder();
        }
        public void ChangeSortingLayerToForegroundForAnimationEvent()
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "ForegroundCharacterMove";
            CharacterObj.GetComponentInChildren<RoomSceneCharacterController>().ChangeSortingLayer("ForegroundCharacterMove");
        }
    }
}
