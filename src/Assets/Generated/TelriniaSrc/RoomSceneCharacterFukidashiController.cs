/*
 * Shows a speech bubble over a character with either a hunger icon or a book icon, driven by a
 * string stream of animation names. SetUp subscribes to that stream, and SetOrder and
 * ChangeSortingLayer keep the three sprites drawn together.
 */
using UniRx;
using UnityEngine;

namespace Telrinia

{
    public class RoomSceneCharacterFukidashiController : MonoBehaviour
    {
        public GameObject FukidashiGameObject;
        public GameObject HungryGameObject;
        public GameObject BookGameObject;

        private UniRx.BehaviorSubject<string> _animationRxProperty;

        /// <summary>
        /// The bubble gets the given order and both icons get the order plus one, so an icon is
        /// drawn on top of the bubble.
        /// </summary>
        public void SetOrder(int orderCount)
        {
            FukidashiGameObject.GetComponent<SpriteRenderer>().sortingOrder = orderCount;
            HungryGameObject.GetComponent<SpriteRenderer>().sortingOrder = orderCount + 1;
            BookGameObject.GetComponent<SpriteRenderer>().sortingOrder = orderCount + 1;
        }

        public void ChangeSortingLayer(string name)
        {
            FukidashiGameObject.GetComponent<SpriteRenderer>().sortingLayerName = name;
            HungryGameObject.GetComponent<SpriteRenderer>().sortingLayerName = name;
            BookGameObject.GetComponent<SpriteRenderer>().sortingLayerName = name;
        }

        /// <summary>
        /// The subscription lives until this GameObject is destroyed. A BehaviorSubject replays its
        /// current value when subscribed, so the bubble state is applied at once.
        /// </summary>
        public void SetUp(UniRx.BehaviorSubject<string> animationRxProperty)
        {
            _animationRxProperty = animationRxProperty;
            _animationRxProperty.Subscribe(animationName =>
            {
                // Everything is hidden first so that only one icon is ever visible after a change.
                HungryGameObject.SetActive(false);
                BookGameObject.SetActive(false);
                FukidashiGameObject.SetActive(false);
                // Any name other than "Hungry" or "Read" leaves the bubble and both icons hidden.
                if (animationName == "Hungry")
                {
                    HungryGameObject.SetActive(true);
                    FukidashiGameObject.SetActive(true);
                }
                else if (animationName == "Read")
                {
                    BookGameObject.SetActive(true);
                    FukidashiGameObject.SetActive(true);
                }
            }).AddTo(gameObject);
        }
    }
}
