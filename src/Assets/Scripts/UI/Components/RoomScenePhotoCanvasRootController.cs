/*
 * Owns the photo-mode canvas and a separate shutter-chance marker canvas. The photo canvas is
 * toggled by ReversePhotoCanvasVisible and hidden on the shared dialog-close event or after a
 * photo. Each time the shutter-chance check observable fires, the marker is either shown over the
 * quest target or closed. Taking a photo also closes the marker.
 */
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
	public class RoomScenePhotoCanvasRootController : MonoBehaviour
	{
		[NotNull] public GameObject PhotoCanvasGameObject;
		[NotNull] public GameObject ShutterChanceCanvasGameObject;
		[NotNull] public GameObject PhotoFrameGameObject;

		[NotNull] private RoomSceneShutterChanceCanvasController ShutterChanceCanvasController =>
			ShutterChanceCanvasGameObject.GetComponent<RoomSceneShutterChanceCanvasController>();

		[NotNull]
		public static RoomScenePhotoCanvasRootController FindOnRoomScene()
		{
			// Looks up the root-level object named PhotoCanvasRoot on every call. The object must
			// be active to be found.
			return GameObject.Find("/PhotoCanvasRoot").GetComponent<RoomScenePhotoCanvasRootController>();
		}

		private void Start()
		{
			// Hide affects only the photo canvas, so the shutter-chance marker keeps its state
			// when another dialog opens.
			ApplicationEventsController.DialogCloseEvent.Subscribe(_ => Hide())
									   .AddTo(gameObject);

			// Each check is evaluated against the map type of the map entity model, and it either
			// shows or closes the marker.
			RoomSceneShutterChanceModel.GetShutterChanceCheckEventObservable()
			                           .Subscribe(_ =>
				                           ShowShutterChanceIfMatchingQuestElseClose(
					                           EntityModelRepository.GetMapEntityModel().GetMapType()))
			                           .AddTo(gameObject);
		}

		private void Hide()
		{
			PhotoCanvasGameObject.SetActive(false);
		}

		private void Show()
		{
			PhotoCanvasGameObject.SetActive(true);
		}

		public void ReversePhotoCanvasVisible()
		{
			if (PhotoCanvasGameObject.activeSelf)
			{
				Hide();
			}
			else
			{
				// The close event is published before Show, because this object also listens to it
				// and would otherwise hide the canvas it just opened.
				ApplicationEventsController.PublishDialogCloseEvent();
				Show();
			}
		}

		/// <summary>
		/// フォトモードを消す
		/// </summary>
		public void ClosePhotoCanvas()
		{
			Hide();
		}

		/// <summary>
		/// マッチするフォトクエストがあったらシャッターチャンスを、なかったら閉じる
		/// </summary>
		public void ShowShutterChanceIfMatchingQuestElseClose(MapType mapType)
		{
			var photoQuestInfo = PhotoQuestFinder.CheckShutterChance(mapType);
			if (photoQuestInfo.IsShutterChance)
			{
				var viewportPoint =
					Camera.main.WorldToViewportPoint(new Vector3(photoQuestInfo.ShutterChanceCenter.x,
																 photoQuestInfo.ShutterChanceCenter.y,
																 1));

				// シャッターチャンス画像のためのcanvasが画面いっぱいの場合を想定した作り
				var shutterChanceCanvasRectTransform = ShutterChanceCanvasGameObject.GetComponent<RectTransform>();
				// Turns the viewport point into an offset from the canvas centre. For example, a
				// canvas 1000 by 600 with viewport point (0.75, 0.5) gives (750 - 500, 300 - 300),
				// which is (250, 0).
				var shutterChanceCanvasPosition = new Vector2(
					viewportPoint.x * shutterChanceCanvasRectTransform.rect.width -
					shutterChanceCanvasRectTransform.rect.width * 0.5f,
					viewportPoint.y * shutterChanceCanvasRectTransform.rect.height -
					shutterChanceCanvasRectTransform.rect.height * 0.5f);

				ShutterChanceCanvasGameObject.SetActive(true);
				ShutterChanceCanvasController.ShutterChanceImage
							   .GetComponent<RectTransform>()
							   .anchoredPosition = shutterChanceCanvasPosition;
			}
			else
			{
				CloseShutterChance();
			}
		}

		public void CloseShutterChance()
		{
			ShutterChanceCanvasGameObject.SetActive(false);
		}
	}
}
