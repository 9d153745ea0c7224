/*
 * Runs the game against an in-process GameServer and a temporary data directory in two app
 * launches: the first builds a room save through a helper such as SaveWoundedKnight or
 * SaveWithBoss, and the second reopens that save and drives the UI with clicks and stepped
 * player-loop time. Each scenario method then checks what the VAMP, ADG, Adjust and Unity
 * Analytics classes recorded, along with scene state, alert text and audio sources. Click, Alert
 * and ActiveScene come from ShopTests through the static import, so every click here also advances
 * the player loop by 0.2 seconds.
 */
using System;
using System.Linq;
using com.adjust.sdk;
using Telrinia.Example;
using Telrinia.Server;
using UnityEngine;
using Xunit;
using static Telrinia.Tests.ShopTests;
using Object = UnityEngine.Object;

namespace Telrinia.Tests
{
    /// <summary>
    /// Video reward and banners in the room, analytics, music and click sounds, on a room save made through the
    /// game's own code.
    /// </summary>
    public class ServicesTests
    {
        /// <summary>
        /// Looked up again on every read, so it follows whichever room scene is loaded at that
        /// moment.
        /// </summary>
        private static RoomSceneUICanvasController RoomUi => RoomSceneComponentsController.Find().UiCanvasController;

        // The save's only knight.
        private static GameObject KnightObject
        {
            get
            {
                // The id check makes the getter fail at once when the found character is not the
                // save's knight, instead of letting a later click land on the wrong one.
                var knight = Object.FindObjectOfType<RoomSceneCharacterController>();
                Assert.Equal(RoomSave.KnightId, knight.entityModel.GetId());
                return knight.gameObject;
            }
        }

        // Mike low on HP, with five of the day's six video recoveries used.
        private static void SaveWoundedKnight()
        {
            // The shape callback runs while the save is made. Damage of MaxHP minus one leaves the
            // knight far below full, so a half-HP recovery stays measurable under the cap. A
            // recovery count of 5 makes the next video the sixth of the day.
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                RoomSave.Knight.Damage(RoomSave.Knight.MaxHP() - 1);
                EntityModelRepository.GetPlayerEntityModel().CharacterRecoveryCountByVideoReward = 5;
            });
        }

        [Fact]
        public void VideoReward_ReadyVideoRecoversHalfHp_SixthOfTheDayIsTheLast()
        {
            // Both launches share one server and one data directory, so the second launch loads
            // the save the first one wrote.
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, SaveWoundedKnight);
                AppStart.Run(server, dir, WatchVideos);
            }
        }

        private static void WatchVideos()
        {
            RoomSave.Enter();
            // Clicking the knight opens its detail box. Its ad button must still be enabled,
            // because only five of the day's recoveries are used.
            Click(KnightObject.GetComponentInChildren<PointerEventTrigger>());
            var box = RoomSceneComponentsController.FindCharacterDetailBoxController();
            Assert.True(box.gameObject.activeInHierarchy);
            Assert.True(box.AdButton.interactable);
            var knight = RoomSave.Knight;
            var before = knight.Hp;
            Click(box.AdButton);
            // Steps the loop 0.3 seconds so the video's completion and reward callbacks finish
            // before the counts and texts are read.
            UnityStandIn.PlayerLoop.Run(0.3f);
            Assert.Equal(1, VAMPUnitySDK.CompletedCount);
            Assert.Equal("わんにゃいとの体力が回復しました！", Alert.Text.text);
            // Worked example: with MaxHP 100 and 1 HP before, the accepted range is 1 + 50 - 1 =
            // 50 up to min(100, 51) = 51. Min caps the upper bound at full HP, and the lower bound
            // tolerates one point short of half.
            Assert.InRange(knight.Hp, before + knight.MaxHP() / 2 - 1, Math.Min(knight.MaxHP(), before + knight.MaxHP() / 2));
            // The box shows both values cast to int, so a fractional HP appears truncated.
            Assert.Equal((int)knight.Hp + " / " + (int)knight.MaxHP(), box.HpText.text);
            // The counter moves from the saved 5 to 6, which is the day's limit.
            Assert.Equal(6, EntityModelRepository.GetPlayerEntityModel().CharacterRecoveryCountByVideoReward);
            Click(Alert.YesOnlyButton);

            var hp = knight.Hp;
            // A second press at the limit gives the limit message instead of a video. ShownCount
            // staying at 1 proves no second ad was shown, and HP has not risen.
            Click(box.AdButton);
            Assert.Equal("動画視聴による回復は1日 6回までなのじゃ！", Alert.Text.text);
            Assert.Equal(1, VAMPUnitySDK.ShownCount);
            Assert.True(knight.Hp <= hp);
        }

        // The room's log starts closed, its button opens it with the counts; the banner is shown while the log or the
        // menu is open.
        [Fact]
        public void Banner_ShownWithTheRoomsLogAndMenu_HiddenWhenTheyClose()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, SaveWoundedKnight);
                AppStart.Run(server, dir, OpenLogAndMenu);
            }
        }

        private static void OpenLogAndMenu()
        {
            RoomSave.Enter();
            // The banner SDK is initialized on entering the room, but the banner stays hidden
            // until the log or the menu opens.
            Assert.True(ADGUnitySDK.IsInitialized);
            var log = RoomUi.LogController;
            Assert.False(log.gameObject.activeSelf);
            Assert.False(ADGUnitySDK.IsVisible);
            Click(RoomUi.LogButton);
            Assert.True(log.gameObject.activeInHierarchy);
            Assert.True(ADGUnitySDK.IsVisible);
            var counts = EntityModelRepository.GetLogEntityModel().GetEntity();
            // The log's pop count label must match the count held by the log model.
            Assert.Equal(counts.PopCount.ToString(), log.popCount.GetComponent<TMPro.TextMeshProUGUI>().text);
            Click(log.closeButton);
            Assert.False(log.gameObject.activeInHierarchy);
            Assert.False(ADGUnitySDK.IsVisible);
            Click(RoomUi.MenuButton);
            Assert.True(RoomUi.MenuPanelController.gameObject.activeInHierarchy);
            Assert.True(ADGUnitySDK.IsVisible);
            // A second click on the same menu button closes the menu, which hides the banner
            // again.
            Click(RoomUi.MenuButton);
            Assert.False(ADGUnitySDK.IsVisible);
        }

        // Adjust is started once however often the entry scene runs; a video sends its click and its reward events.
        [Fact]
        public void Analytics_AdjustStartedOnceAtEntry_VideoAdEventsTracked()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, SaveWoundedKnight);
                AppStart.Run(server, dir, EnterTwiceAndWatch);
            }
        }

        private static void EnterTwiceAndWatch()
        {
            // The config captured after the first entry is compared by reference after the entry
            // scene reloads. A second Adjust start would replace it and fail Assert.Same.
            RoomSave.Enter();
            var started = Adjust.StartedConfig;
            Assert.NotNull(started);
            GameStart.Load(GameStart.EntryScene);
            GameStart.Run(GameStart.DefaultSeconds);
            Assert.Same(started, Adjust.StartedConfig);

            Click(KnightObject.GetComponentInChildren<PointerEventTrigger>());
            Click(RoomSceneComponentsController.FindCharacterDetailBoxController().AdButton);
            UnityStandIn.PlayerLoop.Run(0.3f);
            // The order is checked as well as the contents: the click event must be tracked before
            // the reward event.
            Assert.Equal(new[] { "ADJUST_EVENT_TOKEN_VIDEO_AD_CLICK", "ADJUST_EVENT_TOKEN_VIDEO_AD_ADD_INCENTIVE" },
                Adjust.TrackedEvents.Select(e => e.eventToken));
        }

        // A new player's first tutorial steps reach Unity Analytics: the opening, then the start of the first gacha.
        [Fact]
        public void Analytics_TutorialStepsSentToUnityAnalytics()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, OpenTheTutorial);
            }
        }

        private static void OpenTheTutorial()
        {
            AppStart.Enter();
            // Polls in 0.25-second steps for up to 5 seconds, leaving the loop early once the
            // opening scene is active. The assertion below reports the timeout if it never
            // arrives.
            for (var waited = 0f; waited < 5f && ActiveScene != "OpeningScene"; waited += 0.25f)
            {
                GameStart.Run(0.25f);
            }
            Assert.Equal("OpeningScene", ActiveScene);
            // At this point only the opening's begin step has been sent.
            Assert.Equal(new[] { "TutorialStep.BeginOpening" }, UnityEngine.Analytics.Analytics.SentEvents);
            // The opening's pages are swiped through; its next button comes up two seconds after the last one.
            var opening = Object.FindObjectOfType<OpeningSceneController>();
            // At most 12 drags, each 100 pixels to the right, with half a second between them. The
            // loop stops as soon as the next button is active.
            for (var page = 0; page < 12 && !opening.NextButton.gameObject.activeInHierarchy; page++)
            {
                UnityStandIn.Input.Drag(opening.ScrollViewController.gameObject, new Vector2(100, 100), new Vector2(200, 100));
                UnityStandIn.PlayerLoop.Run(0.5f);
            }
            // 2.1 seconds covers the two-second delay before the next button can be clicked.
            UnityStandIn.PlayerLoop.Run(2.1f);
            Click(opening.NextButton);
            for (var waited = 0f; waited < 5f && ActiveScene != "GachaScene"; waited += 0.25f)
            {
                GameStart.Run(0.25f);
            }
            Assert.Equal("GachaScene", ActiveScene);
            // The full sequence sent by the time the gacha scene is reached, in order.
            Assert.Equal(new[] { "TutorialStep.BeginOpening", "TutorialStep.FinishOpening", "TutorialStep.StartTutorial", "TutorialStep.BeginCharacterGacha" },
                UnityEngine.Analytics.Analytics.SentEvents);
        }

        // A boss in the room: a save with the map's boss on its field.
        private static void SaveWithBoss()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                var map = EntityModelRepository.GetMapEntityModel();
                // The boss is placed at a random empty position, so the test does not depend on
                // any particular cell.
                map.AddEnemy(new EnemyEntity(map.GetMapType().GetBossEnemeyType()) { MapPositionIndex = map.GetRandomEmptyPosition().index });
            });
        }

        /// <summary>
        /// Re-read on each access, so it reflects the BGMController's audio source in the current
        /// scene.
        /// </summary>
        private static AudioSource Music => Object.FindObjectOfType<BGMController>().GetComponent<AudioSource>();

        [Fact]
        public void Music_BossMusicWhileTheBossIsThere_MainMusicAfterItLeaves_ButtonsClick()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, SaveWithBoss);
                AppStart.Run(server, dir, HearTheBossGo);
            }
        }

        private static void HearTheBossGo()
        {
            RoomSave.Enter();
            // Half a second lets the music controller react to the boss before the clip is
            // checked.
            UnityStandIn.PlayerLoop.Run(0.5f);
            Assert.True(EntityModelRepository.GetMapEntityModel().ExistsBoss());
            Assert.Equal("BGM_boss", Music.clip.name);
            Assert.True(Music.isPlaying);

            var map = EntityModelRepository.GetMapEntityModel();
            // Single fails unless exactly one enemy on the map has the boss type.
            var boss = map.GetEnemies().Single(e => e.EnemyTypeValue == map.BossTypeRxProperty.Value);
            // After the escape, the music is stopped within half a second. The main clip is
            // playing only after a further 3 seconds, so the checks need both waits.
            EntityModelRepository.GetEnemyEntityModel(boss).ForceEscape();
            UnityStandIn.PlayerLoop.Run(0.5f);
            Assert.False(Music.isPlaying);
            UnityStandIn.PlayerLoop.Run(3f);
            Assert.Equal("BGM_main", Music.clip.name);
            Assert.True(Music.isPlaying);

            // A button of the scene files, with its click sound, played by the one ClickSoundController from the entry.
            var button = RoomUi.MenuButton;
            // The click sound comes from the ClickSoundController's own audio source, and it must
            // be silent before the click so the later assert proves the click started it.
            var sound = Object.FindObjectOfType<ClickSoundController>().GetComponent<AudioSource>();
            Assert.False(sound.isPlaying);
            Click(button);
            Assert.True(sound.isPlaying);
        }
    }
}
