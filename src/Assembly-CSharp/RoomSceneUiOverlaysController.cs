/*
 * Static entry points for the room scene's UI overlays: the loading screen, the god-image
 * dialogue, the tutorial text and the tutorial arrow. Each call finds the instance through
 * UiCanvasController and the child objects assigned in the Inspector. It shows the overlay canvas,
 * hides some or all of the other overlays, then shows the requested one. The god-image calls
 * return the dialogue's IObservable<bool> for callers to chain on. The instance's Start also
 * watches the tutorial text status and shows or hides the matching text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Telrinia
{
    // UIオーバーレイを表示管理するコントローラー
    public class RoomSceneUiOverlaysController : MonoBehaviour
    {
        // Inspectorから値を設定しておくこと
        public GameObject LoadingOverlayControllerGameObject;
        public GameObject GodImageOverlayControllerGameObject;
        public GameObject TutorialTextOverlayControllerGameObject;
        public GameObject TutorialArrowOverlayControllerGameObject;

        // Use this for initialization
        private void Start()
        {
            // チュートリアル状態を監視
            TutorialModel.TutorialTextStatusRxProperty
                .Subscribe(status =>
                {
                    // Each tutorial status shows its text at fixed local coordinates. None, and
                    // any status not listed, hide the text. Showing text leaves a tutorial arrow
                    // visible.
                    switch (status)
                    {
                        case TutorialTextStatus.ItemUsage:   // アイテム使用のチュートリアル
                            ShowTutorialText("おにぎりをスライドしてわんにゃいとに持っていきます。", 144f, 60f);
                            break;

                        case TutorialTextStatus.ShutterChance:   // シャッターチャンス
                            ShowTutorialText("カメラフレームをわんにゃいとに合わせて[PUSH]で写真を撮ります。", 124f, 280f);
                            break;

                        case TutorialTextStatus.CloseApplication:   // アプリを閉じてくださいのチュートリアル
                            ShowTutorialText("進めるにはスマホのホーム画面に戻るか別のアプリに切り替えるなどしてから再開してください。", 0f, 0f);
                            break;

                        case TutorialTextStatus.DragToEnemy:   // 敵にドラッグするチュートリアル
                            ShowTutorialText("わんにゃいとを指でスライドしてこあくもんにぶつけます。", 0f, -30f);
                            break;

                        case TutorialTextStatus.DragToPowerStoneUsage:   // パワーストーン使用で体力回復チュートリアル
                            ShowTutorialText("左下のパワーストーンにわんにゃいとを持っていくと休憩中となり時間経過で体力が回復します。", -52f, -310f);
                            break;

                        case TutorialTextStatus.None:
                        default:
                            HideTutorialText();
                            break;
                    }
                }).AddTo(gameObject);
        }

        /// <summary>
        /// Returns null when the canvas or its UIOverlays is missing. The Find helpers below use
        /// the result directly, so they require both to exist in the scene.
        /// </summary>
        private static RoomSceneUiOverlaysController Find()
        {
            var uicanvasController = UiCanvasController.Find();
            if (uicanvasController == null)
            {
                return null;
            }
            var uiOverlays = uicanvasController.UIOverlays;
            if (uiOverlays == null)
            {
                return null;
            }
            return uiOverlays.GetComponent<RoomSceneUiOverlaysController>();
        }

        private static LoadingOverlayController FindLoadingOverlayController()
        {
            return Find().LoadingOverlayControllerGameObject.GetComponent<LoadingOverlayController>();
        }

        private static GodImageCanvasController FindGodImageCanvasController()
        {
            return Find().GodImageOverlayControllerGameObject.GetComponent<GodImageCanvasController>();
        }

        private static OverlayInterface.ITutorialTextOverlay FindTutorialTextOverlayController()
        {
            return Find().TutorialTextOverlayControllerGameObject.GetComponent<TutorialTextOverlayController>();
        }

        private static OverlayInterface.ITutorialArrowOverlay FindTutorialArrowOverlayController()
        {
            return Find().TutorialArrowOverlayControllerGameObject.GetComponent<TutorialArrowOverlayController>();
        }

        /// <summary>
        /// Loading画面を出す〜
        /// </summary>
        public static void ShowLoading(bool screenLock = true, bool dimBackground = false, bool showIndicator = true)
        {
            // The canvas is shown first, then all four overlays are hidden, so only the loading
            // overlay remains visible.
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            HideAllChildren();
            FindLoadingOverlayController().Show(screenLock, dimBackground, showIndicator);
        }

        /// <summary>
        /// チュートリアル用: おじさんの画像を出して文字を表示してくれる
        /// </summary>
        public static IObservable<bool> ShowGodImageForTutorial(string text, float animationTime = 2.0f, float tapDelayTime = 2.0f)
        {
            // Differs from ShowGodImage only in its defaults: a 2 s animation and a 2 s tap delay,
            // instead of 1 s and 0 s.
            return ShowGodImage(text, animationTime, tapDelayTime);
        }

        /// <summary>
        /// チュートリアル用: 文字のリストに対応して、おじさんの画像を出して文字を表示してくれる
        /// </summary>
        public static IObservable<bool> ShowGodImageForTutorial(List<string> textList, float animationTime = 2.0f, float tapDelayTime = 2.0f)
        {
            return ShowGodImage(textList, animationTime, tapDelayTime);
        }

        /// <summary>
        /// おじさんの画像を出して文字を表示してくれる
        /// </summary>
        public static IObservable<bool> ShowGodImage(string text, float animationTime = 1.0f, float tapDelayTime = 0.0f)
        {
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            HideAllChildren();
            // Returns the dialogue controller's observable. RoomSceneController takes its first
            // value and treats true as completion.
            return FindGodImageCanvasController().Show(text, animationTime, tapDelayTime);
        }

        /// <summary>
        /// 文字のリストに対応して、おじさんの画像を出して文字を表示してくれる
        /// </summary>
        public static IObservable<bool> ShowGodImage(List<string> textList, float animationTime = 1.0f, float tapDelayTime = 0.0f)
        {
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            HideAllChildren();
            return FindGodImageCanvasController().Show(textList, animationTime, tapDelayTime);
        }

        /// <summary>
        /// チュートリアルで使う、指定位置に文字を表示してくれるやつ
        /// </summary>
        public static void ShowTutorialText(string text, float x, float y)
        {
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            // Hides the loading overlay and the god image but not the arrow, so text and an arrow
            // can be shown together.
            FindLoadingOverlayController().Hide();
            FindGodImageCanvasController().Hide();
            FindTutorialTextOverlayController().Show(text, x, y);
        }

        /// <summary>
        /// チュートリアルで使う、指定位置に矢印を表示してくれるやつ
        /// </summary>
        public static void ShowTutorialArrow(float x, float y)
        {
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            // Leaves any tutorial text in place, mirroring ShowTutorialText.
            FindLoadingOverlayController().Hide();
            FindGodImageCanvasController().Hide();
            FindTutorialArrowOverlayController().Show(x, y);
        }

        /// <summary>
        /// チュートリアルで使う、わんにゃいとの位置に矢印を表示してくれるやつ
        /// </summary>
        public static void ShowTutorialArrowAtCharacter()
        {
            UnityEngine.Debug.Log("ShowTutorialArrowAtCharacter!!");

            // 座標取得
            MapType mapType = EntityModelRepository.GetMapEntityModel().GetMapType();
            // Precondition: at least one character model exists, because index 0 is read. Only
            // that first character is used.
            MapPosition mapPosition = mapType.GetPostionOrNullAt(
                EntityModelRepository.GetCharacterEntityModels()[0].MapPositionIndexSubject);
            if (mapPosition == null)
            {
                // An unresolved position is reported and replaced with the map's first position,
                // so the arrow still appears.
                AssertUtils.Failure("ShowTutorialArrowAtCharacter... mapPostion == null");
                mapPosition = mapType.FirstPostion();
            }

            // 変換
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector3(mapPosition.X, mapPosition.Y, 0f));
            // The map position is treated as a world point and projected to screen space with the
            // main camera. It is then converted into UICanvas local space, which gives the
            // coordinates passed to the arrow.
            Vector2 position = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                GameObject.Find("UICanvas").GetComponent<RectTransform>(),
                screenPoint, Camera.main, out position);

            // Places the arrow 150 local units above the character. For example, a character at
            // (40, -200) gets the arrow at (40, -50).
            ShowTutorialArrow(position.x, position.y + 150);
        }

        /// <summary>
        /// 子供全員隠す
        /// </summary>
        private static void HideAllChildren()
        {
            // Used by ShowLoading and both ShowGodImage overloads, so each of them starts from a
            // blank set of overlays.
            FindLoadingOverlayController().Hide();
            FindGodImageCanvasController().Hide();
            FindTutorialTextOverlayController().Hide();
            FindTutorialArrowOverlayController().Hide();
        }

        /// <summary>
        /// Loading画面を隠す
        /// </summary>
        public static void HideLoading()
        {
            FindLoadingOverlayController().Hide();
        }

        /// <summary>
        /// チュートリアル用: 矢印を隠す。
        /// </summary>
        public static void HideTutorialArrow()
        {
            FindTutorialArrowOverlayController().Hide();
        }

        /// <summary>
        /// チュートリアル用:文字情報を隠す。
        /// </summary>
        private static void HideTutorialText()
        {
            FindTutorialTextOverlayController().Hide();
        }
    }
}
