/*
 * Plays the click sound each time the Button on this same object is clicked, until the object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class ClickSound : MonoBehaviour
    {
        void Start()
        {
            GetComponent<Button>().OnClickAsObservable().Subscribe(_ => { ClickSoundController.Find().Play(); }).AddTo(gameObject);
        }
    }
}
