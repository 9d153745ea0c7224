/*
 * Central place for scene changes. Every Go method first lets AppPurchase process pending
 * purchases if needed and requests a save of all data. It then has FadeManager load its target
 * scene by path with a 0.2 second fade. The web page methods also give WebViewSetting a title, a
 * page address and an observer before loading the shared WebViewScene. That observer picks the
 * scene to return to when it is notified.
 */
using UniRx;

namespace Telrinia
{
    public class SceneUtils
    {
        public static void GoGachaScene()
        {
            // Both of these calls come before the load in every Go method; keep the same order
            // when adding a scene.
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            // The scene path string must match the path that FadeManager loads the scene by.
            FadeManager.Instance.LoadScene("Scenes/GachaScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoMapScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            FadeManager.Instance.LoadScene("Scenes/MapScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoItemShopScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            FadeManager.Instance.LoadScene("Scenes/ItemShopScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoRoomScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            FadeManager.Instance.LoadScene("Scenes/RoomScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoPurchaseScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            FadeManager.Instance.LoadScene("Scenes/PurchaseScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoAlbumScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            FadeManager.Instance.LoadScene("Scenes/AlbumScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoPhotoQuestScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            FadeManager.Instance.LoadScene("Scenes/PhotoQuestScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoComicScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            FadeManager.Instance.LoadScene("Scenes/ComicScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoOpeningScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            FadeManager.Instance.LoadScene("Scenes/OpeningScene", DEFAULT_SCEEN_FADE_SECONDS);
        }
        
        public static void GoHelpScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            // The observer ignores its bool value and goes to the room scene on each value it
            // receives.
            WebViewSetting.Set("ヘルプ", "https://game-site.example/help-app/", Observer.Create<bool>(_ => { GoRoomScene(); }));
            // This method and the three below it load the same web view scene, which differs only
            // in what was passed to WebViewSetting.
            FadeManager.Instance.LoadScene("Scenes/WebViewScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoKiyakuScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            // The legal pages return to the purchase scene instead of the room scene.
            WebViewSetting.Set("利用規約", "https://game-site.example/rule-app/", Observer.Create<bool>(_ => { GoPurchaseScene(); }));
            FadeManager.Instance.LoadScene("Scenes/WebViewScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoTokuteiTorihikiScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            WebViewSetting.Set("特定商取引法に基づく表示", "https://game-site.example/tokutei-app-android/", Observer.Create<bool>(_ => { GoPurchaseScene(); }));
            FadeManager.Instance.LoadScene("Scenes/WebViewScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        public static void GoShikinKessaiScene()
        {
            AppPurchase.ProcessPendingPurchaseIfNeeds();
            DataStoreSingletonModel.SaveAllRequest();
            WebViewSetting.Set("資金決済法に基づく表示", "https://game-site.example/shikin-app/", Observer.Create<bool>(_ => { GoPurchaseScene(); }));
            FadeManager.Instance.LoadScene("Scenes/WebViewScene", DEFAULT_SCEEN_FADE_SECONDS);
        }

        /// <summary>
        /// Fade duration in seconds, shared by every transition in this class.
        /// </summary>
        private static float DEFAULT_SCEEN_FADE_SECONDS = 0.2f;
    }
}
