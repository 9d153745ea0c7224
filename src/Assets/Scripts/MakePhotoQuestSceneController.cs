/*
 * Generates one screenshot per photo quest by staging the quest's scene and capturing the area
 * inside the camera frame to a PNG. Start creates three level-50 characters and a clamp rectangle
 * for the frame, then a one-second interval calls Setup for each quest in turn. Setup clears the
 * previous scene's tagged objects, builds the quest's map, and places one character per quest
 * condition with its pose. One frame later it sorts drawing order and centres the frame on the
 * characters, and one frame after that it captures. Files are written to a screenshots folder
 * under the persistent data path and named by quest id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Telrinia {
    public class MakePhotoQuestSceneController: MonoBehaviour {
        public GameObject Background;
        public GameObject characterPrehab;
        public GameObject mapObjectPrehab;
        public GameObject mapMovingPointPrehab;
        public GameObject cameraFrame;
        public GameObject moveLimitGameObject;
        /// <summary>
        /// Setup fills one slot here per quest condition, so it relies on each quest having at most
        /// three conditions.
        /// </summary>
        private CharacterEntity[] entities = new CharacterEntity[3];
        private GameObject[] charaObjs = new GameObject[3];
        private Rect _limitRect;

        void Start() {
            var limitRect = moveLimitGameObject.GetComponent<RectTransform>().rect;
            var cameraRect = cameraFrame.GetComponent<RectTransform>().rect;
            // Shrinks the limit by half the frame size on each side, so clamping the frame's
            // centre keeps the whole frame inside the limit. For example, a 1000×800 limit at
            // (-500, -400) with a 400×300 frame gives a centre range of x from -300 to 300 and y
            // from -250 to 250.
            _limitRect=new Rect(
                limitRect.x + cameraRect.width * 0.5f,
                limitRect.y + cameraRect.height * 0.5f,
                limitRect.width - cameraRect.width,
                limitRect.height - cameraRect.height);

            // The same three entities are reused for every quest; Setup only changes their map
            // position.
            entities[0] = CharacterEntity.NewInstance(CharacterMasterType.Mike, 50,"makephotoquest1");
            entities[1] = CharacterEntity.NewInstance(CharacterMasterType.Shiba, 50,"makephotoquest2");
            entities[2] = CharacterEntity.NewInstance(CharacterMasterType.RussianBlue, 50,"makephotoquest3");

            var quests = PhotoQuestList.GetPhotoQuestEnumerator().ToList();
            int index = 0;
            // The first tick comes after one second, and Take ends the sequence after one tick per
            // quest. The captured index walks the quest list in order.
            Observable.Interval(TimeSpan.FromSeconds(1)).Take(quests.Count())
                .Subscribe(x => {
                    Setup(quests[index]);
                    index++;
                });
        }

        void Setup(PhotoQuest quest) {
            //前回の背景情報が残っていたら掃除。
            GameObject.FindGameObjectsWithTag("Character").ToList().ForEach((i, obj) => Destroy(obj));
            GameObject.FindGameObjectsWithTag("MapObject").ToList().ForEach((i, obj) => Destroy(obj));
            GameObject.FindGameObjectsWithTag("MovingPoint").ToList().ForEach((i, obj) => Destroy(obj));
            // Anywhere quests are staged in the Room map; every other quest converts its map type
            // with ToMapType.
            var mapType = MapType.Room;
            if (quest.QuestMapType != PhotoQuestMapType.Anywhere) {
                mapType = quest.QuestMapType.ToMapType();
            }
            Background.GetComponent<MakePhotoQuestSceneBackgroundController>().Setup(mapType.Value);
            mapType.MapObjects.ForEach(mapObj => {
                var obj = Instantiate(mapObjectPrehab,
                    transform.parent, false);
                obj.GetComponent<RoomSceneMapObjectController>().MapObject = mapObj;
            });
            mapType.Positions.ForEach(pos => {
                // Only positions marked as moving points get a marker object.
                if (pos.IsMovingPoint) {
                    var obj = Instantiate(mapMovingPointPrehab,transform.root.parent, false);
                    obj.GetComponent<RoomSceneMovingPointController>().SetUp(pos);
                }
            });
            
            
            int characterCount = 0;
            quest.QuestConditionList.ForEach(cond => {
                var entity = entities[characterCount];
                if (cond.MapPosition == null) {
                    entity.MapPositionIndex = 10;//初期位置に再配置
                }
                else {
                    entity.MapPositionIndex = cond.MapPosition.Value;//指定のポジションに
                }
                GameObject charObj = Instantiate(characterPrehab,
                    gameObject.transform.parent, false);
                charObj.GetComponent<MakePhotoQuestSceneCharacterController>().MapType = mapType;
                charObj.GetComponent<MakePhotoQuestSceneCharacterController>().CharacterEntity = entity;
                // The pose is pushed before the new controller's Start runs. The BehaviorSubject
                // keeps it, and Start applies it as the first animation.
                charObj.GetComponent<MakePhotoQuestSceneCharacterController>().animationRxProperty
                    .OnNext(cond.PoseName.Value.GetName());
                charaObjs[characterCount] = charObj;
                characterCount++;
            });

            // Waits one frame so the new objects' Start methods have run and set their positions
            // before ordering and centring.
            Observable.TimerFrame(1).Subscribe(x => {
                
                CalcAndFittingObjectsOrder();
                //中心にカメラを合わせる計算
                var center = Vector3.zero;
                // Averages the character positions, each lifted by 0.4 world units. Characters at
                // y 1.0 and 2.0 give a centre y of 1.9.
                for (int i = 0; i < characterCount; i++){
                    center += charaObjs[i].transform.position;
                    center += new Vector3(0, 0.4f, 0);//望遠鏡だと腰の位置になってしまい、ちょっと低めなので補正しておく
                }
                center /= characterCount;//全ての要素を足したものを要素数で割ると平均値が求められる。
                // Converts the world centre to screen space, then into the local space of the
                // frame's parent, so the result can be used as the frame's anchoredPosition.
                var screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, center);
                Vector2 localPoint;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(cameraFrame.transform.parent.gameObject.GetComponent<RectTransform>(), screenPoint , Camera.main, out localPoint);
                
                // Clamping to _limitRect keeps the whole frame inside the movement limit, even
                // when the characters stand near its edge.
                cameraFrame.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                    Mathf.Clamp(localPoint.x,_limitRect.xMin,_limitRect.xMax),
                    Mathf.Clamp(localPoint.y,_limitRect.yMin,_limitRect.yMax));
                
                
                // Waits one more frame so the moved frame and the new sorting orders are rendered
                // before the capture.
                Observable.TimerFrame(1).Subscribe(_ => {
                    TakeScreenPhoto(quest, Camera.main, cameraFrame.GetComponent<RectTransform>(),
                        cameraFrame);
                });
                    //シーン読み込中だと、このオブジェクトが取得できないので1フレーム立ってから実行
                
            });
        }

        private void Update() {
        }

        
        /// <summary>
        /// Sorts every character, map object and moving point by descending Y and assigns sorting
        /// orders in steps of 20, so objects lower on screen draw in front. An object within 0.001
        /// of the previous Y shares its order. For example, Y values 3.0, 1.0005 and 1.0 get orders
        /// 20, 40 and 40. Because lastY starts at 0, a first object at Y 0 keeps order 0.
        /// </summary>
        public static void CalcAndFittingObjectsOrder() {
            
            
            var chars = GameObject.FindGameObjectsWithTag("Character");
            var mapObjects = GameObject.FindGameObjectsWithTag("MapObject");
            var movingPoints = GameObject.FindGameObjectsWithTag("MovingPoint");
            var objects = new List<GameObject>();
            objects.AddRange(chars);
            objects.AddRange(mapObjects);
            objects.AddRange(movingPoints);
            
            float lastY = -0f;
            int order = 0;
            foreach (GameObject gameObject in objects.OrderByDescending(x => GetY(x)).ToList()) {
                var y = GetY(gameObject);
                
                //同じオブジェクトはorder変えない
                if (Math.Abs(lastY - y) > 0.001f) {
                    order += 20;
                }
                
                switch (gameObject.tag) {

                    case "Character":
                        gameObject.GetComponent<MakePhotoQuestSceneCharacterController>().SetOrder(order);
                        break;
                    case "MapObject":
                        gameObject.GetComponent<RoomSceneMapObjectController>().SetOrder(order);
                        break;
                    case "MovingPoint":
                        gameObject.GetComponent<RoomSceneMovingPointController>().SetOrder(order);
                        break;
                }
                
                lastY = y;
            }
            
        }
        
        
        
        /// <summary>
        /// Map objects and moving points provide their own sort Y; characters use their local Y.
        /// </summary>
        private static float GetY(GameObject x) {
            if (x.tag == "MapObject") {
                return x.GetComponent<RoomSceneMapObjectController>().GetYForOrder();
            }else if (x.tag == "MovingPoint") {
                return x.GetComponent<RoomSceneMovingPointController>().GetYForOrder();
            }
            return x.transform.localPosition.y;
        }
        
        
        /// <summary>
        /// Turns the frame's bottom-left and top-right world corners (corners 0 and 2) into a
        /// screen rectangle. It then hides the frame so it is not captured, renders the whole
        /// camera view, shows the frame again and crops the image to that rectangle. Each
        /// intermediate texture is destroyed once the next one exists, and the method returns the
        /// path written.
        /// </summary>
        private string TakeScreenPhoto(PhotoQuest quest,Camera targetCamera,RectTransform targetRectTransform, GameObject photoFrameObject) {
            var pixelRect = targetCamera.pixelRect;
            
            Vector3[] corners = new Vector3[4];
            targetRectTransform.GetWorldCorners(corners);

            // 取得したワールド座標からスクリーン座標に変換する
            Vector3 min = targetCamera.WorldToScreenPoint(corners[0]);
            Vector3 max = targetCamera.WorldToScreenPoint(corners[2]);

            // 左下、右上の座標から幅、高さを求め、Rect構造体で返却する
            Rect rect = Rect.MinMaxRect(min.x, min.y, max.x, max.y);
            
            photoFrameObject.SetActive(false);
            var renderTexture = ScreenShotUtils.GetRenderedTextureOnCamera(targetCamera, pixelRect);
            // RenderTextureをTexture2Dに変換
            Texture2D mainTex = ScreenShotUtils.GetTexture2dOnRenderTexture(renderTexture, pixelRect);
            photoFrameObject.SetActive(true);
            Destroy(renderTexture);
            
            Texture2D clipedTex = ImageUtils.GetClippedTexture2D(mainTex, rect);
            Destroy(mainTex);
            
            var filePath = WriteScreenShotTexture2D(quest, clipedTex);
            Destroy(clipedTex);
            return filePath;
        }

        public static string WriteScreenShotTexture2D(PhotoQuest quest,Texture2D tex) {
            // The file name depends only on the quest id, so capturing the same quest again
            // replaces the earlier file.
            var filePath = MakeScreenShotFilePath(quest);
            var png = tex.EncodeToPNG();
            File.WriteAllBytes(filePath, png);
            return filePath;
        }

        private static string MakeScreenShotFilePath(PhotoQuest quest) {
            // Creates the screenshots folder on first use.
            MakeDirIfNeeds(ApplicationScreenshotsDirPath);
            return string.Format("{0}/{1}.png", ApplicationScreenshotsDirPath, quest.QuestId);
        }
        
        public static string ApplicationDataPath => Application.dataPath;
        public static string ApplicationPersistentDataPath => Application.persistentDataPath;
        public static string ApplicationScreenshotsDirPath => ApplicationPersistentDataPath + "/screenshots";

        private static void MakeDirIfNeeds(string path) {
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
        }


        
    }
    
}
