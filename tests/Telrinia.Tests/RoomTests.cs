using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Telrinia.Example;
using Telrinia.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Telrinia.Tests
{
    /// <summary>
    /// The room scene's jobs, each run on a save made through the game's own code and entered through the start's
    /// scene table (GameEntryScene goes on to Scenes/RoomScene for a player whose tutorial is finished).
    /// </summary>
    public class RoomTests
    {
        private static string ActiveScene => SceneManager.GetActiveScene().name;

        private static RoomEntityState RoomState => EntityModelRepository.GetRoomEntityModel().StateRxProperty.Value;

        // The room is shown in its midnight state between 01:00 and 06:00 of the real clock (the code reads
        // DateTime.Now), otherwise it is idle.
        private static RoomEntityState IdleStateNow =>
            ApplicationModel.IsInMidnight(DateTime.Now) ? RoomEntityState.MIDNIGHT : RoomEntityState.IDLE;

        /// <summary>
        /// Two starts on one data directory: the first only writes the save, and the second enters
        /// from what was stored.
        /// </summary>
        private static void RunSave(GameServer server, Action make, Action enter)
        {
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, make);
                AppStart.Run(server, dir, enter);
            }
        }

        // Job 1. The player was last in the room at 00:00 of the day that began 13 h or more ago: the catch-up runs the
        // 20-second steps of the first 12 h only, and skips those between 01:00 and 06:00. The boss meter grows by a
        // fixed amount each step run and by one each kill, so it tells how many steps ran.
        [Fact]
        public void CatchUp_RunsTwentySecondStepsOfTheFirstTwelveHoursOutsideMidnight()
        {
            using (var server = GameServer.Start(port: 0))
            {
                RunSave(server, MakeSaveFromLastMidnightBut13Hours, EnterAndCheckCatchUp);
            }
        }

        /// <summary>
        /// The start of the day 13 h back, so the player was always away more than 12 h; at 10:00
        /// it is yesterday 00:00, 34 h ago.
        /// </summary>
        private static DateTime LastVisit => (DateTime.Now - TimeSpan.FromHours(13)).Date;

        private static void MakeSaveFromLastMidnightBut13Hours()
        {
            RoomSave.Make(LastVisit);
        }

        private static void EnterAndCheckCatchUp()
        {

            RoomSave.Enter();
            Assert.Equal("RoomScene", ActiveScene);
            Assert.Equal(IdleStateNow, RoomState);

            var log = EntityModelRepository.GetLogEntityModel().GetEntity();
            // The catch-up log begins where the player left, within a second.
            Assert.Equal(LastVisit, log.BeginDateTime, TimeSpan.FromSeconds(1));
            // Number of 20 s steps between the log's begin and end.
            var runCount = (int)((log.EndDateTime - log.BeginDateTime).TotalSeconds / 20);
            var stepsRun = Enumerable.Range(1, runCount)
                .Count(k => k * 20 <= 12 * 3600 && !ApplicationModel.IsInMidnight(log.BeginDateTime.AddSeconds(k * 20)));
            // At most 2160 − 900 = 1260: the first 12 h from 00:00 hold the whole 5 h of midnight.
            Assert.InRange(stepsRun, 1, 12 * 3600 / 20 - 5 * 3600 / 20);

            var bossMeter = EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.Value;
            // About 0.00617 per step, so 1260 steps add about 7.78 to the meter.
            var perStep = 50f * 0.4f / (18 * 3600) * 20;
            // Compared to two decimal places.
            Assert.Equal(stepsRun * perStep + log.KilledCount, bossMeter, 2);
            // The enemy meter shows its level's sprite.
            var enemyMeter = Object.FindObjectOfType<RoomSceneEnemyMeterController>().enemyMeterImage;
            // The sprite is named after the level, for example "meter2" at level 2.
            Assert.Equal("meter" + EntityModelRepository.GetEnemyMeterEntityModel().LevelRxProperty.Value,
                enemyMeter.GetComponent<UnityEngine.UI.Image>().sprite.name);

            // Enemies appeared by the map's odds; those that stayed too long escaped, each costing the power stone.
            Assert.True(log.PopCount > 0 && log.EscapedCount > 0, $"pops {log.PopCount}, escapes {log.EscapedCount}");
            var escapeCosts = UnityStandIn.Log.Entries.Count(e => e.Message == "iescaape damage!!0.15");
            // At least one such line per escape.
            Assert.True(escapeCosts >= log.EscapedCount);
            // Each kill dropped money or an item.
            Assert.Equal(log.KilledCount, log.DropItemLog.Sum(d => d.DropCount));
            // Mike is the only knight, so every kill is his.
            Assert.Equal(log.KilledCount, log.CharacterLog.Where(c => c.CharacterId == RoomSave.KnightId).Sum(c => c.KilledCount));

            // The knight and the enemies still in the room are shown.
            var knights = GameObject.FindGameObjectsWithTag("Character");
            Assert.Equal(RoomSave.KnightId, Assert.Single(knights).GetComponent<RoomSceneCharacterController>().entityModel.GetId());
            var enemies = EntityModelRepository.GetMapEntityModel().GetEnemies().Count;
            // At midnight no enemy is shown, although the map still holds them.
            Assert.Equal(RoomState == RoomEntityState.MIDNIGHT ? 0 : enemies, GameObject.FindGameObjectsWithTag("Enemy").Length);
            // Entering sets the last visit to now, within 10 s.
            Assert.Equal(DateTime.Now, EntityModelRepository.GetPlayerEntityModel().LastUpdateDateTimeRxProperty.Value, TimeSpan.FromSeconds(10));
        }
    

        // Job 1, at night: a player who comes back between 01:00 and 06:00 finds the room in its midnight state,
        // with no enemies shown.
        [Fact]
        public void CatchUp_ReturnBetweenOneAndSix_EndsInMidnight()
        {
            using (var server = GameServer.Start(port: 0))
            {
                RunSave(server, MakeSaveAnHourAgoAtNight, EnterAtNight);
            }
        }

        // The phone's clock is set to a time zone where it is 03:00.
        private static void AtThreeAtNight()
        {
            // Hours to add to UTC for local 03:00, kept within −12 to 3; at 20:00 UTC, −17 becomes
            // 7.
            var hoursToThree = 3 - DateTime.UtcNow.Hour;
            if (hoursToThree < -12) hoursToThree += 24;
            // Etc/GMT names have the opposite sign: Etc/GMT-7 is UTC+7, where 20:00 UTC is 03:00.
            System.Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (hoursToThree > 0 ? "-" : "+") + Math.Abs(hoursToThree));
            // Without this, DateTime.Now keeps the cached zone and ignores the new TZ.
            TimeZoneInfo.ClearCachedData();
        }

        private static void MakeSaveAnHourAgoAtNight()
        {
            // Set in both starts; each works the offset out from the current UTC hour.
            AtThreeAtNight();
            // An hour ago it was 02:00, already within midnight.
            RoomSave.Make(TimeSpan.FromHours(1));
        }

        private static void EnterAtNight()
        {
            // The local hour is 03, but the minutes are those of UTC.
            AtThreeAtNight();
            RoomSave.Enter();
            Assert.Equal(RoomEntityState.MIDNIGHT, RoomState);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        }

        private static GodImageCanvasController God =>
            UiCanvasController.Find().UIOverlays.GetComponent<RoomSceneUiOverlaysController>()
                .GodImageOverlayControllerGameObject.GetComponent<GodImageCanvasController>();

        private static bool GodSlideSoundPlaying =>
            Object.FindObjectOfType<GodImageController>()?.GodSlideAudioSource.isPlaying == true;

        private static string GodText => God.GodImage.GetComponentInChildren<UnityEngine.UI.Text>().text;

        // Taps the god's board once it takes taps (after his entrance), and runs the player on.
        private static void TapGod()
        {
            var board = God.ImageBoard.GetComponent<UnityEngine.UI.Button>();
            // Waits up to 10 s for his entrance to finish.
            for (var waited = 0f; !board.interactable && waited < 10f; waited += 0.1f)
            {
                UnityStandIn.PlayerLoop.Run(0.1f);
            }
            Assert.True(UnityStandIn.Input.Click(board.gameObject));
            // Gives the next line time to appear.
            UnityStandIn.PlayerLoop.Run(1.2f);
        }

        // Job 5. Three enemies that have stayed their time escape in the first step and take the last of the power
        // stone: the knights fall, the enemies flee and the room ends in GAMEOVER. After the god's two lines the room
        // is reset: the power stone is full again, the boss meter halved, and a quarter of the money is taken.
        [Fact]
        public void GameOver_PowerStoneAtZero_GodSpeaksThenRoomResetsForAQuarterOfTheMoney()
        {
            using (var server = GameServer.Start(port: 0))
            {
                RunSave(server, MakeSaveWithStoneAlmostGone, EnterAndRecoverFromGameOver);
            }
        }

        private static void MakeSaveWithStoneAlmostGone()
        {
            RoomSave.Make(TimeSpan.FromMinutes(1), shape: () =>
            {
                var player = EntityModelRepository.GetPlayerEntityModel();
                // 1000 so the quarter taken leaves exactly 750.
                player.GodMoney = 1000;
                // Only 0.2 left, so the escapes in the first step empty it.
                player.PowerStoneHPRxProperty.OnNext(0.2f);
                // 20, so the halved meter reads 10 after the reset.
                EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.OnNext(20f);
                var map = EntityModelRepository.GetMapEntityModel();
                for (var i = 0; i < 3; i++)
                {
                    var enemy = new EnemyEntity(EnemyMaster.Rakugaki) { MapPositionIndex = map.GetRandomEmptyPosition().index };
                    Assert.True(map.AddEnemy(enemy));
                    // Each has already stayed its whole time, so it escapes in the first step.
                    EntityModelRepository.GetEnemyEntityModel(enemy).AddInHomeSeconds(EnemyMaster.Rakugaki.InHomeSeconds);
                }
            });
        }

        private static void EnterAndRecoverFromGameOver()
        {
            RoomSave.Enter();
            Assert.Equal(RoomEntityState.GAMEOVER, RoomState);
            Assert.Equal(CharacterEntityState.DEAD, RoomSave.Knight.State);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
            Assert.Equal(0f, EntityModelRepository.GetPlayerEntityModel().PowerStoneHPRxProperty.Value);

            // The god appears within 3 s of the game over.
            UnityStandIn.PlayerLoop.Run(3f);
            Assert.True(God.gameObject.activeInHierarchy);
            Assert.StartsWith("おお・・パワーストーンの力がなくなってしまったようじゃ", GodText);
            TapGod();
            Assert.Equal("あと回復の手数料をちょっとだけもらっておくぞ！", GodText);
            // Nothing is reset between the two lines; that happens only after the second tap.
            Assert.Equal(RoomEntityState.GAMEOVER, RoomState);
            TapGod();
            UnityStandIn.PlayerLoop.Run(2f);

            Assert.False(God.gameObject.activeInHierarchy);
            Assert.Equal(RoomEntityState.IDLE, RoomState);
            var player = EntityModelRepository.GetPlayerEntityModel();
            // Full again after the reset.
            Assert.Equal(100f, player.PowerStoneHPRxProperty.Value);
            // 1000 less a quarter.
            Assert.Equal(750, player.GodMoney);
            // 20 halved.
            Assert.Equal(10f, EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.Value, 1);
        }
    
        private static Vector2 ScreenOf(Vector3 world) => Camera.main.WorldToScreenPoint(world);

        private static GameObject KnightObject() =>
            GameObject.FindGameObjectsWithTag("Character")
                .Single(k => k.GetComponent<RoomSceneCharacterController>().entityModel.GetId() == RoomSave.KnightId);

        // A finger dragging the knight (its sprite takes the pointer) to a point of the room.
        private static void DragKnight(Vector3 to)
        {
            var knight = KnightObject();
            var sprite = knight.GetComponent<RoomSceneCharacterController>().PointerEventTrigger.gameObject;
            Assert.True(UnityStandIn.Input.Drag(sprite, ScreenOf(knight.transform.position), ScreenOf(to), 10, 2));
            UnityStandIn.PlayerLoop.Run(0.2f);
        }

        // Job 4. A hurt knight dragged onto the power stone rests in it; ten minutes away heal it by a sixth of its HP
        // at the least (a full heal takes an hour there). A tap opens the stone and shows the knight outside it, and
        // the knight is dragged out into the room.
        [Fact]
        public void PowerStone_KnightRestsAndHeals_TapOpensItAndTheKnightIsDraggedOut()
        {
            using (var server = GameServer.Start(port: 0))
            {
                RunSave(server, MakeSaveWithHurtKnight, RestKnightInPowerStone);
            }
        }

        private static void MakeSaveWithHurtKnight()
        {
            // 30% of HP left, so a gain of a sixth (about 16.7%) stays below full and is not cut
            // off at the maximum.
            RoomSave.Make(TimeSpan.Zero, level: 5, shape: () => RoomSave.Knight.Damage(RoomSave.Knight.MaxHP() * 0.7f));
        }

        private static void RestKnightInPowerStone()
        {
            RoomSave.Enter();
            var knight = RoomSave.Knight;
            var stone = RoomSceneComponentsController.FindPowerStoneGameObject();
            DragKnight(stone.transform.position);
            Assert.Equal(CharacterEntityState.STAY_POWER_STONE, knight.State);
            Assert.Equal(MapType.POWER_STONE_MAP_POSITION_INDEX, knight.MapPositionIndexSubject);

            // The player leaves the app for ten minutes; coming back runs them.
            var hp = knight.Hp;
            // While paused, the last visit is moved back ten minutes; resuming then runs those
            // minutes as a catch-up.
            UnityStandIn.PlayerLoop.Pause();
            var player = EntityModelRepository.GetPlayerEntityModel();
            player.LastUpdateDateTimeRxProperty.OnNext(player.LastUpdateDateTimeRxProperty.Value - TimeSpan.FromMinutes(10));
            UnityStandIn.PlayerLoop.Resume();
            UnityStandIn.PlayerLoop.Run(2.5f);
            Assert.Equal(IdleStateNow, RoomState);
            // Fetched again from the repository after the catch-up rather than reusing the earlier
            // reference.
            knight = RoomSave.Knight;
            Assert.Equal(CharacterEntityState.STAY_POWER_STONE, knight.State);
            // The 0.01 allows for float rounding: an hour heals fully, so ten minutes give at
            // least a sixth.
            Assert.True(knight.Hp >= hp + knight.MaxHP() / 6 - 0.01f, $"hp {hp} -> {knight.Hp} of {knight.MaxHP()}");

            Assert.True(UnityStandIn.Input.Click(RoomSceneComponentsController.Find().UiCanvasController.PowerStoneButton.gameObject));
            UnityStandIn.PlayerLoop.Run(0.2f);
            Assert.Equal(CharacterEntityState.STAY_POWER_STONE_OPEN, knight.State);
            // At full scale: shown outside the stone.
            Assert.Equal(Vector3.one, KnightObject().transform.localScale);

            DragKnight(WayOutPastEnemies());
            Assert.Equal(CharacterEntityState.IDLE, knight.State);
            Assert.NotEqual(MapType.POWER_STONE_MAP_POSITION_INDEX, knight.MapPositionIndexSubject);
        }

        // Enemies may have come while the player was away, and a knight dragged over one, or dropped nearest its place,
        // fights it: the first place of the room with no enemy that the knight (as big as an enemy) reaches without
        // touching one on the way, leaving aside any it already touches.
        private static Vector3 WayOutPastEnemies()
        {
            var from = KnightObject().transform.position;
            var map = EntityModelRepository.GetMapEntityModel();
            // Touching means within one unit on both axes.
            bool Touches(Vector3 at, MapPosition place) => Mathf.Abs(place.X - at.x) < 1f && Mathf.Abs(place.Y - at.y) < 1f;
            var enemies = map.GetEnemies().Select(e => map.GetMapType().GetPostionOrDefaultAt(e.MapPositionIndex))
                .Where(place => !Touches(from, place)).ToList();
            return map.GetMapType().Positions
                .Where(place => place.index != MapType.POWER_STONE_MAP_POSITION_INDEX && map.IsEmptyPosition(place.index))
                .Select(place => new Vector3(place.X, place.Y, 0f))
                .First(at => Enumerable.Range(0, 11).All(i => enemies.All(e => !Touches(Vector3.Lerp(from, at, i / 10f), e))));
        }

        private static GameObject EnemyObject(EnemyEntityModel enemy) =>
            GameObject.FindGameObjectsWithTag("Enemy")
                .Single(e => e.GetComponent<RoomSceneEnemyController>().entityModel.GetId() == enemy.GetId());

        // Puts an enemy of the given kind on a place of the room.
        private static void AddEnemy(EnemyMasterData kind, int position)
        {
            Assert.True(EntityModelRepository.GetMapEntityModel().AddEnemy(new EnemyEntity(kind) { MapPositionIndex = position }));
        }

        private static EnemyEntityModel Enemy(EnemyMasterData kind) =>
            EntityModelRepository.GetEnemyEntityModel(
                EntityModelRepository.GetMapEntityModel().GetEnemies().Single(e => e.EnemyTypeValue == kind.Value));

        // Job 2. Mike at level 1, with 25 HP left, is dragged onto a Harisen (100 HP, 100 exp, 50 coins): the drag
        // battle kills it at once; the 100 exp reach level 2's curve (Mike's Sit pose comes with it), and the level-up
        // dialog shows Mike in it; the Harisen leaves its coins on the floor, and the kill adds one to the boss meter.
        // Let go beside free places, he stands on them. Then he is dragged onto a Massage (900 HP, hits hard, takes no
        // drag battle): dropped where it stands, he fights it there and falls at 0 HP.
        [Fact]
        public void Battle_DraggedKnightKillsForExpLevelUpDialogAndMoney_ThenFallsAtZeroHp()
        {
            using (var server = GameServer.Start(port: 0))
            {
                RunSave(server, MakeSaveWithHurtKnightAndTwoEnemies, FightTwoEnemies);
            }
        }

        // Places of the Room: the knight's, the Harisen's just below it, the Massage's further down.
        private const int KnightPlace = 3, HarisenPlace = 7, MassagePlace = 8;

        private static void MakeSaveWithHurtKnightAndTwoEnemies()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                RoomSave.Knight.MapPositionIndexSubject = KnightPlace;
                // Exactly 25 HP left, at any level's maximum.
                RoomSave.Knight.Damage(RoomSave.Knight.MaxHP() - 25f);
                AddEnemy(EnemyMaster.Harisen, HarisenPlace);
                AddEnemy(EnemyMaster.Massage, MassagePlace);
            });
        }

        private static void FightTwoEnemies()
        {
            RoomSave.Enter();
            var harisen = Enemy(EnemyMaster.Harisen);
            var massage = Enemy(EnemyMaster.Massage);
            var meter = EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.Value;
            DragKnight(EnemyObject(harisen).transform.position);
            UnityStandIn.PlayerLoop.Run(0.5f);

            var knight = RoomSave.Knight;
            Assert.Equal(EnemyEntityState.DEAD, harisen.State);
            Assert.Equal(2, knight.Level);
            // Exactly the Harisen's 100 exp, which reaches level 2.
            Assert.Equal(100, knight.Exp);
            Assert.Equal(CharacterEntityState.LEVELUP, knight.State);
            // A kill adds one, compared to three decimal places.
            Assert.Equal(meter + 1, EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.Value, 3);
            // The meter's image rises from -26 (empty) to 30 (full, 50 in the Room).
            var meterImage = Object.FindObjectOfType<RoomSceneBossMeterController>().bossMeterImage;
            // The 56 units from −26 to 30 span the 50 of the meter; at 1 it is −26 + 56/50 =
            // −24.88.
            Assert.Equal(-26f + 56f * (meter + 1) / 50f, meterImage.transform.localPosition.y, 3);
            var drop = Assert.Single(EntityModelRepository.GetMapEntityModel().GetDropItems());
            Assert.Equal(50, drop.GetMoney());
            Assert.Equal(HarisenPlace, drop.GetMapPositionIndex());
            Assert.Single(GameObject.FindGameObjectsWithTag("DropItem"));

            // The dialog comes three seconds after the level-up.
            var dialog = RoomSceneComponentsController.FindRoomSceneUIPopupsController().LevelupDialogControllerGameObject
                .GetComponent<LevelupDialogController>();
            var shownPose = "Is" + CharacterPoseMaster.Find(CharacterPoseMasterType.Sit).PoseName;
            // Not yet shown. Before the last check come the two drags (0.2 s each), the Massage
            // drag, 1 s and 1.5 s: more than three seconds.
            Assert.False(dialog.CharacterImage.GetComponent<Animator>().GetBool(shownPose));

            // After the fight the knight's view still follows its place: let go beside a free place, twice, it stands
            // on that place.
            var places = EntityModelRepository.GetMapEntityModel().GetMapType();
            // Place 5, then back to 3, each let go 0.2 off the place; both must be free.
            foreach (var place in new[] { 5, 3 })
            {
                var at = places.GetPostionOrDefaultAt(place);
                DragKnight(new Vector3(at.X + 0.2f, at.Y - 0.2f, 0f));
                Assert.Equal(place, knight.MapPositionIndexSubject);
                Assert.Equal(new Vector3(at.X, at.Y, 0f), KnightObject().transform.position);
            }

            DragKnight(EnemyObject(massage).transform.position);
            UnityStandIn.PlayerLoop.Run(1f);
            Assert.Equal(CharacterEntityState.DEAD, knight.State);
            Assert.Equal(0f, knight.Hp);
            // Dropped where the Massage stands.
            Assert.Equal(MassagePlace, knight.MapPositionIndexSubject);
            Assert.True(KnightObject().GetComponent<RoomSceneCharacterController>().CharacterSprite
                .GetComponent<Animator>().GetBool("IsDead"));
            Assert.Equal(EnemyEntityState.IDLE, massage.State);
            // The Massage is hurt but survives and is idle again.
            Assert.True(massage.Hp < massage.MaxHP());

            UnityStandIn.PlayerLoop.Run(1.5f);
            Assert.True(dialog.gameObject.activeInHierarchy);
            Assert.True(dialog.CharacterImage.GetComponent<Animator>().GetBool(shownPose));
        }

        // Job 3. A full boss meter (50 of 50 in the Room) brings the Room's boss at the end of the catch-up, and the
        // meter starts again. The boss keeps the HP an earlier fight left it (100 of 1100). Mike dropped onto it (a boss
        // takes no drag battle) fights it where it stands; its defeat refills its HP and opens the next map, and the
        // god praises the player, then, at a tap, names the map that opened; the next start finds it open.
        [Fact]
        public void Boss_FullMeterBringsIt_DefeatOpensNextMapAndGodAnnouncesIt()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, MakeSaveWithFullBossMeter);
                AppStart.Run(server, dir, DefeatTheBoss);
                // A third start, so the opened map is read from what was saved.
                AppStart.Run(server, dir, ParkIsOpenOnTheNextStart);
            }
        }

        private static void ParkIsOpenOnTheNextStart()
        {
            // Opened by the boss's defeat in the earlier start.
            Assert.True(PlayerCoreEntityModel.Instance.IsOpenedMap(MapType.Room.NextMapValue.Value));
        }

        private static void MakeSaveWithFullBossMeter()
        {
            RoomSave.Make(TimeSpan.FromMinutes(1), level: 20, shape: () =>
            {
                // 50 is a full meter in the Room.
                EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.OnNext(50f);
                // 100 HP left of the boss's maximum, so Mike at level 20 can finish it.
                EntityModelRepository.GetMapEntityModel().BossHpRxProperty.OnNext(100f);
            });
        }

        private static void DefeatTheBoss()
        {
            RoomSave.Enter();
            var map = EntityModelRepository.GetMapEntityModel();
            var bossType = map.GetMapType().GetBossEnemeyType();
            var boss = EntityModelRepository.GetEnemyEntityModel(
                Assert.Single(map.GetEnemies(), e => e.EnemyTypeValue == bossType.Value));
            // The meter started again when the boss came.
            Assert.True(EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.Value < 1f);
            var next = map.GetMapType().NextMapValue.Value;
            Assert.False(PlayerCoreEntityModel.Instance.IsOpenedMap(next));

            DragKnight(EnemyObject(boss).transform.position);
            // The fight is given up to 10 s.
            for (var waited = 0f; boss.State != EnemyEntityState.DEAD && waited < 10f; waited += 0.5f)
            {
                UnityStandIn.PlayerLoop.Run(0.5f);
            }
            Assert.Equal(EnemyEntityState.DEAD, boss.State);
            Assert.True(PlayerCoreEntityModel.Instance.IsOpenedMap(next));
            // Its HP is refilled to the full maximum for the next time.
            Assert.Equal(bossType.MaxHp, map.BossHpRxProperty.Value);

            UnityStandIn.PlayerLoop.Run(1f);
            Assert.True(God.gameObject.activeInHierarchy);
            // His image slides in with its sound (seven seconds after he is shown).
            for (var waited = 0f; !GodSlideSoundPlaying && waited < 10f; waited += 0.1f)
            {
                UnityStandIn.PlayerLoop.Run(0.1f);
            }
            Assert.True(GodSlideSoundPlaying);
            Assert.StartsWith("おお！よくやったぞ！ボスこあくもんを退治できたようじゃ！", GodText);
            TapGod();
            Assert.Equal("そろそろ" + MapType.GetMapType(next).Name + "にいるこあくもんたちも退治できそうじゃ。メニューのマップから移動できるから移動してみるとよいぞ！", GodText);
        }

        // Bremen jumps at a knight's place and shoots at it on its intervals (5 s for a shot, 15 to 30 s for a jump)
        // only while it is idle: held in a fight it does neither, let go it does both.
        [Fact]
        public void Enemy_JumpsAndShootsOnlyWhileIdle()
        {
            using (var server = GameServer.Start(port: 0))
            {
                RunSave(server, MakeSaveWithBremen, WatchBremen);
            }
        }

        private static void MakeSaveWithBremen()
        {
            RoomSave.Make(TimeSpan.Zero, level: 20, shape: () => AddEnemy(EnemyMaster.Bremen, HarisenPlace));
        }

        // Runs the room for the seconds: did the enemy jump, did a bullet fly?
        private static (bool Jumped, bool Shot) Watch(GameObject enemy, float seconds)
        {
            var jumped = false;
            var shot = false;
            for (var waited = 0f; waited < seconds; waited += 0.1f)
            {
                UnityStandIn.PlayerLoop.Run(0.1f);
                jumped |= enemy.GetComponent<RoomSceneEnemyController>().IsJumping();
                shot |= Object.FindObjectOfType<RoomSceneEnemyBulletController>() != null;
            }
            return (jumped, shot);
        }

        private static void WatchBremen()
        {
            RoomSave.Enter();
            var bremen = Enemy(EnemyMaster.Bremen);
            var view = EnemyObject(bremen);
            // Held as in a fight. 31 s is longer than the longest jump interval (30 s) and the
            // shot interval (5 s), so an idle Bremen would have done both.
            bremen.State = EnemyEntityState.ACCEPT_ATTACKING;
            Assert.Equal((false, false), Watch(view, 31f));
            bremen.StopAttacking();
            Assert.Equal((true, true), Watch(view, 31f));
        }

        // The stay in the power stone counts from going in: opening the stone keeps it, also after the knight was set
        // idle while idle (a pose held twice).
        [Fact]
        public void PowerStone_OpeningKeepsTheStayTime_AfterAPoseHeldAgain()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // A single start: every check is made while the save is shaped, and the room is
                // never entered.
                AppStart.Run(server, dir, RestAfterHoldingAPoseAgain);
            }
        }

        private static void RestAfterHoldingAPoseAgain()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                var knight = RoomSave.Knight;
                // An onigiri first: a hungry knight holds no pose.
                var onigiri = ItemEntity.NewInstance(1);
                ItemModel.AddItem(onigiri);
                Assert.True(knight.AddItem(onigiri));
                // Reading twice holds the same pose a second time.
                Assert.True(knight.ReadBook());
                Assert.True(knight.ReadBook());
                knight.StayPowerStone();
                // 600 s counted since going in.
                knight.AdvanceSeconds(600f);
                knight.State = CharacterEntityState.STAY_POWER_STONE_OPEN;
                // Opening the stone keeps the 600 s, not starting again from zero.
                Assert.Equal(600f, knight.GetEntity().StateRunSeconds);
            });
        }

        // A knight on the Room's moving point (the Roomba, place 13) rides it: it is carried on the moving point's
        // spot, which starts moving two seconds after the loading; dragged off, the Roomba stops and the knight stands
        // on a place of its own.
        [Fact]
        public void MovingPoint_KnightOnItRidesIt_DraggedOffItStops()
        {
            using (var server = GameServer.Start(port: 0))
            {
                RunSave(server, MakeSaveWithKnightOnTheRoomba, RideTheRoomba);
            }
        }

        /// <summary>
        /// Single throws unless the Room has exactly one moving point.
        /// </summary>
        private static readonly MapPosition Roomba = MapType.Room.Positions.Single(p => p.IsMovingPoint);

        private static void MakeSaveWithKnightOnTheRoomba()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () => RoomSave.Knight.MapPositionIndexSubject = Roomba.index);
        }

        private static void RideTheRoomba()
        {
            RoomSave.Enter();
            // 2.5 s, past the two seconds after loading when the moving point starts.
            UnityStandIn.PlayerLoop.Run(2.5f);
            // Riding must log no exceptions or errors.
            Assert.DoesNotContain(UnityStandIn.Log.Entries, e => e.Type == LogType.Exception || e.Type == LogType.Error);
            var roomba = Assert.Single(GameObject.FindGameObjectsWithTag("MovingPoint"))
                .GetComponent<RoomSceneMovingPointController>();
            Assert.Equal(Roomba.index, roomba.GetMapPosition().index);
            // The knight's view is parented to the Roomba's character object, so it moves with it.
            Assert.Same(roomba.CharacterObj.transform, KnightObject().transform.parent);
            var moving = roomba.MovingPointObj.GetComponent<Animator>();
            Assert.True(moving.GetBool("Is" + Roomba.MovingAnimationName));

            DragKnight(new Vector3(0.3f, 0.8f, 0f));
            Assert.Equal(CharacterEntityState.IDLE, RoomSave.Knight.State);
            Assert.NotEqual(Roomba.index, RoomSave.Knight.MapPositionIndexSubject);
            // Dragged off, the knight is no longer parented to the Roomba.
            Assert.Null(KnightObject().transform.parent);
            Assert.False(moving.GetBool("Is" + Roomba.MovingAnimationName));
        }
    }
}
