/*
 * Places a static map decoration and picks at random between a primary sprite and position and an
 * optional alternate. It also exposes a sorting order and the y value used to compute it.
 */
using DG.Tweening;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrinia
{
    public class RoomSceneMapObjectController : MonoBehaviour
    {
        public GameObject SpriteObj;
        public MapObject MapObject;
        private float _yForOrder;

        void Start()
        {
            if(MapObject == null)
            {
                // Fallback object at the origin, used when none is assigned in the inspector.
                MapObject = new MapObject()
                {
                    X = 0,
                    Y = 0,
                    SpriteName = "tuboyu"
                };
            }

            var spriteName = MapObject.SpriteName;
            _yForOrder = MapObject.Y;
            var posX = MapObject.X;
            float posY = MapObject.Y;
            // When UseYForOrder is set, depth sorting uses the explicit value instead of the
            // object's y.
            if (MapObject.UseYForOrder) _yForOrder = MapObject.YForOrder;

            if (MapObject.SpriteName2 != null
                && MapObject.ViewRate2 >= UnityEngine.Random.Range(0f, MapObject.ViewRate1 + MapObject.ViewRate2))
            {
                spriteName = MapObject.SpriteName2;
                posX = MapObject.X2;
                posY = MapObject.Y2;
                if (MapObject.UseYForOrder) _yForOrder = MapObject.Y2ForOrder;
            }

            gameObject.transform.localPosition = new Vector3(posX, posY, 0);
            MapModel.GetMapObjectSpriteObservable(spriteName)
                .Subscribe(sprite => {
                    SpriteObj.GetComponent<SpriteRenderer>().sprite = sprite;
                }).AddTo(gameObject);
        }

        private void Update()
        {
  
        }

        public void SetOrder(int orderCount)
        {
            // An offset of 8 keeps map objects one below drop items at the same order count.
            SpriteObj.GetComponent<SpriteRenderer>().sortingOrder = orderCount + 8;
        }

        public float GetYForOrder()
        {
            return _yForOrder;
        }
    }
}
