/*
 * Takes the photo when the shutter button is pressed and then runs the follow-up dialogs. Pressing
 * plays the shutter sound, hides the shutter-chance marker, saves a capture to a file and checks
 * the panel's position against photo quests for the player's map. A matching quest is resolved at
 * once, and its reward dialog follows the album dialog. In both branches the album dialog may post
 * the image, and each yes or no outcome leads to TutorialModel.HookShutter, either directly or
 * after the quest dialog. The photo canvas closes without waiting for any dialog.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
	public class RoomScenePhotoCanvasPanelController : MonoBehaviour
	{
		public Button TakePhotoButton;
		public AudioSource ShutterAudioSource;	

		private void Start()
		{
			TakePhotoButton.OnClickAsObservable()
							.Subscribe(_ =>
							{
								ShutterAudioSource.Play();
								TakeScreenPhoto();
							})
							.AddTo(gameObject);
		}

		private void TakeScreenPhoto()
		{
			// The shutter-chance marker is closed before the capture is taken.
			RoomScenePhotoCanvasRootController.FindOnRoomScene().CloseShutterChance();

			var fileName = TakePhotoUtils.TakeScreenPhoto(Camera.main, transform as RectTransform, gameObject);

			// The panel's world position is what gets matched against photo quest targets.
			var position = gameObject.transform.position;

			// マッチするPhotoQuestがあるか
			var questTuple = PhotoQuestFinder.FindMatchingPhotoQuest(
				EntityModelRepository.GetPlayerEntityModel().GetMapType(),
				true,
				position);
			// A non-null Item1 means a quest matched. The quest is resolved before any dialog
			// appears, so closing or cancelling the dialogs does not undo it.
			if (questTuple.Item1 != null)
			{
				var quest = questTuple.Item1.Value;
				var playerModel = EntityModelRepository.GetPlayerEntityModel();
				playerModel.ResolveQuest(quest, fileName);

				// totalNumber is read after ResolveQuest, so the dialog shows the money or
				// gacha-point balance as it stands after resolving. The reward type decides which
				// of the two balances is shown.
				var totalNumber = quest.Reward.RewardType == PhotoQuestRewardType.Money ?
									  playerModel.GodMoneyRxProperty.Value :
									  playerModel.GachaPointRxProperty.Value;

				var alertData = new RoomScenePhotoQuestAlertData
				{
					TitleTextStr = quest.QuestTitle,
					QuestId = quest.QuestId,
					KindTextStr = quest.Reward.GetRewardKindString(),
					NumberTextStr = quest.Reward.Reward.ToString(),
					TotalNumberTextStr = totalNumber.ToString(),
				};

				// The quest dialog is deferred. Each album outcome runs it: post success, post
				// failure, post cancel, or No. In this branch HookShutter fires only once the
				// quest dialog emits.
				var showPhotoQuestDialog = new System.Action(()=>
					{
						DialogPresentFacade.ShowRoomScenePhotoQuestDialog(alertData, dimBackground: true)
						                   .Subscribe(_ => TutorialModel.HookShutter());
					});

				DialogPresentFacade.ShowRoomSceneAlbumDialog(fileName, dimBackground: true)
								   .Subscribe(x =>
									{
										switch (x)
										{
										case DialogClickType.YesNo.Yes:
											// On a failed post, the error code is checked and one
											// specific code adds a yes-only alert. The flow then
											// continues as in the other outcomes.
											TwitterClient.PostImage(fileName,
												s =>
												{
													Debug.Log("投稿成功");												
													showPhotoQuestDialog();
												},
												(type, error) =>
												{
													Debug.Log("投稿失敗");     
													if(error.code == 135)
													{
														AlertUtils.ShowYes("Twitter機能が利用できません。\nTwitter機能の利用には\n日付と時刻の設定が正しく\n西暦設定となっている必要があります。", false).Subscribe();
													}
													showPhotoQuestDialog();
												},
												type =>
												{
													Debug.Log("投稿キャンセル");													
													showPhotoQuestDialog();
												});
											break;
										case DialogClickType.YesNo.No:
											showPhotoQuestDialog();											
											break;
										default:
											AssertUtils.Failure("AlbumSceneComponentsController");
											break;
										}
									});

			}
			else
			{
				// With no matching quest, the same album and post flow runs, but each outcome
				// calls HookShutter directly.
				DialogPresentFacade.ShowRoomSceneAlbumDialog(fileName, dimBackground: true)
								   .Subscribe(x =>
									{
										switch (x)
										{
										case DialogClickType.YesNo.Yes:
											TwitterClient.PostImage(fileName,
												s =>
												{
                                                    Debug.Log("投稿成功");                                          
													TutorialModel.HookShutter();
												},
												(type, error) =>
												{
                                                    Debug.Log("投稿失敗");
													if (error.code == 135)
													{
														AlertUtils.ShowYes("Twitter機能が利用できません。\nTwitter機能の利用には\n日付と時刻の設定が正しく\n西暦設定となっている必要があります。", false).Subscribe();
													}
													TutorialModel.HookShutter();
												},
												type =>
												{
													Debug.Log("投稿キャンセル");								
													TutorialModel.HookShutter();
												});
											break;
										case DialogClickType.YesNo.No:
											TutorialModel.HookShutter();											
											break;
										default:
											AssertUtils.Failure("AlbumSceneComponentsController");
											break;
										}
									});
			}
			// This runs as soon as the dialogs are requested, not after they close, so the photo
			// canvas is already hidden while they are showing.
			RoomScenePhotoCanvasRootController.FindOnRoomScene().ClosePhotoCanvas();
		}
	}
}
