/*
 * Runs a fixed tutorial through reactive subjects held by one static instance: a saved phase
 * (TutorialStatus), a finer in-memory step (TutorialStep), a hint-text status derived from the
 * step, and an arrow status that moves an on-screen pointer. Scene-entry methods pick a starting
 * step from the saved phase. The static Hook methods advance the step or arrow only when the
 * current step matches. A large switch subscribed to the step shows dialogs, sends analytics
 * events and pushes the next step, often chaining several steps synchronously inside one OnNext.
 * Only the phase is written to PlayerPrefs, so after a restart the current phase replays from its
 * first step, and FinishTutorial ends the flow with the closing rewards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Telrinia
{
	/// <summary>
	/// All state lives in the single private instance, and every public member is static and
	/// reaches it through Instance, so the constructor's subscriptions are wired once, when the
	/// type is initialized.
	/// </summary>
	public class TutorialModel
	{
		#region Instance

		/// <summary>
		/// Built by the static initializer; its constructor reads PlayerPrefs, so the saved phase
		/// is loaded once per process and later changes flow only through the subjects.
		/// </summary>
		[NotNull]
		private static readonly TutorialModel Instance = new TutorialModel();

		/// <summary>
		/// Current phase; the initial value comes from PlayerPrefs and every later value is saved
		/// back by the subscription in the constructor.
		/// </summary>
		private readonly BehaviorSubject<TutorialStatus> _tutorialStatusRxProperty;
		/// <summary>
		/// Current step within a phase; not persisted and starts at None, so it only moves once a
		/// scene-entry method or a hook pushes a value.
		/// </summary>
		private readonly BehaviorSubject<TutorialStep> _tutorialStepRxProperty;
		/// <summary>
		/// Written only by the step-to-text mapping in the constructor; exposed publicly so other
		/// code can read or subscribe to it.
		/// </summary>
		private readonly BehaviorSubject<TutorialTextStatus> _tutorialTextStatusRxProperty;
		/// <summary>
		/// Drives the tutorial arrow overlay; several hooks read its Value to toggle between paired
		/// states, so the last pushed value decides what they do next.
		/// </summary>
		private readonly BehaviorSubject<TutorialArrowStatus> _tutorialArrowStatusRxProperty;
		/// <summary>
		/// PlayerPrefs key under which the phase's integer value is stored.
		/// </summary>
		private const string TutorialStatusKey = "TutorialCompleteStatus";
		/// <summary>
		/// Entity id looked up when the boss battle ends, to restore that character's state, HP and
		/// map position.
		/// </summary>
		public const string TutorialCharacterEntityId = "tutorial_character_entity_01";

		/// <summary>
		/// Set only by FinishTutorial, so it stays null when the tutorial was already finished at
		/// startup; it is not persisted.
		/// </summary>
		private DateTime? _tutorialFinishedDateTime;


		#endregion

		#region Properties

		private static BehaviorSubject<TutorialStatus> TutorialStatusRxProperty => Instance._tutorialStatusRxProperty;

		private static BehaviorSubject<TutorialStep> TutorialStepRxProperty => Instance._tutorialStepRxProperty;

		public static BehaviorSubject<TutorialTextStatus> TutorialTextStatusRxProperty
			=> Instance._tutorialTextStatusRxProperty;

		#endregion
		
		private TutorialModel()
		{
			_tutorialTextStatusRxProperty = new BehaviorSubject<TutorialTextStatus>(TutorialTextStatus.None);
			_tutorialArrowStatusRxProperty = new BehaviorSubject<TutorialArrowStatus>(TutorialArrowStatus.None);
			// An integer not defined in TutorialStatus loads as Finish, so an unreadable saved
			// value ends the tutorial instead of restarting it.
			_tutorialStatusRxProperty = new BehaviorSubject<TutorialStatus>(LoadCurrentTutorialStatus());
			_tutorialStepRxProperty = new BehaviorSubject<TutorialStep>(TutorialStep.None);
			_tutorialFinishedDateTime = null;

			// Skip(1) drops the value BehaviorSubject replays on subscribe, so the phase just
			// loaded is not written straight back; ObserveOnMainThread keeps the PlayerPrefs
			// writes on Unity's main thread.
			_tutorialStatusRxProperty.Skip(1)
				.ObserveOnMainThread()
				.Subscribe(tutorialStatus => SaveCurrentTutorialStatus(tutorialStatus));

			// Maps each step to a hint text and receives the replayed None on subscribe, which
			// sets the text to None; every unlisted step, including all Before and After steps,
			// clears the text. Example: DoClose3 yields CloseApplication.
			_tutorialStepRxProperty.Select(tutorialStep =>
				{
					switch (tutorialStep)
					{
						case TutorialStep.DoGohan:
							return TutorialTextStatus.ItemUsage;
						case TutorialStep.DoPhotoQuest:
							return TutorialTextStatus.ShutterChance;
						case TutorialStep.DoClose1:
						case TutorialStep.DoClose2:
						case TutorialStep.DoClose3:
						case TutorialStep.DoClose4:
							return TutorialTextStatus.CloseApplication;
						case TutorialStep.DoFirstBattleAttack:
							return TutorialTextStatus.DragToEnemy;
						case TutorialStep.DoSecondBattle:
							return TutorialTextStatus.DragToEnemies;
						case TutorialStep.DoSecondBattlePowerstone:
							return TutorialTextStatus.DragToPowerStoneUsage;
						default:
							return TutorialTextStatus.None;
					}
				})
				.Subscribe(_tutorialTextStatusRxProperty.OnNext);


			// Turns arrow states into overlay calls; the replayed initial None does nothing.
			// PushItemBox and PushItemBox2 pass the same arguments but stay separate values, the
			// first used by the hooks during DoGohan and the second during DoBossBattleAttack.
			_tutorialArrowStatusRxProperty.Subscribe(arrowStatus =>
			{
				switch (arrowStatus)
				{
					case TutorialArrowStatus.PushItemBox:
						RoomSceneUiOverlaysController.ShowTutorialArrow(220.0f, -300.0f);
						break;
					case TutorialArrowStatus.DragGohanItem:
						RoomSceneUiOverlaysController.ShowTutorialArrow(-148.0f, 179.0f);
						break;
					case TutorialArrowStatus.PushCameraButton:
						RoomSceneUiOverlaysController.ShowTutorialArrow(220.0f, -200.0f);
						break;
					case TutorialArrowStatus.BeginDragCharacterToPowerStone:
						//表示が出ている間主人公をタップするとDragCharaterに移行するがドラッグポジション共通化のため表示位置のみここ
						Observable.TimerFrame(1, FrameCountType.FixedUpdate)
							.Subscribe(_ =>
							{
								// TimerFrame defers this call by one FixedUpdate frame, so the
								// arrow appears after the state change has been delivered, not
								// inside this OnNext.
								RoomSceneUiOverlaysController.ShowTutorialArrowAtCharacter();
							});
						break;
					case TutorialArrowStatus.EndDragCharacterToPowerStone:
						RoomSceneUiOverlaysController.ShowTutorialArrow(-210.0f, -350.0f);
						break;
					case TutorialArrowStatus.PushPowerStoneButton:
						RoomSceneUiOverlaysController.ShowTutorialArrow(-210.0f, -350.0f);
						break;
					case TutorialArrowStatus.BeginDragCharacterFromPowerStone:
						RoomSceneUiOverlaysController.ShowTutorialArrow(-135.0f, 85.0f);
						break;
					case TutorialArrowStatus.EndDragCharacterFromPowerStone:
						RoomSceneUiOverlaysController.ShowTutorialArrow(126.0f, -148.0f);
						break;
					case TutorialArrowStatus.PushItemBox2:
						RoomSceneUiOverlaysController.ShowTutorialArrow(220.0f, -300.0f);
						break;
					case TutorialArrowStatus.DragDrinkItem:
						RoomSceneUiOverlaysController.ShowTutorialArrow(-148.0f, 179.0f);
						break;
					case TutorialArrowStatus.BeginDragCharacterToBoss:
						//表示が出ている間主人公をタップするとDragCharaterに移行するがドラッグポジション共通化のため表示位置のみここ
						Observable.TimerFrame(1, FrameCountType.FixedUpdate)
							.Subscribe(_ =>
							{
								// Same one-frame deferral as the BeginDragCharacterToPowerStone
								// case.
								RoomSceneUiOverlaysController.ShowTutorialArrowAtCharacter();
							});
						break;
					case TutorialArrowStatus.EndDragCharacterToBoss:
						RoomSceneUiOverlaysController.ShowTutorialArrow(185.0f, 69.0f);
						break;
					// AttackBoss and NotActive both hide the arrow, while None leaves the overlay
					// as it is.
					case TutorialArrowStatus.AttackBoss:
						RoomSceneUiOverlaysController.HideTutorialArrow();
						break;
					case TutorialArrowStatus.NotActive:
						RoomSceneUiOverlaysController.HideTutorialArrow();
						break;
					case TutorialArrowStatus.None:
						break;
					default:
						break;
				}
			});

			// Main state machine. A step with work either pushes the next step synchronously,
			// which re-enters this handler inside the current OnNext, or waits for a dialog
			// observable to emit. Do steps wait for a hook. The text mapping, subscribed earlier,
			// sees each nested step before this handler does.
			_tutorialStepRxProperty.Subscribe(step =>
			{
				switch (step)
				{
					// None is also replayed on subscribe and pushed when the tutorial is
					// force-ended, so this case must stay silent.
					case TutorialStep.None:
						/*
				無効な値
				*/
						break;
					// Reached from EnterTutorialProcessOnGachaScene; it moves at once to
					// DoCharacterGacha, which then waits for HookFinishGacha.
					case TutorialStep.BeforeCharacterGacha:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent.StartTutorial);
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.BeginCharacterGacha);
						_tutorialStepRxProperty.OnNext(TutorialStep.DoCharacterGacha);
						break;
					case TutorialStep.DoCharacterGacha:
						/*
				キャラクターガチャイベント中
				イベント終了直後に終了するのでこのWhenは実在しない
				 */
						break;
					// Raising the phase here saves it, but the step stays AfterCharacterGacha
					// until EnterTutorialProcessOnRoomLoading maps NowCharacterGohan to
					// BeforeGohan.
					case TutorialStep.AfterCharacterGacha:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.FinishCharacterGacha);
						_tutorialStatusRxProperty.OnNext(TutorialStatus.NowCharacterGohan);
						break;


					// The arrow appears only once the dialog observable emits; HookPushItemButton
					// then moves the step to DoGohan.
					case TutorialStep.BeforeGohan:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.BeginCharacterGohan);
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
							"おなかがすいているようじゃな！\nおにぎりを送っておいたからアイテムを開いて、わんにゃいとに持っていってあげるのじゃ！")
							.Subscribe(_ =>
							{
								_tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.PushItemBox);
							});
						break;

					// Entered from HookPushItemButton; HookItemUsed ends this step, while further
					// item-button presses toggle the arrow.
					case TutorialStep.DoGohan:
						//アイテムドラッグイベント中
						_tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.DragGohanItem);
						break;

					// The phase moves to the first battle once the first dialog emits, but the
					// step moves to DoClose1 only after the second, so if the app stops between
					// them the saved phase already points at the battle.
					case TutorialStep.AfterGohan:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.FinishCharacterGohan);
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
							"おなかがいっぱいになったようじゃ！\nおなかが減ると、弱くなってしまうので気をつけるのじゃ！こあくもんにいたずらされてしまうぞ！")
							.Subscribe(_ =>
							{
								_tutorialStatusRxProperty.OnNext(TutorialStatus.NowCharacterFirstBattle);
								RoomSceneUiOverlaysController.ShowGodImageForTutorial(
										"スマホのホームに画面に戻るかアプリを切り替えて、ゲームを再開すると時間が経過してゲームが進むのじゃ！今回は特別にワシが時間を進めるからすぐに再開していいのじゃ！\nさぁやってみるがよいのじゃ！")
									.Subscribe(_ =>
									{
										_tutorialStepRxProperty.OnNext(TutorialStep.DoClose1);
									});
							});
						break;


					// No hook leaves a DoClose step. Because the phase was raised just before, the
					// next EnterTutorialProcessOnRoomLoading call maps it to that phase's Before
					// step, e.g. NowCharacterFirstBattle to BeforeFirstBattleAttack.
					case TutorialStep.DoClose1:
						/*
						アプリを閉じるイベント中
						 */
						break;

					// HookAllEnemyKilled moves DoFirstBattleAttack on to AfterFirstBattleAttack.
					case TutorialStep.BeforeFirstBattleAttack:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.BeginCharacterFirstBattle);
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								"むむ！あれがお主についてない出来事を起こす小悪魔”こあくもん”じゃ！！\n放っておくといたずらされてしまうぞ！\nお主の騎士であるわんにゃいとをスライドしてぶつけて退治するのじゃ！")
							.Subscribe(_ =>
							{
								_tutorialStepRxProperty.OnNext(TutorialStep.DoFirstBattleAttack);
							});
						break;

					case TutorialStep.DoFirstBattleAttack:
						/*
					やっつけた時、次のイベントに
					 */
						break;

					// Level-up chain: this goes straight to BeforeFirstBattleLevelUp;
					// HookOpenLevelUpDialog pushes DoFirstBattleLevelUp, which chains to
					// AfterFirstBattleLevelUp; HookCloseLevelUpDialog pushes
					// BeforeFirstBattleDropItem, which chains through DoFirstBattleDropItem to
					// AfterFirstBattleDropItem within one call.
					case TutorialStep.AfterFirstBattleAttack:
						_tutorialStepRxProperty.OnNext(TutorialStep.BeforeFirstBattleLevelUp);
						break;
					case TutorialStep.BeforeFirstBattleLevelUp:
						//レベルアップ演出中
						break;
					case TutorialStep.DoFirstBattleLevelUp:
						_tutorialStepRxProperty.OnNext(TutorialStep.AfterFirstBattleLevelUp);
						break;
					case TutorialStep.AfterFirstBattleLevelUp:
						break;
					case TutorialStep.BeforeFirstBattleDropItem:
						//アイテム獲得演出中
						_tutorialStepRxProperty.OnNext(TutorialStep.DoFirstBattleDropItem);
						break;
					case TutorialStep.DoFirstBattleDropItem:
						//アイテム獲得演出中
						_tutorialStepRxProperty.OnNext(TutorialStep.AfterFirstBattleDropItem);
						break;
					// The list overload shows both messages; the analytics event, the phase change
					// and DoClose2 all wait until its observable emits.
					case TutorialStep.AfterFirstBattleDropItem:
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								new List<string>
								{
									"レベルアップじゃ！\nすこしずつじゃが立派な騎士に近づいておるぞ！\nさらに仲良くなって新しい一面も見せてくれるようになるのじゃ！\nどんどんこあくもんを退治すると良いのじゃ！",
									"退治したときに落ちたデビットコインやアイテムは、タップもしくはなぞれば拾えるぞ！\nデビットコインはメニューからショップで便利なアイテムと交換できるのじゃ！"
								})
							.Subscribe(_ =>
							{
								EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
									.FinishCharacterFirstBattle);
								_tutorialStatusRxProperty.OnNext(TutorialStatus.NowCharacterPhotoQuest);
								_tutorialStepRxProperty.OnNext(TutorialStep.DoClose2);
							});
						break;
					case TutorialStep.DoClose2:
						/*
						アプリを閉じるイベント中
						 */
						break;

					// HookDoPhotoQuest hides this arrow and moves to DoPhotoQuest, then
					// HookShutter moves to AfterPhotoQuest.
					case TutorialStep.BeforePhotoQuest:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.BeginCharacterPhotoQuest);
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								"むむむ！？さっそくわんにゃいとがさぼって休憩しておるぞ！\nこいつはシャッターチャンスじゃな！\nカメラを押してカメラフレームをスライドさせて、写真を撮るのじゃ！")
							.Subscribe(_ =>
							{
								_tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.PushCameraButton);
							});
						break;

					case TutorialStep.DoPhotoQuest:
						//写真クエストイベント中
						break;
					case TutorialStep.AfterPhotoQuest:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.FinishCharacterPhotoQuest);
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								"写真図鑑にある写真を撮れたようじゃな！\n図鑑の写真を撮ると”ゴッドコイン”がもらえたりするんじゃ！\nゴッドコインを貯めると、ゴッドガチャが引けるんじゃ！\n写真図鑑や撮った写真はメニューから確認できるぞ！")
							.Subscribe(_ =>
							{
								_tutorialStatusRxProperty.OnNext(TutorialStatus.NowCharacterSecondBattle);
								_tutorialStepRxProperty.OnNext(TutorialStep.DoClose3);
							});
						break;

					case TutorialStep.DoClose3:
						/*
						アプリを閉じるイベント中
						 */
						break;

					// No dialog comes before this battle; the step goes straight to
					// DoSecondBattle, which HookAllEnemyKilled ends.
					case TutorialStep.BeforeSecondBattle:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.BeginCharacterSecondBattle);
						_tutorialStepRxProperty.OnNext(TutorialStep.DoSecondBattle);
						break;

					case TutorialStep.DoSecondBattle:
						//やっつけた時、次のイベントに
						break;

					case TutorialStep.AfterSecondBattle:
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								new List<string>
								{
									"あぶなかったのぉ。一番上に表示されているパワーストーンのパワーがだいぶ減っておったのじゃ。\nわんにゃいとはパワーストーンの加護を受けているので、パワーがなくなると動けなくなってしまうんじゃ！",
									"こあくもんがパワーストーンのパワーを奪っていくから、画面からいなくなればちょっとづつ回復していくんじゃ。\n今回は特別にワシがパワーストーンを回復させてやるのじゃ！"
								})
							.Subscribe(_ =>
							{
								// The power stone is reset only after both messages and before the
								// power-stone step starts.
								EntityModelRepository.GetPlayerEntityModel().ResetPowerStone();
								_tutorialStepRxProperty.OnNext(TutorialStep.BeforeSecondBattlePowerstone);
							});
						break;

					case TutorialStep.BeforeSecondBattlePowerstone:
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								"いまので少しわんにゃいとが疲れてしまったようじゃの。\nパワーストーンに入れてわんにゃいとの体力を回復させてあげるとよいのじゃ。")
							.Subscribe(_ =>
							{
								// Shows the arrow at the character directly instead of through the
								// arrow subject, so the subject keeps its earlier value;
								// HookCharacterBeginDrag then sets EndDragCharacterToPowerStone,
								// and HookPutCharacterToPowerStone ends the step.
								RoomSceneUiOverlaysController.ShowTutorialArrowAtCharacter();
								_tutorialStepRxProperty.OnNext(TutorialStep.DoSecondBattlePowerstone);
							});
						break;

					case TutorialStep.DoSecondBattlePowerstone:
						/*
                        パワーストーンイベント中
                        */
						break;
					// Once the dialog emits, the phase moves to the boss battle and the step to
					// DoClose4, leaving the boss phase to the next room load.
					case TutorialStep.AfterSecondBattlePowerstone:
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								"わんにゃいとはパワーストーンにいる間、体力が回復するのじゃ。パワーストーンにいるときはこあくもんを退治できんから気をつけるのじゃ。")
							.Subscribe(_ =>
							{
								EventRecordSingletonModel.SendTutorialStepUnityEvent(
									TutorialStepAnalyticsEvent.FinishCharacterSecondBattle);
								_tutorialStatusRxProperty.OnNext(TutorialStatus.NowCharacterBossBattle);
								_tutorialStepRxProperty.OnNext(TutorialStep.DoClose4);
							});
						break;
					case TutorialStep.DoClose4:
						/*
                        アプリを閉じるイベント中
                        */
						break;

					// While the step is DoBossBattlePowerstone, HookOpenPowerStone and
					// HookClosePowerStone switch the arrow between two states, and
					// HookTakeCharacterFromPowerStone ends the step.
					case TutorialStep.BeforeBossBattlePowerstone:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.BeginCharacterBossBattle);
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								"むむむ！\nボスこあくもんじゃ！！\nボスこあくもんはとても強力じゃ！\nアイテムでわんにゃいとを強化してから挑むとよいぞ！！\nワシからエナジードリンクをプレゼントしておいたぞ！\nアイテムから使えるんじゃ！")
							.Subscribe(_ =>
							{
								_tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.PushPowerStoneButton);
								_tutorialStepRxProperty.OnNext(TutorialStep.DoBossBattlePowerstone);
							});
						break;
					case TutorialStep.DoBossBattlePowerstone:
						/*
                        パワーストーンイベント中
                        */
						break;
					// AfterBossBattlePowerstone and BeforeBossBattleAttack chain synchronously, so
					// one HookTakeCharacterFromPowerStone call lands in DoBossBattleAttack with
					// the arrow left at its last value.
					case TutorialStep.AfterBossBattlePowerstone:
						_tutorialStepRxProperty.OnNext(TutorialStep.BeforeBossBattleAttack);
						break;

					case TutorialStep.BeforeBossBattleAttack:
						_tutorialStepRxProperty.OnNext(TutorialStep.DoBossBattleAttack);
						break;

					case TutorialStep.DoBossBattleAttack:
						//やっつけた時、次のイベントに
						break;

					// Reached only through HookDead during DoBossBattleAttack. Both closing
					// analytics events fire before any dialog, but the phase stays short of Finish
					// until the last dialog emits and FinishTutorial runs.
					case TutorialStep.AfterBossBattleAttack:
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.FinishCharacterBossBattle);
						EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent
							.EndTutorial);
						RoomSceneUiOverlaysController.ShowGodImageForTutorial(
								new List<string>
								{
									"負けてしまったようじゃの・・。\nもっと育てて鍛えるのじゃ！\nボスこあくもんを退治できるくらいに育ったら、お主のよく行く場所にいるこあくもんも退治できるようになるのじゃ！\n",
									"どこに行ってもハッピーになれるようがんばるのじゃ！\n今回は特別にワシがわんにゃいとを回復させておくぞ！\n"
								})
							.Subscribe(_ =>
							{
								var tutorialCharacter = CharacterModel.FindOrCreateModelOrNull(TutorialCharacterEntityId);
								// FindOrCreateModelOrNull may return null; then the character
								// restore is skipped, but the last dialog and FinishTutorial still
								// run.
								if (tutorialCharacter != null)
								{
									tutorialCharacter.State = CharacterEntityState.IDLE;
									tutorialCharacter.AddHP(tutorialCharacter.MaxHP());
									tutorialCharacter.MapPositionIndexSubject = 10;
								}

								RoomSceneUiOverlaysController.ShowGodImageForTutorial(
										new List<string>
										{
											"ではワシの出番はこれで終わりじゃ！わんにゃいとを育てて、お主の周りのついてない出来事がなくなることを祈っておるぞ！\n"
										})
									.Subscribe(_ =>
									{
										FinishTutorial();
									});
							});
						break;

					// Any TutorialStep value without a case throws here, inside the subscription,
					// so each new enum member needs its own case.
					default:
						throw new ArgumentOutOfRangeException(nameof(step), step, null);
				}
			});
		}
		/// <summary>
		/// The timestamp is set before Finish is pushed, so observers of
		/// GetTutorialFinishObservable, run synchronously by OnNext, can already read
		/// GetTutorialFinishedDateTime. Pushing Finish also saves it through the constructor's
		/// subscription. The rest grants fixed results: 200 money, a new item registered with
		/// ItemModel, given to the first character and removed from the player by id, forced
		/// parameters, two Harisen enemies at map positions 3 and 5, and two pop-count increments.
		/// </summary>
		private void FinishTutorial()
		{
			_tutorialFinishedDateTime = DateTimeUtils.Now();
			_tutorialStatusRxProperty.OnNext(TutorialStatus.Finish);
			RoomSceneGameModel.PublishAdvanceTimeHookEvent();
			EntityModelRepository.GetPlayerEntityModel().AddMoney(200);
			var characterEntities = EntityModelRepository.GetCharacterEntityModels();
			// Requires at least one character entity; the first one gets the item and the forced
			// parameters.
			var firstCharacter = characterEntities[0];
			var tutorialItem = new ItemEntity(1);
			ItemModel.AddItem(tutorialItem);
			firstCharacter.AddItem(tutorialItem);
			EntityModelRepository.GetPlayerEntityModel().RemoveItem(tutorialItem.Id);
			
			
			firstCharacter.ForceSetParamterForTutotialFinished();
			EntityModelRepository.GetMapEntityModel().AddEnemy(new EnemyEntity(EnemyMaster.Harisen){MapPositionIndex = 3});
			EntityModelRepository.GetMapEntityModel().AddEnemy(new EnemyEntity(EnemyMaster.Harisen){MapPositionIndex = 5});
			EntityModelRepository.GetLogEntityModel().AddPopCount();
			EntityModelRepository.GetLogEntityModel().AddPopCount();

		}

		#region Observable

		/// <summary>
		/// Replays the current phase as a bool on subscribe, then emits on every status OnNext,
		/// repeated values included.
		/// </summary>
		public static IObservable<bool> GetIsInTutorialBehaviorObservable()
		{
			return TutorialStatusRxProperty
				.Select(IsInTutorial);
		}

		public static IObservable<TutorialStep> GetTutorialStepBehaviorObservable()
		{
			return TutorialStepRxProperty;
		}

		/// <summary>
		/// Emits once and completes: at once if the phase is already Finish, otherwise on the first
		/// Finish pushed later.
		/// </summary>
		public static IObservable<TutorialStatus> GetTutorialFinishObservable()
		{
			return TutorialStatusRxProperty
				.Where(status => status == TutorialStatus.Finish)
				.Take(1);
		}
		#endregion

		#region GameScene 


		/// <summary>
		/// Hands the current phase to the closure synchronously without changing any state.
		/// </summary>
		public static void EnterTutorialProcessOnGameEntryScene([NotNull] Action<TutorialStatus> closure)
		{
			var tutorialStatus = GetCurrentTutorialStatus();
			closure.Invoke(tutorialStatus);
		}

		/// <returns>true: ガチャ画面に遷移する, false: ルーム画面に遷移する</returns>
		public static bool EnterTutorialProcessOnGachaScene()
		{
			// Only NowCharacterGacha starts the gacha step and returns true. Any other unfinished
			// phase is force-ended, saved as Finish with step None, and returns false, as Finish
			// does.
			var tutorialStatus = GetCurrentTutorialStatus();
			if (tutorialStatus == TutorialStatus.NowCharacterGacha)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.BeforeCharacterGacha);
				return true;
			}

			if (IsInTutorial(tutorialStatus))
			{
				Debug.LogError("チュートリアルが進んでいない状態で、ガチャ画面に入ったため。チュートリアルを終了します。");
				TutorialStatusRxProperty.OnNext(TutorialStatus.Finish);
				TutorialStepRxProperty.OnNext(TutorialStep.None);
			}
			return false;
		}

		public static void EnterTutorialProcessOnRoomLoading()
		{
			// Since steps are not saved, each phase restarts from its Before step, while None and
			// NowCharacterGacha end the tutorial instead. Example: a saved NowCharacterPhotoQuest
			// enters BeforePhotoQuest and shows the photo dialog again.
			switch (GetCurrentTutorialStatus())
			{
				case TutorialStatus.None:
					Debug.LogError("チュートリアルが進んでいない状態で、ルーム画面に入ったため。チュートリアルを終了します。");
					TutorialStatusRxProperty.OnNext(TutorialStatus.Finish);
					TutorialStepRxProperty.OnNext(TutorialStep.None);
					break;
				case TutorialStatus.NowCharacterGacha:
					Debug.LogError("チュートリアルが進んでいない状態で、ルーム画面に入ったため。チュートリアルを終了します。");
					TutorialStatusRxProperty.OnNext(TutorialStatus.Finish);
					TutorialStepRxProperty.OnNext(TutorialStep.None);
					break;
				case TutorialStatus.NowCharacterGohan:
					TutorialStepRxProperty.OnNext(TutorialStep.BeforeGohan);
					break;
				case TutorialStatus.NowCharacterFirstBattle:
					TutorialStepRxProperty.OnNext(TutorialStep.BeforeFirstBattleAttack);
					break;
				case TutorialStatus.NowCharacterPhotoQuest:
					TutorialStepRxProperty.OnNext(TutorialStep.BeforePhotoQuest);
					break;
				case TutorialStatus.NowCharacterSecondBattle:
					TutorialStepRxProperty.OnNext(TutorialStep.BeforeSecondBattle);
					break;
				case TutorialStatus.NowCharacterBossBattle:
					TutorialStepRxProperty.OnNext(TutorialStep.BeforeBossBattlePowerstone);
					break;
				case TutorialStatus.Finish:
					TutorialStepRxProperty.OnNext(TutorialStep.None);
					break;
				default:
					AssertUtils.Failure("EnterTutorialProcessOnRoomLoading default");
					TutorialStepRxProperty.OnNext(TutorialStep.None);
					break;
			}
		}

		/// <summary>
		/// Each hook acts only when the current step, and for some the arrow value, matches, and
		/// does nothing otherwise, so it can be called in any state.
		/// </summary>
		public static void HookFinishGacha()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoCharacterGacha)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.AfterCharacterGacha);
			}
		}

		/// <summary>
		/// After BeforeGohan, repeated presses toggle the arrow: in DoGohan between PushItemBox and
		/// DragGohanItem, in DoBossBattleAttack between PushItemBox2 and DragDrinkItem. Any other
		/// arrow value is left unchanged.
		/// </summary>
		public static void HookPushItemButton()
		{
			if (GetCurrentTutorialStep() == TutorialStep.BeforeGohan)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.DoGohan);
			} else if (GetCurrentTutorialStep() == TutorialStep.DoGohan)
			{
				if (Instance._tutorialArrowStatusRxProperty.Value == TutorialArrowStatus.DragGohanItem)
				{
					Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.PushItemBox);
				}
				else if (Instance._tutorialArrowStatusRxProperty.Value == TutorialArrowStatus.PushItemBox)
				{
					Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.DragGohanItem);
				}
			}
			else if (GetCurrentTutorialStep() == TutorialStep.DoBossBattleAttack)
			{
				if (Instance._tutorialArrowStatusRxProperty.Value == TutorialArrowStatus.DragDrinkItem)
				{
					Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.PushItemBox2);
				}
				else if (Instance._tutorialArrowStatusRxProperty.Value == TutorialArrowStatus.PushItemBox2)
				{
					Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.DragDrinkItem);
				}
			}
		}

		/// <summary>
		/// Hides the arrow when an item drag starts in the DoGohan or DoBossBattleAttack step.
		/// </summary>
		public static void HookItemDrag()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoGohan)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.NotActive);
			}
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattleAttack)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.NotActive);
			}
		}

		/// <summary>
		/// The two checks are independent. If the first moves the step to AfterGohan, the second
		/// reads that new step, which is not DoBossBattleAttack, so only one branch runs per call.
		/// </summary>
		public static void HookItemUsed()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoGohan)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.AfterGohan);
			}
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattleAttack)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.BeginDragCharacterToBoss);
			}
		}

		public static void HookAllEnemyKilled()
		{
			// 最初の戦闘の時だけ
			if (GetCurrentTutorialStep() == TutorialStep.DoFirstBattleAttack)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.AfterFirstBattleAttack);
			}
			else if (GetCurrentTutorialStep() == TutorialStep.DoSecondBattle)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.AfterSecondBattle);
			}
		}
		/// <summary>
		/// Hides the arrow before advancing, because the AfterSecondBattlePowerstone dialog sets no
		/// arrow state of its own.
		/// </summary>
		public static void HookPutCharacterToPowerStone()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoSecondBattlePowerstone)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.NotActive);
				TutorialStepRxProperty.OnNext(TutorialStep.AfterSecondBattlePowerstone);
			}
		}
		public static void HookDoPhotoQuest()
		{
			if (GetCurrentTutorialStep() == TutorialStep.BeforePhotoQuest)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.NotActive);
				TutorialStepRxProperty.OnNext(TutorialStep.DoPhotoQuest);
			}
		}
		/// <summary>
		/// In DoBossBattleAttack, an arrow still at BeginDragCharacterFromPowerStone moves to
		/// EndDragCharacterFromPowerStone; any other value moves to EndDragCharacterToBoss.
		/// </summary>
		public static void HookCharacterBeginDrag()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoSecondBattlePowerstone)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.EndDragCharacterToPowerStone);
			}
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattleAttack)
			{
				if (Instance._tutorialArrowStatusRxProperty.Value ==
				    TutorialArrowStatus.BeginDragCharacterFromPowerStone)
				{
					Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.EndDragCharacterFromPowerStone);
				}
				else
				{
					Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.EndDragCharacterToBoss);
				}
			}
		}

		/// <summary>
		/// Ending a drag from EndDragCharacterFromPowerStone points the arrow at the item box
		/// through PushItemBox2; any other end of a drag sets BeginDragCharacterToBoss, which shows
		/// the arrow at the character.
		/// </summary>
		public static void HookCharacterEndDrag()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattleAttack)
			{
				if (Instance._tutorialArrowStatusRxProperty.Value ==
				    TutorialArrowStatus.EndDragCharacterFromPowerStone)
				{
					Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.PushItemBox2);
				}
				else
				{
					Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.BeginDragCharacterToBoss);
				}
			}
		}

		public static void HookAttackEnemy()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattleAttack)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.AttackBoss);
			}
		}
		public static void HookOpenPowerStone()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattlePowerstone)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.BeginDragCharacterFromPowerStone);
			}
		}
		public static void HookClosePowerStone()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattlePowerstone)
			{
				Instance._tutorialArrowStatusRxProperty.OnNext(TutorialArrowStatus.PushPowerStoneButton);
			}
		}
		public static void HookShutter()
		{
			// 写真クエストの時だけ
			if (GetCurrentTutorialStep() == TutorialStep.DoPhotoQuest)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.AfterPhotoQuest);
			}
		}
		public static void HookTakeCharacterFromPowerStone()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattlePowerstone)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.AfterBossBattlePowerstone);
			}
		}
		/// <summary>
		/// The only path from DoBossBattleAttack to AfterBossBattleAttack, and so to
		/// FinishTutorial.
		/// </summary>
		public static void HookDead()
		{
			if (GetCurrentTutorialStep() == TutorialStep.DoBossBattleAttack)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.AfterBossBattleAttack);
			}
		}
		public static void HookCloseLevelUpDialog()
		{
			if (GetCurrentTutorialStep() == TutorialStep.AfterFirstBattleLevelUp)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.BeforeFirstBattleDropItem);
			}
		}
		/// <summary>
		/// Must run before HookCloseLevelUpDialog, because opening chains to
		/// AfterFirstBattleLevelUp, the only step the close hook acts on.
		/// </summary>
		public static void HookOpenLevelUpDialog()
		{
			if (GetCurrentTutorialStep() == TutorialStep.BeforeFirstBattleLevelUp)
			{
				TutorialStepRxProperty.OnNext(TutorialStep.DoFirstBattleLevelUp);
			}
		}

		/// <summary>
		/// Reads the subject's cached Value, which is already updated after any synchronous OnNext
		/// chain.
		/// </summary>
		public static TutorialStatus GetCurrentTutorialStatus()
		{
			return TutorialStatusRxProperty.Value;
		}

		public static TutorialStep GetCurrentTutorialStep()
		{
			return TutorialStepRxProperty.Value;
		}


		#endregion

		/// <summary>
		/// Stores the enum's integer value and flushes it, so TutorialStatus's numeric values are
		/// the save format and renumbering them changes how saved phases load.
		/// </summary>
		private static void SaveCurrentTutorialStatus(TutorialStatus tutorialStatus)
		{
			PlayerPrefs.SetInt(TutorialStatusKey, (int) tutorialStatus);
			PlayerPrefs.Save();
		}
		//Noneを０にすると変更前からの適用ユーザーのチュートリアルがStep_NowCharacterGachaになりチュートリアルからスタートする
		private static TutorialStatus LoadCurrentTutorialStatus()
		{
			// The default 0 applies when the key is missing. A defined None loads as
			// NowCharacterGacha so the tutorial starts at the gacha, while an undefined integer
			// loads as Finish.
			var statusInt = PlayerPrefs.GetInt(TutorialStatusKey, 0);
			if (Enum.IsDefined(typeof(TutorialStatus), statusInt))
			{
				var status = (TutorialStatus) statusInt;
				if (status == TutorialStatus.None) return TutorialStatus.NowCharacterGacha;
				return status;
			}
			return TutorialStatus.Finish;
		}

		/// <summary>
		/// True for the whole photo-quest phase, including DoClose2 and the restart at
		/// BeforePhotoQuest, not only during DoPhotoQuest.
		/// </summary>
		public static bool IsShutterTutorial()
		{
			return GetCurrentTutorialStatus() == TutorialStatus.NowCharacterPhotoQuest;
		}
		public static bool IsInTutorial()
		{
			return IsInTutorial(GetCurrentTutorialStatus());
		}

		/// <summary>
		/// Every status except Finish counts as in the tutorial, None included.
		/// </summary>
		private static bool IsInTutorial(TutorialStatus tutorialStatus)
		{
			return tutorialStatus != TutorialStatus.Finish;
		}
		/// <summary>
		/// チュートリアル中はパワーストーンゲージは、パワーストーンを取るまで使えないように見える。
		/// 取った後はアイテムを使わせて、パワーストーンを開かせる
		/// </summary>
		public static bool PowerStoneAvailale(TutorialStep tutorialStep)
		{
			// Uses the saved phase but the step passed in, and compares steps by TutorialStep's
			// numeric order, so reordering that enum changes which steps qualify; after Finish it
			// returns true for any step.
			return !IsInTutorial() || tutorialStep >= TutorialStep.DoBossBattlePowerstone;
		}
		/// <summary>
		/// チュートリアル中はカメラ写真が撮影できない
		/// </summary>
		/// <returns>カメラボタンアイテムを使えるかどうか</returns>
		public static bool CameraButtonAvailale(TutorialStep tutorialStep)
		{
			// Same ordering rule as PowerStoneAvailale, with DoPhotoQuest as the threshold.
			return !IsInTutorial() || tutorialStep >= TutorialStep.DoPhotoQuest;
		}

		public static bool GachaButtonAvailale(TutorialStep tutorialStep)
		{
			if (!IsInTutorial()) return true;
			// During the tutorial, true only for steps whose numeric value is at most
			// AfterCharacterGacha's.
			return tutorialStep <= TutorialStep.AfterCharacterGacha; //チュートリアル中はハートボタンが点滅しない
		}

		public static bool NeedsTutorialEntity()
		{
			// Same test as IsInTutorial: true for every phase except Finish.
			return GetCurrentTutorialStatus() != TutorialStatus.Finish;
		}

		public static DateTime? GetTutorialFinishedDateTime()
		{
			return Instance._tutorialFinishedDateTime;
		}
		/// <summary>
		/// Only clears the timestamp; the phase stays Finish, so FinishTutorial's rewards are not
		/// granted again.
		/// </summary>
		public static void ClearTutorialFinishedDateTime()
		{
			Instance._tutorialFinishedDateTime = null;
		}
	}
}
