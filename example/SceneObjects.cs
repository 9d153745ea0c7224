using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Telrinia.Example
{
    /// <summary>
    /// Objects of a scene file whose name alone does not say what the file held on them, set up as the scene loads
    /// (before any script's Start): the canvases drawn for the main camera, the scripts that must listen from the
    /// load on, the sizes the scripts rely on and the sounds of buttons and alerts. Everything else is made on demand.
    /// </summary>
    public static class SceneObjects
    {
        private static bool _defined;

        public static void Define()
        {
            if (_defined)
            {
                return;
            }
            _defined = true;
            SceneManager.activeSceneChanged += (previous, next) =>
            {
                AlertOpenSound(AlertCanvasRootController.GetControllerOnScene().AlertCanvasController.gameObject);
                if (next.name == "RoomScene")
                {
                    RoomScenePhotoCanvas();
                    RoomScenePowerStone();
                    RoomSceneMapPositions();
                    // The music's audio source (kept from the first room) loops its clip.
                    Object.FindObjectOfType<BGMController>().GetComponent<AudioSource>().loop = true;
                    AlertOpenSound(RoomScenePhotoQuestAlertCanvasRootController.GetControllerOnScene()
                        .RoomScenePhotoQuestAlertCanvasController.gameObject);
                }
                else if (next.name == "GachaScene")
                {
                    // The drawn knight's dialog lies under the popups that show and hide it; the button's push plays its
                    // sounds through the script beside its animator.
                    var box = Object.FindObjectOfType<GachaSceneGachaBoxController>();
                    box.GachaCharacterDialog.transform.SetParent(box.UIPopupsController.transform, false);
                    box.GachaButtonGameObject.AddComponent<GachaScenePushButtonAnimationEventController>();
                }
                else if (next.name == "ItemShopScene")
                {
                    AlertOpenSound(ItemAlertCanvasRootController.GetControllerOnScene().ItemAlertCanvasController.gameObject);
                }
                else if (next.name == "PhotoQuestScene")
                {
                    AlertOpenSound(PhotoQuestAlertCanvasRootController.GetControllerOnScene().PhotoQuestAlertCanvasController.gameObject);
                }
                else if (next.name == "ComicScene")
                {
                    // The comic image is as wide as the screen; its height follows the image.
                    Object.FindObjectOfType<ComicSceneComicController>().CommicRawImage.GetComponent<LayoutElement>().preferredWidth = Screen.width;
                }
                else if (next.name == "MapScene")
                {
                    MapSceneMapButtons();
                }
                else if (next.name == "AlbumScene")
                {
                    // "SceneComponents" holds the photo list and the canvas that opens a photo's dialog.
                    AlbumSceneComponentsController.Find();
                }
                else if (next.name == "MakePhotoQuestScene")
                {
                    // The camera frame the thumbnails are clipped by lies on a canvas drawn for the main camera.
                    GameObject.Find("/" + nameof(MakePhotoQuestSceneController)).AddComponent<Canvas>().worldCamera = Camera.main;
                }
                ButtonClickSounds(next.name);
            };
        }

        // The buttons the scene's root scripts hold play the click sound of the entry scene's ClickSoundController.
        private static void ButtonClickSounds(string scene)
        {
            foreach (var script in SceneTable.RootScripts.GetValueOrDefault(scene, new System.Type[0]))
            {
                foreach (var button in ((Component)Object.FindObjectOfType(script)).GetComponentsInChildren<Button>(true))
                {
                    button.gameObject.AddComponent<ClickSound>();
                }
            }
        }

        // An alert dialog starts hidden and plays the click sound whenever it opens.
        private static void AlertOpenSound(GameObject alert)
        {
            alert.SetActive(false);
            alert.AddComponent<OpenSound>();
        }

        // "/PhotoCanvasRoot": a canvas for the main camera whose script checks every shutter chance from the load on;
        // the photo mode (hidden until the camera button) holds the frame, which carries the shutter panel and can be
        // dragged over the canvas, and is large enough for three knights side by side; the shutter-chance marker lies
        // on a canvas that fills the screen and is hidden until a chance comes.
        private static void RoomScenePhotoCanvas()
        {
            var root = GameObject.Find("/PhotoCanvasRoot");
            root.AddComponent<Canvas>().worldCamera = Camera.main;
            var photoCanvas = root.AddComponent<RoomScenePhotoCanvasRootController>();
            var frame = photoCanvas.PhotoFrameGameObject;
            frame.transform.SetParent(photoCanvas.PhotoCanvasGameObject.transform, false);
            frame.AddComponent<RoomScenePhotoCanvasPanelController>();
            frame.AddComponent<RoomScenePhotoCanvasPanelDragController>().parentRectGameObject = root;
            frame.GetComponent<RectTransform>().sizeDelta = new Vector2(500f, 500f);
            photoCanvas.PhotoCanvasGameObject.SetActive(false);
            photoCanvas.ShutterChanceCanvasGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            photoCanvas.ShutterChanceCanvasGameObject.SetActive(false);
        }

        // The power stone at the bottom left (where a knight put into it moves to): knights dragged onto its trigger
        // rest in it (the canvas's power stone button opens it).
        private static void RoomScenePowerStone()
        {
            var stone = RoomSceneComponentsController.FindPowerStoneGameObject();
            stone.tag = "PowerStone";
            stone.transform.position = new Vector3(-2.1f, -4.25f, 0f);
            stone.AddComponent<BoxCollider2D>().isTrigger = true;
            UnityStandIn.Scenes.ScriptsKnown(stone);
        }

        // The inspector prefabs the map's places are made from: a position marker holds its script; a moving point
        // (found by its tag) holds its script, and its moving part carries the sprite and the spot a knight rides on.
        private static void RoomSceneMapPositions()
        {
            var positions = Object.FindObjectOfType<RoomSceneMapPositionsController>();
            Object.Destroy(positions.mapPositionPrehab);
            positions.mapPositionPrehab = UnityStandIn.Prefabs.Create("MapPosition");
            positions.mapPositionPrehab.AddComponent<RoomSceneMapPositionController>();
            Object.Destroy(positions.mapMovingPointPrehab);
            positions.mapMovingPointPrehab = UnityStandIn.Prefabs.Create("MapMovingPoint");
            positions.mapMovingPointPrehab.tag = "MovingPoint";
            var movingPoint = positions.mapMovingPointPrehab.AddComponent<RoomSceneMovingPointController>();
            movingPoint.spriteObj.transform.SetParent(movingPoint.MovingPointObj.transform, false);
            movingPoint.CharacterObj.transform.SetParent(movingPoint.MovingPointObj.transform, false);
        }

        // The map scene's buttons, one per map, each with its map's value set in the inspector, and the one marker
        // they move onto the current map.
        private static void MapSceneMapButtons()
        {
            var marker = new GameObject("mapCharater");
            foreach (MapMasterType map in System.Enum.GetValues(typeof(MapMasterType)))
            {
                var button = new GameObject("Map" + (int)map).AddComponent<MapSceneMapItemController>();
                button.mapTypeValue = (int)map;
                Object.Destroy(button.mapCharater);
                button.mapCharater = marker;
            }
        }
    }
}
