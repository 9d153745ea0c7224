/*
 * Single persistent component that starts the Adjust SDK once for its instance. Instance looks for
 * an existing component in the scene or creates a new GameObject for it. Awake and Instance both
 * mark it to survive scene loads. ConfigureOnAppInit picks the production or sandbox environment
 * and the log level from Environment.IsRelease.
 */
using com.adjust.sdk;
using UnityEngine;

namespace Telrinia
{
    public class AdjustSingletonModel : MonoBehaviour
    {
        private const string AppToken = "YOUR_ADJUST_APP_TOKEN";

        private static AdjustSingletonModel _instance;

        private bool _didConfigured;

        public static AdjustSingletonModel Instance()
        {
            if (_instance == null)
            {
                _instance = (AdjustSingletonModel)FindObjectOfType(typeof(AdjustSingletonModel));

                if (_instance == null)
                {
                    _instance = new GameObject(nameof(AdjustSingletonModel))
                        .AddComponent<AdjustSingletonModel>();
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }

        private void Awake()
        {
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// アプリ起動時に Adjust を開始する。GameEntryScene に戻ってきて何度呼ばれても開始は一度だけ。
        /// </summary>
        public void ConfigureOnAppInit()
        {
            // Later calls on the same instance return here without starting Adjust again.
            if (_didConfigured) return;
            _didConfigured = true;

            var environment = Environment.IsRelease ? AdjustEnvironment.Production : AdjustEnvironment.Sandbox;
            var config = new AdjustConfig(AppToken, environment);
            config.setLogLevel(Environment.IsRelease ? AdjustLogLevel.Suppress : AdjustLogLevel.Info);
            Adjust.start(config);
        }
    }
}
