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
            { "GameEntryScene", new[] { typeof(ES2Init), typeof(GameEntrySceneController) } },
            { "OpeningScene", new[] { typeof(ES2Init), typeof(OpeningSceneController) } },
            { "GachaScene", new[] { typeof(ES2Init), typeof(GachaSceneController) } },
            {
                "RoomScene", new[]
                {
                    typeof(ES2Init), typeof(RoomSceneController), typeof(BGMController), typeof(RoomSceneLoadingController),
                    typeof(RoomSceneMidnightController), typeof(RoomSceneBossNotifyController),
                    typeof(RoomSceneCharacterVoiceTextCanvasController),
                }
            },
            { "MapScene", new[] { typeof(ES2Init), typeof(MapSceneController), typeof(MainCameraController) } },
            { "ItemShopScene", new[] { typeof(ES2Init), typeof(ItemShopSceneController) } },
            { "PurchaseScene", new[] { typeof(ES2Init), typeof(PurchaseSceneController) } },
            { "AlbumScene", new[] { typeof(ES2Init) } },
            { "PhotoQuestScene", new[] { typeof(ES2Init), typeof(PhotoQuestSceneUICanvasController) } },
            { "ComicScene", new[] { typeof(ES2Init), typeof(ComicSceneComicController) } },
            { "WebViewScene", new[] { typeof(ES2Init) } },
            { "MakePhotoQuestScene", new[] { typeof(ES2Init), typeof(MakePhotoQuestSceneController) } },
        };

        public static void Define()
        {
            foreach (var scene in RootScripts)
            {
                Scenes.Define(scene.Key, scene.Value);
            }
        }
    }
}
