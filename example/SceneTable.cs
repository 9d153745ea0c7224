using System;
using System.Collections.Generic;
using UnityStandIn;

namespace Telrinia.Example
{
    /// <summary>
    /// Per scene, the scripts its scene file held at its root that nothing in code creates or finds. Everything else
    /// (objects found by name such as "/UICanvas", "/AlertCanvasRoot" or "SceneComponents", inspector fields,
    /// singletons) is made on demand. Easy Save puts its ES2Init object in every scene.
    /// </summary>
    public static class SceneTable
    {
        public static readonly IReadOnlyDictionary<string, Type[]> RootScripts = new Dictionary<string, Type[]>
        {
            // The click sound player lives on from the entry scene (DontDestroyOnLoad); nothing in code creates it.
            { "GameEntryScene", new[] { typeof(ES2Init), typeof(GameEntrySceneController), typeof(ClickSoundController) } },
            { "OpeningScene", new[] { typeof(ES2Init), typeof(OpeningSceneController) } },
            // The back button that leads to the room from the gacha, the shops, the album, the quest book and the comic;
            // the indicator shown while a coin purchase is on its way, in the gacha and the coin shop.
            {
                "GachaScene", new[]
                {
                    typeof(ES2Init), typeof(GachaSceneController), typeof(BackToRoomSceneButtonController),
                    typeof(GachaPointProcessingNoticeView),
                }
            },
            {
                // The UI canvas's bottom bar follows the tutorial from the load on; code finds it only when asked.
                // The map's position markers and moving points are placed by a script that nothing finds, and so are
                // the boss and enemy meters and the background of the current map.
                "RoomScene", new[]
                {
                    typeof(ES2Init), typeof(RoomSceneController), typeof(BGMController), typeof(RoomSceneLoadingController),
                    typeof(RoomSceneMidnightController), typeof(RoomSceneBossNotifyController),
                    typeof(RoomSceneCharacterVoiceTextCanvasController), typeof(RoomSceneUICanvasController),
                    typeof(RoomSceneMapPositionsController), typeof(RoomSceneBossMeterController),
                    typeof(RoomSceneEnemyMeterController), typeof(RoomSceneBackGroundController),
                }
            },
            { "MapScene", new[] { typeof(ES2Init), typeof(MapSceneController), typeof(MainCameraController) } },
            // The shop's tab box and wallet texts are found by nothing in code.
            {
                "ItemShopScene", new[]
                {
                    typeof(ES2Init), typeof(ItemShopSceneController), typeof(ItemShopSceneButtonBoxController),
                    typeof(ItemShopSceneUICanvasController), typeof(BackToRoomSceneButtonController),
                }
            },
            {
                "PurchaseScene", new[]
                {
                    typeof(ES2Init), typeof(PurchaseSceneController), typeof(BackToRoomSceneButtonController),
                    typeof(GachaPointProcessingNoticeView),
                }
            },
            { "AlbumScene", new[] { typeof(ES2Init), typeof(BackToRoomSceneButtonController) } },
            {
                "PhotoQuestScene",
                new[] { typeof(ES2Init), typeof(PhotoQuestSceneUICanvasController), typeof(BackToRoomSceneButtonController) }
            },
            { "ComicScene", new[] { typeof(ES2Init), typeof(ComicSceneComicController), typeof(BackToRoomSceneButtonController) } },
            { "WebViewScene", new[] { typeof(ES2Init), typeof(WebViewSceneController) } },
            { "MakePhotoQuestScene", new[] { typeof(ES2Init), typeof(MakePhotoQuestSceneController) } },
        };

        public static void Define()
        {
            foreach (var scene in RootScripts)
            {
                Scenes.Define(scene.Key, scene.Value);
            }
            Scenes.Tag(typeof(ClickSoundController), "ClickSoundController");
            AnimatorTable.Define();
            PrefabTable.Define();
            SpriteTable.Define();
            SceneObjects.Define();
        }
    }
}
