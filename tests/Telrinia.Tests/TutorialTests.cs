using System;
using System.Collections.Generic;
using System.Linq;
using Telrinia.Example;
using Telrinia.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Telrinia.Tests
{
    /// <summary>
    /// The tutorial as a new player goes through it from the start (opening, free gacha, the five room chapters),
    /// and the rules of its step machine: hooks act only in their own step, a chapter restarts when the app comes back
    /// before its end and moves on after it.
    /// </summary>
    public class TutorialTests
    {
        /// <summary>
        /// Hint texts are matched in full, so they must follow the app's wording exactly.
        /// </summary>
        private const string CloseAppText = "進めるにはスマホのホーム画面に戻るか別のアプリに切り替えるなどしてから再開してください。";
        private const string ItemUsageText = "おにぎりをスライドしてわんにゃいとに持っていきます。";
        private const string DragToEnemyText = "わんにゃいとを指でスライドしてこあくもんにぶつけます。";
        private const string ShutterChanceText = "カメラフレームをわんにゃいとに合わせて[PUSH]で写真を撮ります。";
        private const string PowerStoneUsageText = "左下のパワーストーンにわんにゃいとを持っていくと休憩中となり時間経過で体力が回復します。";

        // The first line of the god's speech that opens each part.
        private const string GachaSpeech = "お主の騎士となる最初の”わんにゃいと”を決めるぞ！";
        /// <summary>
        /// Speeches are matched by their opening only, so lines after the first may change freely.
        /// </summary>
        private const string GachaEndSpeech = "お主の騎士となるわんにゃいとがきまったぞ！";
        private const string GohanSpeech = "おなかがすいているようじゃな！";
        private const string GohanEndSpeech = "おなかがいっぱいになったようじゃ！";
        private const string ComeBackSpeech = "スマホのホームに画面に戻るかアプリを切り替えて";
        private const string FirstBattleSpeech = "むむ！あれがお主についてない出来事を起こす小悪魔”こあくもん”じゃ！！";
        private const string LevelUpSpeech = "レベルアップじゃ！";
        private const string PhotoSpeech = "むむむ！？さっそくわんにゃいとがさぼって休憩しておるぞ！";
        private const string PhotoEndSpeech = "写真図鑑にある写真を撮れたようじゃな！";
        private const string SecondBattleEndSpeech = "あぶなかったのぉ。";
        private const string PowerStoneSpeech = "いまので少しわんにゃいとが疲れてしまったようじゃの。";
        private const string PowerStoneEndSpeech = "わんにゃいとはパワーストーンにいる間、体力が回復するのじゃ。";
        private const string BossSpeech = "むむむ！\nボスこあくもんじゃ！！";
        private const string LostSpeech = "負けてしまったようじゃの・・。";
        private const string FinishSpeech = "ではワシの出番はこれで終わりじゃ！";
        private const string RealTimeSpeech = "ついでに言っておくが、このゲームは実際の時間でゲーム内の時間が進むのじゃ。";

        // Where the tutorial points its arrow (UI canvas coordinates).
        private static readonly Vector2 ItemBoxArrow = new Vector2(220f, -300f);
        /// <summary>
        /// Compared for equality with the overlay's anchoredPosition: moving an arrow in the scene
        /// needs the same change here.
        /// </summary>
        private static readonly Vector2 ItemArrow = new Vector2(-148f, 179f);
        private static readonly Vector2 CameraArrow = new Vector2(220f, -200f);
        private static readonly Vector2 PowerStoneArrow = new Vector2(-210f, -350f);
        private static readonly Vector2 KnightInStoneArrow = new Vector2(-135f, 85f);

        private static string ActiveScene => SceneManager.GetActiveScene().name;

        // The chapter kept in the save.
        private static TutorialStatus SavedStatus => (TutorialStatus)PlayerPrefs.GetInt("TutorialCompleteStatus", 0);

        // ---- what the player sees ----

        private static RoomSceneUiOverlaysController Overlays =>
            UiCanvasController.Find().UIOverlays.GetComponent<RoomSceneUiOverlaysController>();

        // The hint text, or null when none is shown.
        private static string HintText
        {
            get
            {
                var overlay = Overlays.TutorialTextOverlayControllerGameObject;
                return overlay.activeInHierarchy
                    ? overlay.GetComponent<TutorialTextOverlayController>().TextGameObject.GetComponent<Text>().text
                    : null;
            }
        }

        // Where the arrow points, or null when it is hidden.
        private static Vector2? Arrow
        {
            get
            {
                var overlay = Overlays.TutorialArrowOverlayControllerGameObject;
                return overlay.activeInHierarchy ? overlay.GetComponent<RectTransform>().anchoredPosition : (Vector2?)null;
            }
        }

        private static RoomSceneUICanvasController RoomUi => RoomSceneComponentsController.Find().UiCanvasController;

        /// <summary>
        /// Single() throws on none or several, so every use assumes exactly one tagged character.
        /// </summary>
        private static GameObject Knight => GameObject.FindGameObjectsWithTag("Character").Single();

        private static CharacterEntityModel KnightModel => Knight.GetComponent<RoomSceneCharacterController>().entityModel;

        private static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");

        private static Vector2 ScreenOf(GameObject go)
        {
            // The depth is dropped; input takes only the screen x and y.
            var p = Camera.main.WorldToScreenPoint(go.transform.position);
            return new Vector2(p.x, p.y);
        }

        // ---- what the player does ----

        /// <summary>
        /// Listens to the god to the end of the speech (and of any speech that follows within a few seconds), tapping
        /// the board whenever it can be tapped; returns the texts in order.
        /// </summary>
        private static List<string> ListenToGod(float quietSeconds = 3f)
        {
            var texts = new List<string>();
            var quiet = 0f;
            // Steps of 0.25 s, stopping after quietSeconds in a row without the god (3 s = 12
            // steps). The 60 s cap counts only these steps, not the 1.1 s after each tap.
            for (var waited = 0f; waited < 60f && quiet < quietSeconds; waited += 0.25f)
            {
                UnityStandIn.PlayerLoop.Run(0.25f);
                var god = UnityEngine.Object.FindObjectOfType<GodImageCanvasController>();
                // A missing or inactive god counts toward the quiet; seeing it again resets the
                // count.
                if (god == null || !god.gameObject.activeInHierarchy)
                {
                    quiet += 0.25f;
                    continue;
                }
                quiet = 0f;
                var board = god.ImageBoard.GetComponent<Button>();
                if (board.interactable)
                {
                    // Read before the tap, since the tap moves the board on; a line is recorded
                    // only while the board takes taps.
                    texts.Add(god.GodImage.GetComponentInChildren<Text>().text);
                    Assert.True(UnityStandIn.Input.Click(board.gameObject));
                    // The board takes one tap a second.
                    UnityStandIn.PlayerLoop.Run(1.1f);
                }
            }
            return texts;
        }

        private static void AssertSpeech(List<string> heard, params string[] openings)
        {
            // The count is checked first, with everything heard in the message, so a mismatch
            // shows what the god actually said.
            Assert.True(heard.Count == openings.Length, "heard: " + string.Join(" | ", heard));
            for (var i = 0; i < openings.Length; i++)
            {
                Assert.StartsWith(openings[i], heard[i]);
            }
        }

        // The app goes to the background and comes back.
        private static void LeaveAndComeBack()
        {
            // The chapters count a pause followed by a resume as the app coming back; the 0.2 s
            // lets that take effect.
            UnityStandIn.PlayerLoop.Pause();
            UnityStandIn.PlayerLoop.Resume();
            UnityStandIn.PlayerLoop.Run(0.2f);
        }

        // A finger on the knight, moved to the screen point, lifted there; the player runs while it moves.
        private static void DragKnightTo(Vector2 to)
        {
            var knight = Knight;
            var handle = knight.GetComponent<RoomSceneCharacterController>().PointerEventTrigger.gameObject;
            Assert.True(UnityStandIn.Input.Drag(handle, ScreenOf(knight), to, 10, 2));
        }

        private static void DragItemOntoKnight()
        {
            Assert.True(UnityStandIn.Input.Click(RoomUi.ItemButton.gameObject));
            UnityStandIn.PlayerLoop.Run(0.2f);
            var node = RoomUi.PlayerItemBoxController.itemContent
                .GetComponentsInChildren<RoomScenePlayerItemNodeController>().Single().gameObject;
            Assert.True(UnityStandIn.Input.Drag(node, ScreenOf(node), ScreenOf(Knight)));
            UnityStandIn.PlayerLoop.Run(0.2f);
        }

        // A tap on the dimmed background of the open popup (the dialogs of the room and the gacha close that way).
        private static void TapPopupBackground(Component dialog)
        {
            TapPopupBackground(dialog.GetComponentInParent<UIPopupsController>());
        }

        private static void TapPopupBackground(UIPopupsController popups)
        {
            Assert.True(UnityStandIn.Input.Click(popups.DialogBackgroundController.DimImageEventTrigger.gameObject));
        }

        // A player who left the tutorial in this chapter, starting the app again.
        private static void EnterInChapter(TutorialStatus status)
        {
            // Saved before Enter so the start reads this chapter.
            PlayerPrefs.SetInt("TutorialCompleteStatus", (int)status);
            PlayerPrefs.Save();
            AppStart.Enter();
            AppStart.RunUntil(() => ActiveScene == "RoomScene", 10f);
        }

        // ---- the whole tutorial ----

        [Fact]
        public void Tutorial_NewPlayerRunsItFromTheOpeningToTheEnd_RewardsStayInTheSave()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, PlayWholeTutorial);
                // A second start reads what the quit at the end of the first saved.
                AppStart.Run(server, dir, EnterAfterTutorial);

                // The free draw asked the server nothing: no payment, no coins spent, no second knight.
                Assert.DoesNotContain(server.RequestLog, line => line.Contains("/payment/"));
                var account = server.Store.Accounts.Single();
                // Only the knight drawn in the tutorial.
                Assert.Single(account.Characters);
            }
        }

        private static void PlayWholeTutorial()
        {
            AppStart.Enter();
            // A new player is sent to the opening.
            AppStart.RunUntil(() => ActiveScene == "OpeningScene", 10f);
            ReadOpening();
            var knightType = DrawFreeKnight();
            FeedTheKnight(knightType);
            FirstBattle();
            PhotoQuest();
            SecondBattle();
            BossBattle();
            UnityStandIn.PlayerLoop.Quit();
        }

        // The manga is read right to left, one page a drag, from page 10; the Next button comes 2 s after page 0.
        private static void ReadOpening()
        {
            var opening = UnityEngine.Object.FindObjectOfType<OpeningSceneController>();
            var pages = opening.ScrollViewController;
            // The pages start at 10; each left-to-right drag goes back one page and gets 0.5 s to
            // settle.
            Assert.Equal(10, pages.CurrentPageIndexValueSubject.Value);
            for (var page = 9; page >= 0; page--)
            {
                Assert.False(opening.NextButton.gameObject.activeInHierarchy);
                Assert.True(UnityStandIn.Input.Drag(pages.gameObject, new Vector2(100f, 300f), new Vector2(200f, 300f)));
                UnityStandIn.PlayerLoop.Run(0.5f);
                Assert.Equal(page, pages.CurrentPageIndexValueSubject.Value);
            }
            UnityStandIn.PlayerLoop.Run(1f);
            // One second after page 0 the button is still hidden; after another second it can be
            // clicked, the 2 s delay.
            Assert.False(opening.NextButton.gameObject.activeInHierarchy);
            UnityStandIn.PlayerLoop.Run(1f);
            Assert.True(UnityStandIn.Input.Click(opening.NextButton.gameObject));
            UnityStandIn.PlayerLoop.Run(2f);
            Assert.Equal("GachaScene", ActiveScene);
        }

        private static CharacterMasterType DrawFreeKnight()
        {
            AssertSpeech(ListenToGod(), GachaSpeech);
            var gachaUi = UnityEngine.Object.FindObjectOfType<GachaSceneUICanvasController>();
            // The free draw is offered while buying gacha points is off.
            Assert.True(gachaUi.GachaButton.interactable);
            Assert.False(gachaUi.BuyGachaPointButton.interactable);
            Assert.True(UnityStandIn.Input.Click(gachaUi.GachaButton.gameObject));
            UnityStandIn.PlayerLoop.Run(3f);

            // The knight drawn is the player's first one (the account's knight).
            var knightType = (CharacterMasterType)AppStart.Server.Store.Accounts.Single().Characters[0];
            var dialog = UnityEngine.Object.FindObjectOfType<GachaCharacterDialogController>();
            Assert.True(dialog.gameObject.activeInHierarchy);
            // The dialog's title names the type the server recorded.
            Assert.Equal(knightType.GetName(), dialog.TitleText.text);
            TapPopupBackground(UnityEngine.Object.FindObjectOfType<GachaSceneGachaBoxController>().UIPopupsController
                .GetComponent<UIPopupsController>());

            // The god takes the knight to the room, where the first chapter begins.
            AssertSpeech(ListenToGod(), GachaEndSpeech, "今回はわしがわんにゃいとを部屋につれていっておいたのじゃ！", GohanSpeech);
            Assert.Equal("RoomScene", ActiveScene);
            return knightType;
        }

        private static void FeedTheKnight(CharacterMasterType knightType)
        {
            // The food chapter is already in the save on arrival in the room.
            Assert.Equal(TutorialStatus.NowCharacterGohan, SavedStatus);
            Assert.Equal(knightType, KnightModel.GetEntity().CharactertTypeValue);
            Assert.Equal(ItemBoxArrow, Arrow);
            Assert.True(UnityStandIn.Input.Click(RoomUi.ItemButton.gameObject));
            UnityStandIn.PlayerLoop.Run(0.2f);
            Assert.Equal(ItemUsageText, HintText);
            Assert.Equal(ItemArrow, Arrow);
            var node = RoomUi.PlayerItemBoxController.itemContent
                .GetComponentsInChildren<RoomScenePlayerItemNodeController>().Single().gameObject;
            Assert.True(UnityStandIn.Input.Drag(node, ScreenOf(node), ScreenOf(Knight)));

            AssertSpeech(ListenToGod(), GohanEndSpeech, ComeBackSpeech);
            Assert.Equal(CloseAppText, HintText);
            // Saved only at the chapter's end, so a later start opens with the first battle.
            Assert.Equal(TutorialStatus.NowCharacterFirstBattle, SavedStatus);
        }

        private static void FirstBattle()
        {
            // The first enemy appears only once the app comes back.
            Assert.Empty(Enemies);
            LeaveAndComeBack();
            AssertSpeech(ListenToGod(), FirstBattleSpeech);
            Assert.Equal(DragToEnemyText, HintText);
            var enemy = Assert.Single(Enemies);
            DragKnightTo(ScreenOf(enemy));
            UnityStandIn.PlayerLoop.Run(5f);

            // The win levels the knight up: its dialog closes with a tap.
            Assert.Empty(EntityModelRepository.GetMapEntityModel().GetEnemies());
            var levelUp = UnityEngine.Object.FindObjectOfType<LevelupDialogController>();
            Assert.True(levelUp.gameObject.activeInHierarchy);
            TapPopupBackground(levelUp);

            AssertSpeech(ListenToGod(), LevelUpSpeech, "退治したときに落ちたデビットコインやアイテムは");
            Assert.Equal(CloseAppText, HintText);
            Assert.Equal(TutorialStatus.NowCharacterPhotoQuest, SavedStatus);
        }

        // The photo itself is the photo quest's business: here only that the chapter takes it and moves on.
        private static void PhotoQuest()
        {
            LeaveAndComeBack();
            AssertSpeech(ListenToGod(), PhotoSpeech);
            // The arrow points at the camera and hides once the camera is opened.
            Assert.Equal(CameraArrow, Arrow);
            Assert.True(RoomUi.CameraButton.interactable);
            Assert.True(UnityStandIn.Input.Click(RoomUi.CameraButton.gameObject));
            UnityStandIn.PlayerLoop.Run(0.2f);
            Assert.Null(Arrow);
            Assert.Equal(ShutterChanceText, HintText);

            var photo = RoomScenePhotoCanvasRootController.FindOnRoomScene();
            Assert.True(photo.PhotoCanvasGameObject.activeInHierarchy);
            var frame = photo.PhotoFrameGameObject;
            // The frame is moved over the knight before the shutter, so the photo has it.
            Assert.True(UnityStandIn.Input.Drag(frame, ScreenOf(frame), ScreenOf(Knight)));
            Assert.True(UnityStandIn.Input.Click(frame.GetComponent<RoomScenePhotoCanvasPanelController>().TakePhotoButton.gameObject));
            UnityStandIn.PlayerLoop.Run(1f);
            var album = UnityEngine.Object.FindObjectOfType<AlbumDialogController>();
            Assert.True(album.gameObject.activeInHierarchy);
            TapPopupBackground(album);
            // The knight resting in the frame is a photo quest: its alert comes next.
            UnityStandIn.PlayerLoop.Run(0.5f);
            var quest = RoomScenePhotoQuestAlertCanvasRootController.GetControllerOnScene().RoomScenePhotoQuestAlertCanvasController;
            Assert.Equal("座って休憩", quest.RoomScenePhotoQuestAlertCanvasPanelController.TitleText.text);
            // Tapping the alert's dimmed background closes it and lets the chapter end.
            Assert.True(UnityStandIn.Input.Click(quest.DimImageEventTrigger.gameObject));

            AssertSpeech(ListenToGod(), PhotoEndSpeech);
            Assert.Equal(CloseAppText, HintText);
            Assert.Equal(TutorialStatus.NowCharacterSecondBattle, SavedStatus);
        }

        private static void SecondBattle()
        {
            LeaveAndComeBack();
            // An extra second for all three enemies to appear.
            UnityStandIn.PlayerLoop.Run(1f);
            Assert.Equal(3, Enemies.Length);
            // At most 6 rounds of 3 s, each attacking the first enemy left, which allows two
            // attacks per enemy; the loop stops early once none remain.
            for (var round = 0; round < 6 && Enemies.Length > 0; round++)
            {
                DragKnightTo(ScreenOf(Enemies.First()));
                UnityStandIn.PlayerLoop.Run(3f);
            }
            Assert.Empty(EntityModelRepository.GetMapEntityModel().GetEnemies());

            // The god fills the power stone again and asks for the tired knight to rest in it.
            AssertSpeech(ListenToGod(), SecondBattleEndSpeech, "こあくもんがパワーストーンのパワーを奪っていくから", PowerStoneSpeech);
            Assert.Equal(PowerStoneUsageText, HintText);
            // Only its presence is checked here, not its position.
            Assert.NotNull(Arrow);
            DragKnightTo(ScreenOf(RoomSceneComponentsController.FindPowerStoneGameObject()));

            AssertSpeech(ListenToGod(), PowerStoneEndSpeech);
            Assert.Equal(CloseAppText, HintText);
            Assert.Equal(TutorialStatus.NowCharacterBossBattle, SavedStatus);
        }

        // The knight rests in the power stone; the arrow leads: stone, knight out, item box, drink, boss.
        private static void BossBattle()
        {
            LeaveAndComeBack();
            AssertSpeech(ListenToGod(), BossSpeech);
            Assert.Single(Enemies);
            Assert.Equal(PowerStoneArrow, Arrow);
            Assert.True(UnityStandIn.Input.Click(RoomUi.PowerStoneButton.gameObject));
            UnityStandIn.PlayerLoop.Run(0.2f);
            // Tapping the power stone opens it with the knight resting inside.
            Assert.Equal(CharacterEntityState.STAY_POWER_STONE_OPEN, KnightModel.State);
            Assert.Equal(KnightInStoneArrow, Arrow);

            // A screen point offset from the knight, away from the stone.
            var outside = ScreenOf(Knight) + new Vector2(150f, 300f);
            DragKnightTo(outside);
            UnityStandIn.PlayerLoop.Run(0.2f);
            Assert.Equal(ItemBoxArrow, Arrow);
            DragItemOntoKnight();

            // Held in a local, so the loop reads this one model rather than looking up the tagged
            // knight each second.
            var knight = KnightModel;
            DragKnightTo(ScreenOf(Enemies.Single()));
            // Up to 60 s for the boss to win: the tutorial ends on the knight's death, not on a
            // victory.
            for (var i = 0; i < 60 && knight.State != CharacterEntityState.DEAD; i++)
            {
                UnityStandIn.PlayerLoop.Run(1f);
            }
            Assert.Equal(CharacterEntityState.DEAD, knight.State);

            AssertSpeech(ListenToGod(), LostSpeech, "どこに行ってもハッピーになれるようがんばるのじゃ！", FinishSpeech);
            Assert.Equal(TutorialStatus.Finish, SavedStatus);
            // After the end, no hint and no arrow remain.
            Assert.Null(HintText);
            Assert.Null(Arrow);
            // 30 seconds after the end the god explains that the game runs in real time.
            AssertSpeech(ListenToGod(35f), RealTimeSpeech);
        }

        // A later start goes straight to the room; the rewards are on the player's own knight and in the save.
        private static void EnterAfterTutorial()
        {
            AppStart.Enter();
            AppStart.RunUntil(() => ActiveScene == "RoomScene", 10f);
            UnityStandIn.PlayerLoop.Run(1f);
            Assert.Equal(TutorialStatus.Finish, SavedStatus);
            // A finished tutorial brings no speech.
            Assert.Empty(ListenToGod(1f));

            // Expected in the save after the tutorial.
            Assert.Equal(200, EntityModelRepository.GetPlayerEntityModel().GodMoney);
            var knight = KnightModel;
            // The room knight is the one in the player core, not the tutorial's own entity id.
            Assert.NotEqual(TutorialModel.TutorialCharacterEntityId, knight.GetId());
            var core = PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());
            Assert.Equal(core.GetCharactersShallowCopied().Single().CharacterEntityId, knight.GetId());
            // Level 2 from the first battle's level-up; the food item it was given keeps type id
            // 1.
            Assert.Equal(2, knight.Level);
            Assert.Equal(1, Assert.Single(knight.GetGohanItems()).ItemTypeId);
            var harisen = EntityModelRepository.GetMapEntityModel().GetEnemies()
                .Where(e => e.EnemyTypeValue == EnemyMaster.Harisen.Value)
                .Select(e => e.MapPositionIndex)
                .OrderBy(p => p);
            // Ordered so the map positions compare regardless of enemy order.
            Assert.Equal(new[] { 3, 5 }, harisen);
        }

        // ---- the step rules ----

        // Hooks of other chapters, and the buttons that call them, change nothing while the food chapter waits.
        [Fact]
        public void Hooks_OfAnotherStep_ChangeNothing()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // This run only creates the account and a first save.
                AppStart.Run(server, dir, AppStart.Enter);
                AppStart.Run(server, dir, PressOtherChaptersHooksInFoodChapter);
            }
        }

        private static void PressOtherChaptersHooksInFoodChapter()
        {
            EnterInChapter(TutorialStatus.NowCharacterGohan);
            AssertSpeech(ListenToGod(), GohanSpeech);
            Assert.Equal(ItemBoxArrow, Arrow);

            // The camera button is off until the photo chapter; the power stone does not open before the boss.
            Assert.False(RoomUi.CameraButton.interactable);
            Assert.False(RoomUi.PowerStoneButton.interactable);
            // The results are not asserted: what matters is that nothing opens and the knight
            // stays idle.
            UnityStandIn.Input.Click(RoomUi.CameraButton.gameObject);
            UnityStandIn.Input.Click(RoomUi.PowerStoneButton.gameObject);
            UnityStandIn.PlayerLoop.Run(0.2f);
            Assert.False(RoomScenePhotoCanvasRootController.FindOnRoomScene().PhotoCanvasGameObject.activeInHierarchy);
            Assert.Equal(CharacterEntityState.IDLE, KnightModel.State);

            // Hooks of every other chapter, called directly, bypassing the disabled buttons.
            TutorialModel.HookDoPhotoQuest();
            TutorialModel.HookShutter();
            TutorialModel.HookAllEnemyKilled();
            TutorialModel.HookOpenLevelUpDialog();
            TutorialModel.HookCloseLevelUpDialog();
            TutorialModel.HookItemUsed();
            TutorialModel.HookItemDrag();
            TutorialModel.HookCharacterBeginDrag();
            TutorialModel.HookCharacterEndDrag();
            TutorialModel.HookPutCharacterToPowerStone();
            TutorialModel.HookOpenPowerStone();
            TutorialModel.HookClosePowerStone();
            TutorialModel.HookTakeCharacterFromPowerStone();
            TutorialModel.HookAttackEnemy();
            TutorialModel.HookDead();
            TutorialModel.HookFinishGacha();

            // No speech, arrow unchanged, no hint, status unmoved.
            Assert.Empty(ListenToGod(1f));
            Assert.Equal(ItemBoxArrow, Arrow);
            Assert.Null(HintText);
            Assert.Equal(TutorialStatus.NowCharacterGohan, SavedStatus);
            // The chapter's own hook still works.
            Assert.True(UnityStandIn.Input.Click(RoomUi.ItemButton.gameObject));
            UnityStandIn.PlayerLoop.Run(0.2f);
            Assert.Equal(ItemUsageText, HintText);
        }

        // Coming back before a chapter's end starts it again; after its end, the next chapter begins, also on a new
        // start of the app.
        [Fact]
        public void ComingBack_BeforeChapterEndRestartsIt_AfterItGoesOnToTheNext()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // This run only creates the account and a first save.
                AppStart.Run(server, dir, AppStart.Enter);
                AppStart.Run(server, dir, LeaveFoodChapterHalfwayThenAtItsEnd);
                AppStart.Run(server, dir, StartAgainAfterFoodChapter);
            }
        }

        private static void LeaveFoodChapterHalfwayThenAtItsEnd()
        {
            EnterInChapter(TutorialStatus.NowCharacterGohan);
            AssertSpeech(ListenToGod(), GohanSpeech);
            Assert.True(UnityStandIn.Input.Click(RoomUi.ItemButton.gameObject));
            UnityStandIn.PlayerLoop.Run(0.2f);
            Assert.Equal(ItemUsageText, HintText);

            // Coming back halfway restarts the chapter: the speech repeats, the hint is gone and
            // the arrow is back on the item box.
            LeaveAndComeBack();
            AssertSpeech(ListenToGod(), GohanSpeech);
            Assert.Null(HintText);
            Assert.Equal(ItemBoxArrow, Arrow);
            Assert.Equal(TutorialStatus.NowCharacterGohan, SavedStatus);

            DragItemOntoKnight();
            AssertSpeech(ListenToGod(), GohanEndSpeech, ComeBackSpeech);
            Assert.Equal(CloseAppText, HintText);
            // Quit saves the moved-on status for the next start.
            UnityStandIn.PlayerLoop.Quit();
        }

        private static void StartAgainAfterFoodChapter()
        {
            AppStart.Enter();
            AppStart.RunUntil(() => ActiveScene == "RoomScene", 10f);
            // The new start opens straight with the first battle; no pause and resume is needed.
            AssertSpeech(ListenToGod(), FirstBattleSpeech);
            Assert.Equal(DragToEnemyText, HintText);
            Assert.Single(Enemies);
        }
    }
}
