/*
 * Each test runs the game up to twice against one temporary data directory. A first run sets the
 * tutorial flag in PlayerPrefs, writes server data into the player core, rebuilds the entities and
 * changes them through the models, then calls SaveAllRequest(true). A second run over the same
 * directory reloads from disk and asserts on what came back. Each run must set the tutorial flag
 * and apply server data before ReConfigureEntities, because the entities are built from that
 * state. One test also corrupts save files between the two runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Telrinia.Tests
{
    public class SaveLoadTests
    {
        /// <summary>
        /// The knight ids are given to SetCharacters and then used to look up both knights after
        /// the reload; their listed order, Mike then Shiba, is also the order asserted for the
        /// core's id list.
        /// </summary>
        private const string MikeId = "knight-mike";
        private const string ShibaId = "knight-shiba";
        /// <summary>
        /// Ties paid item 501 to an item entity, so the tests can find that entity by id, remove it
        /// and check it after the reload.
        /// </summary>
        private const string PaidEntityId = "paid-entity-501";

        // A player who finished the tutorial has this in PlayerPrefs; without it EntityRepository hands out the
        // tutorial's canned entities.
        private static void FinishedTutorial()
        {
            PlayerPrefs.SetInt("TutorialCompleteStatus", (int)TutorialStatus.Finish);
            PlayerPrefs.Save();
        }

        // Job 11 as GameEntrySceneController does it: the server's knights, paid items, quests and gacha points
        // written into a freshly loaded core and saved whole.
        private static void ApplyServerData()
        {
            // Uses the writer that ignores the tutorial, so the server data reaches the real core
            // even though the tutorial flag is set separately.
            var writer = EntityRepository.GetPlayerCoreEntityWriterIgnoreTutorial();
            writer.SetCharacters(new List<PlayerCoreCharacter>
            {
                PlayerCoreCharacter.NewInstance(MikeId, CharacterMasterType.Mike, 7),
                PlayerCoreCharacter.NewInstance(ShibaId, CharacterMasterType.Shiba, 3)
            });
            writer.SetPaidItemMap(new Dictionary<int, PlayerCorePaidItem>
            {
                { 501, PlayerCorePaidItem.NewInstance(1040, false, PaidEntityId) },
                { 502, PlayerCorePaidItem.NewInstance(1040, true, "paid-entity-502") }
            });
            writer.AddResolvedQuestId(12, "quest_12.png");
            writer.AddResolvedQuestId(15, null);
            writer.SetGachaPoint(250);
            EntityRepository.ForceSavePlayerCoreEntityWithWriter(writer);
            // Each caller follows this with ApplicationModel.ReConfigureEntities, so the models
            // are rebuilt from the core that was just saved.
            ApplicationModel.Instance.NeedsReloadEntities = true;
        }

        // Jobs 8-11: the whole state saved by SaveAllRequest(true) is what the next app start loads.
        [Fact]
        public void SaveAll_WholeGameStateComesBackOnTheNextStart()
        {
            // Disposing the directory ends the test; both runs in between share its files.
            using (var dir = new DataDir())
            {
                GameRun.Start(dir, PlayAndSaveAll);
                GameRun.Start(dir, LoadAndCheckAll);
            }
        }

        private static void PlayAndSaveAll()
        {
            FinishedTutorial();
            ApplyServerData();
            // This must come after FinishedTutorial and ApplyServerData, or the models would be
            // built from the tutorial's canned entities or from an empty core.
            ApplicationModel.ReConfigureEntities();

            var player = EntityModelRepository.GetPlayerEntityModel();
            player.GodMoney = 1234;
            player.OpenNextMap();
            // 80.5 is checked twice after the reload, on the player entity and on this same
            // reactive property.
            player.PowerStoneHPRxProperty.OnNext(80.5f);

            var karaage = ItemEntity.NewInstance(2);
            ItemModel.AddItem(karaage);
            var onigiri = ItemEntity.NewInstance(1);
            ItemModel.AddItem(onigiri);
            var mike = EntityModelRepository.GetCharacterEntityModel(CharacterModel.FindWithId(MikeId));
            // Onigiri (type 1) moves to Mike and becomes his only item, while karaage (type 2)
            // stays with the player, as checked after the reload.
            Assert.True(mike.AddItem(onigiri));
            // Mike starts at level 7, and 700 exp leaves him there; the reload expects (7, 700).
            mike.AddExp(700);
            var shiba = EntityModelRepository.GetCharacterEntityModel(CharacterModel.FindWithId(ShibaId));
            shiba.AddExp(1600); // level 3 -> 4 (1500)

            Assert.True(EntityModelRepository.AddCharacterToMap(ShibaId));
            var map = EntityRepository.Instance.GetMapEntity();
            // No Hp is set here, so the 100f expected after the reload is the enemy's default.
            map.Enemies.Add(new EnemyEntity(EnemyMaster.Rakugaki) { MapPositionIndex = 5 });
            EntityModelRepository.GetBossMeterEntityModel().CountRxProperty.OnNext(17f);
            EntityModelRepository.GetEnemyMeterEntityModel().LevelRxProperty.OnNext(3);
            EntityModelRepository.GetLogEntityModel().AddKilledCount();
            EntityModelRepository.GetLogEntityModel().IncrementCharacterKilledCount(MikeId);

            DataStoreSingletonModel.SaveAllRequest(true);
        }

        private static void LoadAndCheckAll()
        {
            // The second run starts from what SaveAllRequest(true) wrote to disk, not from the
            // first run's in-memory state.
            ApplicationModel.ReConfigureEntities();
            var repo = EntityRepository.Instance;

            var core = PlayerCoreEntityAccessor.NewReader(repo.GetPlayerCoreEntity());
            Assert.Equal(1234, core.GetGodMoney());
            Assert.Equal(250, core.GetGachaPoint());
            // Sets have no fixed order, so both sides are sorted; OpenNextMap added Park next to
            // Room.
            Assert.Equal(new[] { MapMasterType.Room, MapMasterType.Park }, core.GetOpenedMapSetCopied().OrderBy(x => x));
            Assert.Equal(new[] { 12, 15 }, core.GetResolvedQuestSetCopied().OrderBy(x => x));
            // Quest 15 was added with a null file name, so only quest 12 has an entry in the photo
            // map.
            Assert.Equal("quest_12.png", Assert.Single(core.GetPhotoQuestIdToPhotographedFileNameMapCopied()).Value);
            var paid = core.GetPaidItemMapShallowCopied();
            Assert.Equal((1040, false, PaidEntityId), (paid[501].ItemId, paid[501].Consumed, paid[501].ItemEntityId));
            Assert.True(paid[502].Consumed);
            // 1600 exp lifts Shiba from level 3 to 4 (the existing note gives 1500 as the mark),
            // and the core's character entries show that new level, not the 3 from the server
            // data.
            Assert.Equal(new[] { (MikeId, CharacterMasterType.Mike, 7), (ShibaId, CharacterMasterType.Shiba, 4) },
                core.GetCharactersShallowCopied().Select(c => (c.CharacterEntityId, c.CharacterType, c.Level)));

            var items = repo.GetItemEntityList();
            // Worked example: onigiri gives 1, karaage gives 2, and paid item 501 gives 1040; 502
            // was already consumed, so it adds no entity and 1040 appears only once.
            Assert.Equal(new[] { 1, 2, 1040 }, items.Select(x => x.ItemTypeId).OrderBy(x => x));
            Assert.Equal(501, items.Single(x => x.Id == PaidEntityId).UserItemId);

            var knights = repo.GetCharacterEntityList();
            var mike = knights.Single(x => x.Id == MikeId);
            Assert.Equal((7, 700), (mike.Level, mike.Exp));
            // The item entity of type 1 is the onigiri given to Mike in the first run.
            Assert.Equal(items.Single(x => x.ItemTypeId == 1).Id, Assert.Single(mike.ItemIds));
            var shiba = knights.Single(x => x.Id == ShibaId);
            Assert.Equal((4, 1600), (shiba.Level, shiba.Exp));

            var map = repo.GetMapEntity();
            // Both ids are sorted before comparing; Shiba is on the map because AddCharacterToMap
            // returned true.
            Assert.Equal(new[] { MikeId, ShibaId }, map.CharacterIds.OrderBy(x => x));
            var enemy = Assert.Single(map.Enemies);
            Assert.Equal(((int)EnemyMasterType.Rakugaki, 5, 100f), (enemy.EnemyTypeValue, enemy.MapPositionIndex, enemy.Hp));

            // The meters are looked up by the current map's type, which is Room after the reload.
            Assert.Equal(17f, repo.GetMapBossMeterEntity(map.MapTypeValue).Count);
            Assert.Equal(3, repo.GetMapEnemyMeterEntity(map.MapTypeValue).Level);
            var log = repo.GetLogEntity();
            Assert.Equal(1, log.KilledCount);
            // Only Mike's kill was counted, so the log holds a single character entry with count
            // 1.
            Assert.Equal(1, Assert.Single(log.CharacterLog).KilledCount);

            var playerEntity = repo.GetPlayerEntity();
            Assert.Equal(80.5f, playerEntity.PowerStoneHp);
            // OpenNextMap only opened Park; the player's current map is still Room.
            Assert.Equal(MapMasterType.Room, playerEntity.MapTypeValue);
            Assert.Contains(items.Single(x => x.ItemTypeId == 2).Id, playerEntity.ItemIds);
            Assert.Equal(80.5f, EntityModelRepository.GetPlayerEntityModel().PowerStoneHPRxProperty.Value);
        }

        // Job 12: a free item used up leaves the core's item map, a paid one is flagged consumed; after the next
        // start neither is in the item list or in a knight's or the player's items.
        [Fact]
        public void Items_UsedItemsAreGoneAfterTheNextStart()
        {
            using (var dir = new DataDir())
            {
                GameRun.Start(dir, UseItemsAndSave);
                GameRun.Start(dir, CheckItemsGone);
            }
        }

        private static void UseItemsAndSave()
        {
            FinishedTutorial();
            ApplyServerData();
            ApplicationModel.ReConfigureEntities();
            var karaage = ItemEntity.NewInstance(2);
            ItemModel.AddItem(karaage);
            // Adding and then removing a free item should leave the core's item map empty.
            ItemModel.RemoveItem(karaage);
            // The paid item's entity is found by its id and removed; the core keeps entry 501 but
            // flags it as consumed.
            ItemModel.RemoveItem(EntityRepository.FindItemEntityOrNull(PaidEntityId));
            DataStoreSingletonModel.SaveAllRequest(true);
        }

        private static void CheckItemsGone()
        {
            ApplicationModel.ReConfigureEntities();
            var core = PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());
            Assert.Empty(core.GetItemMapShallowCopied());
            Assert.True(core.GetPaidItemMapShallowCopied()[501].Consumed);
            // 501 is now consumed and 502 was consumed by the server data, so no item entity
            // remains at all.
            Assert.Empty(EntityRepository.Instance.GetItemEntityList());
            Assert.Empty(EntityRepository.Instance.GetPlayerEntity().ItemIds);
        }

        // Job 8 on a first start (no save files): one level-1 Mike in the room, the room opened, defaults elsewhere.
        [Fact]
        public void FirstStart_DefaultsWithoutSaveFiles()
        {
            using (var dir = new DataDir())
            {
                GameRun.Start(dir, CheckFirstStart);
            }
        }

        private static void CheckFirstStart()
        {
            // No server data is applied, so the core and entities come only from the defaults used
            // when no save files exist.
            FinishedTutorial();
            ApplicationModel.ReConfigureEntities();
            var repo = EntityRepository.Instance;
            var core = PlayerCoreEntityAccessor.NewReader(repo.GetPlayerCoreEntity());
            var first = Assert.Single(core.GetCharactersShallowCopied());
            Assert.Equal((CharacterMasterType.Mike, 1), (first.CharacterType, first.Level));
            Assert.Equal(new[] { MapMasterType.Room }, core.GetOpenedMapSetCopied());
            Assert.Equal((0, 0), (core.GetGodMoney(), core.GetGachaPoint()));

            var knight = Assert.Single(repo.GetCharacterEntityList());
            Assert.Equal(first.CharacterEntityId, knight.Id);
            // The knight's HP is MaxHP(1) because the default knight is level 1.
            Assert.Equal(CharacterEntityModel.MaxHP(1), knight.Hp);
            var map = repo.GetMapEntity();
            Assert.Equal(new[] { knight.Id }, map.CharacterIds);
            Assert.Equal(MapType.Room.GetBossEnemeyType().MaxHp, map.BossHp);
            Assert.Equal(100f, repo.GetPlayerEntity().PowerStoneHp);
            Assert.Equal(1, repo.GetMapEnemyMeterEntity(map.MapTypeValue).Level);
            Assert.Equal(50f, repo.GetMapBossMeterEntity(map.MapTypeValue).CountMax);
        }

        // Job 8 during the tutorial: the canned tutorial entities are handed out but never saved.
        [Fact]
        public void Tutorial_CannedEntitiesAreNotSaved()
        {
            using (var dir = new DataDir())
            {
                GameRun.Start(dir, PlayTutorialAndSave);
                GameRun.Start(dir, CheckNothingOfTheTutorialKept);
            }
        }

        private static void PlayTutorialAndSave()
        {
            // With no tutorial flag set, ReConfigureEntities(true) hands out the canned tutorial
            // entities, checked by the tutorial character id.
            ApplicationModel.ReConfigureEntities(true);
            Assert.Equal(TutorialModel.TutorialCharacterEntityId, Assert.Single(EntityRepository.Instance.GetCharacterEntityList()).Id);
            DataStoreSingletonModel.SaveAllRequest(true);
        }

        private static void CheckNothingOfTheTutorialKept()
        {
            // In the second run the tutorial is finished, so the lone knight is built from scratch
            // and must not carry the tutorial id.
            FinishedTutorial();
            ApplicationModel.ReConfigureEntities();
            var knight = Assert.Single(EntityRepository.Instance.GetCharacterEntityList());
            Assert.NotEqual(TutorialModel.TutorialCharacterEntityId, knight.Id);
        }

        // Each player-core part is saved three times (_1, _2, _3): a first copy that is missing or unreadable is
        // read from the next one, and with the first two gone, from the third.
        [Fact]
        public void CoreCopies_MissingOrUnreadableFirstCopyIsReadFromTheNext()
        {
            using (var dir = new DataDir())
            {
                GameRun.Start(dir, SaveCore);

                var pcd = Path.Combine(dir.Path, "telrinia_ud", "pcd");
                // The files are checked before they are deleted or overwritten, so a later pass
                // cannot come from files that were never written.
                Assert.All(new[] { "GM1_1", "CL1_1", "GP1_1", "GP1_2" }, name => Assert.True(File.Exists(Path.Combine(pcd, "PCE_" + name))));
                // For the first file only copy _1 is deleted; for the second, copy _1 is
                // overwritten with text that is not a save; for the third, _1 is deleted and _2 is
                // overwritten, leaving only _3.
                File.Delete(Path.Combine(pcd, "PCE_GM1_1"));
                File.WriteAllText(Path.Combine(pcd, "PCE_CL1_1"), "not a save");
                File.Delete(Path.Combine(pcd, "PCE_GP1_1"));
                File.WriteAllText(Path.Combine(pcd, "PCE_GP1_2"), "not a save");

                // The second run never calls FinishedTutorial or ReConfigureEntities; it reads the
                // player core directly.
                GameRun.Start(dir, CheckCore);
            }
        }

        private static void SaveCore()
        {
            FinishedTutorial();
            ApplyServerData();
            ApplicationModel.ReConfigureEntities();
            EntityModelRepository.GetPlayerEntityModel().GodMoney = 1234;
            DataStoreSingletonModel.SaveAllRequest(true);
        }

        private static void CheckCore()
        {
            var core = PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());
            Assert.Equal(1234, core.GetGodMoney());
            Assert.Equal(250, core.GetGachaPoint());
            // The ids are compared unsorted, so the order written by SetCharacters, Mike then
            // Shiba, must survive the fallback reads.
            Assert.Equal(new[] { MikeId, ShibaId }, core.GetCharacterEntityIdsCopied());
        }
    }
}
