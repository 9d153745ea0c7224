/*
 * Plays the shared click sound each time this object becomes enabled.
 */
using UnityEngine;

namespace Telrinia
{
    public class OpenSound : MonoBehaviour
    {
        private void OnEnable()
        {
            ClickSoundController.Find().Play();
        }
    }
}
