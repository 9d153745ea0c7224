/*
 * Keeps a single click sound player across scene loads. Awake destroys any object other than the
 * first instance found and marks the survivor DontDestroyOnLoad; Play plays the survivor's
 * AudioSource clip. Find looks the controller up by the "ClickSoundController" tag rather than
 * through the cached instance.
 */
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// クリック音を制御するクラス。シーン間でインスタンスを保持する。
    /// </summary>
    public class ClickSoundController : MonoBehaviour
    {
        private static ClickSoundController _instance = null;
        private static ClickSoundController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<ClickSoundController>();
                }
                return _instance;
            }
        }

        private AudioSource _audioSource;

        private void Awake()
        {
            if (this != Instance)
            {
                Destroy(gameObject);
                return;
            }

            // Play depends on this assignment, so it needs Awake to have run on the surviving
            // instance.
            _audioSource = GetComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);
        }
        
        private void OnDestory()
        {
            if (this == Instance)
            {
                _instance = null;
            }
        }

        public void Play()
        {
            _audioSource.Play();
        }

        public static ClickSoundController Find()
        {
            // If no active object carries the tag, FindGameObjectWithTag returns null and
            // GetComponent throws.
            return GameObject.FindGameObjectWithTag("ClickSoundController").GetComponent<ClickSoundController>();
        }
    }
}
