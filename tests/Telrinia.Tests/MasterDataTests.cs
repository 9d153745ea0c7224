using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Telrinia.Tests
{
    public class MasterDataTests
    {
        // Job 1: the room's enemies are drawn by their odds from its own list, a spawn point is never the
        // power stone's (999), and the next map is the park.
        [Fact]
        public void Map_RoomDrawsItsOwnEnemiesAndPositionsAndLeadsToPark()
        {
            var room = MapType.GetMapType(MapMasterType.Room);

            // Not seeded here (only GameRun seeds), so the ranges allow for chance. At 0.77 of
            // 3000 about 2310 are expected, with a standard deviation near 23; the range is ±150.
            // At 0.2 about 600 are expected, with a deviation near 22; the range is ±120.
            var drawn = Enumerable.Range(0, 3000).Select(_ => EnemyMaster.Find(room.GetRandomEnemyType().Type)).ToList();
            var counts = drawn.GroupBy(x => x.EnemyMasterType).ToDictionary(g => g.Key, g => g.Count());
            // OrderBy sorts enums by value, so this array must follow the declaration order of
            // EnemyMasterType.
            Assert.Equal(new[] { EnemyMasterType.Harisen, EnemyMasterType.Takkyubin, EnemyMasterType.Rakugaki },
                counts.Keys.OrderBy(x => x).ToArray());
            Assert.InRange(counts[EnemyMasterType.Harisen], 2160, 2460); // odds 0.77
            Assert.InRange(counts[EnemyMasterType.Takkyubin], 480, 720); // odds 0.2

            // The 600 draws must reach every index 0 to 13 and nothing else; a 999 or any other
            // index makes the sets differ.
            var indexes = Enumerable.Range(0, 600).Select(_ => room.GetRandomPosition().index).Distinct().OrderBy(x => x);
            Assert.Equal(Enumerable.Range(0, 14), indexes);

            Assert.Equal(MapMasterType.Park, room.NextMapValue);
            Assert.Equal("公園", MapType.GetMapType(room.NextMapValue.Value).Name);
        }

        // The maps the player can reach (Room onwards through NextMapValue) all have spawn points, a power-stone
        // point and enemies; every enemy they spawn and every boss has master data (RoomEntityModel makes
        // `new EnemyEntity(EnemyMaster.Find(type))`).
        [Fact]
        public void Map_EveryReachableMapHasPositionsAndKnownEnemies()
        {
            var reached = new List<MapMasterType>();
            // The chain is followed until NextMapValue is null; maps that lead back to an earlier
            // one would never end this loop.
            for (MapMasterType? map = MapMasterType.Room; map.HasValue; map = MapType.GetMapType(map.Value).NextMapValue)
            {
                reached.Add(map.Value);
                var type = MapType.GetMapType(map.Value);
                // Each map needs one power-stone point and at least one ordinary spawn point.
                Assert.Contains(type.Positions, p => p.index == MapType.POWER_STONE_MAP_POSITION_INDEX);
                Assert.Contains(type.Positions, p => p.index != MapType.POWER_STONE_MAP_POSITION_INDEX);
                Assert.NotNull(type.GetBossEnemeyType());
                var enemies = Enumerable.Range(0, 500).Select(_ => type.GetRandomEnemyType()).ToList();
                Assert.All(enemies, e => Assert.NotNull(EnemyMaster.Find(e.Type)));
            }

            // Expected in chain order, starting at Room.
            Assert.Equal(new[]
            {
                MapMasterType.Room, MapMasterType.Park, MapMasterType.Spa, MapMasterType.SuperMarket,
                MapMasterType.Restaurant, MapMasterType.Zoo, MapMasterType.Ramen, MapMasterType.Aquarium
            }, reached);
        }

        // Job 2: an item bought in the shop is made from its table row.
        [Fact]
        public void Item_KaraageFromTheTable()
        {
            // Id 2 is the karaage row.
            var entity = ItemEntity.NewInstance(2);

            var type = entity.CachedItemType;
            Assert.Equal("からあげ", type.Name);
            Assert.Equal(ItemKindType.GOHAN, type.KindType);
            Assert.Equal(350, type.ShopPrice);
            Assert.Equal(ShopPriceType.MONEY, type.ShopPriceType);
            Assert.Equal(5f, type.AttackValue);
            Assert.Equal(0.1f, type.SearchValue);
            // 8 hours in seconds, 28800.
            Assert.Equal(8 * 60 * 60, entity.EffectiveDuration);
            Assert.Equal(9999999, entity.EffectiveCount);
            Assert.False(entity.IsPaiedItem());
        }

        // Items are found by id (First): ids must be unique, and an unknown id is an error, not a silent null.
        [Fact]
        public void Item_IdsAreUniqueAndUnknownIdFails()
        {
            var ids = ItemType.GetAll().Select(x => x.Value).ToList();
            Assert.Equal(38, ids.Count);
            Assert.Equal(ids.Count, ids.Distinct().Count());
            // 7 is not an id of the table; GetItemType throws instead of giving null.
            Assert.Throws<System.InvalidOperationException>(() => ItemType.GetItemType(7));
        }

        // Job 4: an enemy by id, as a map spawns it.
        [Fact]
        public void Enemy_DorodangoByIdAndTheEntityMadeFromIt()
        {
            var data = EnemyMaster.Find((int)EnemyMasterType.Dorodango);

            Assert.Equal("どろだんご", data.Name);
            Assert.Equal(200f, data.MaxHp);
            Assert.Equal(200, data.Exp);
            Assert.Equal(80, data.DropMoney);
            Assert.Equal(30, data.DropItemValue);
            Assert.Equal(0.1f, data.DropItemOdds);
            Assert.Equal("IsWaitingJump", data.AnimationName);
            Assert.False(data.EnemyAbilityMasterData.CanShotBullet);

            var entity = new EnemyEntity(data);
            // The entity keeps the type as its int value; Dorodango is 7.
            Assert.Equal(7, entity.EnemyTypeValue);
            // A new entity starts with Hp equal to MaxHp.
            Assert.Equal(200f, entity.Hp);
            Assert.Equal(EnemyEntityState.IDLE, entity.State);
        }

        // A boss keeps its abilities; a type without master data is not found.
        [Fact]
        public void Enemy_BossAbilitiesAndMissingType()
        {
            var spaBoss = MapType.GetMapType(MapMasterType.Spa).GetBossEnemeyType();
            Assert.Equal(EnemyMasterType.SpaEgg, spaBoss.EnemyMasterType);
            Assert.Equal(6100f, spaBoss.MaxHp);
            Assert.True(spaBoss.EnemyAbilityMasterData.CanShotBullet);
            Assert.Equal("egg", spaBoss.EnemyAbilityMasterData.ShutSpriteName);
            Assert.Equal(10f, spaBoss.EnemyAbilityMasterData.ShutIntervalSeconds);

            // Harisen9 is in the enum but has no row, and EnemyMaster.Find gives null rather than
            // throwing.
            Assert.Null(EnemyMaster.Find((int)EnemyMasterType.Harisen9));
        }

        // What an enemy drops (EnemyEntityModel.Dead: DropItemValue != 0 and a draw <= DropItemOdds) is an item of
        // the item table.
        [Fact]
        public void Enemy_EveryDropItemIsAnItem()
        {
            // The count pins the table at 45 rows; adding or removing one changes it.
            Assert.Equal(45, EnemyMaster.All.Count);
            // A DropItemValue of 0 means the enemy drops no item.
            foreach (var enemy in EnemyMaster.All.Where(x => x.DropItemValue != 0))
            {
                Assert.NotNull(ItemType.GetItemType(enemy.DropItemValue));
                // The lower bound rules out odds of 0, which would make the drop unreachable; at
                // 1, every draw is <= the odds.
                Assert.InRange(enemy.DropItemOdds, 0.0001f, 1f);
            }
        }

        // Job 5/6: Mike at level 12 strikes the park pose (MapLimited4, Park/Zoo) in the park and the spa pose
        // (MapLimited3, Spa/Aquarium) at the spa; the level-27 pose is not his yet. Pose names as HoldPose sets them.
        [Fact]
        public void Poses_MikeAtLevel12DependOnTheMap()
        {
            var mike = CharacterMaster.Find(CharacterMasterType.Mike);

            string[] Names(MapMasterType map) => mike.GetPoses(12, map).Select(p => CharacterPoseMaster.Find(p.Type).PoseName).ToArray();

            // The order is the order GetPoses returns: in the park MapLimited4 comes before Laugh,
            // at the spa MapLimited3 comes after it. Room gets neither.
            Assert.Equal(new[] { "QK", "Tokkun", "Iine", "Free5", "MapLimited4", "Laugh" }, Names(MapMasterType.Park));
            Assert.Equal(new[] { "QK", "Tokkun", "Iine", "Free5", "Laugh", "MapLimited3" }, Names(MapMasterType.Spa));
            Assert.Equal(new[] { "QK", "Tokkun", "Iine", "Free5", "Laugh" }, Names(MapMasterType.Room));
            // At level 1, Mike has no pose yet.
            Assert.Empty(mike.GetPoses(1, MapMasterType.Park));
        }

        // Every pose any knight can get has a name (HoldPose, CanUsePose, the pose box and the level-up dialog read
        // CharacterPoseMaster.Find(type).PoseName), names are distinct (Animator bool "Is" + name), and every pose
        // item names a pose of the table.
        [Fact]
        public void Poses_EveryPoseAKnightCanGetHasAName()
        {
            Assert.Equal(12, CharacterMaster.All.Count);
            var types = CharacterMaster.All.SelectMany(c => c.GetPoses()).Select(p => p.Type).Distinct().ToList();
            Assert.Contains(CharacterPoseMasterType.MapLimited1, types);
            Assert.Contains(CharacterPoseMasterType.MapLimited6, types);
            // ?. makes a missing row fail with the type's name as the message rather than a
            // NullReferenceException.
            Assert.All(types, t => Assert.False(string.IsNullOrEmpty(CharacterPoseMaster.Find(t)?.PoseName), t.ToString()));

            // Every enum value must have a row here, even one no knight reaches; a missing one
            // throws on PoseName.
            var allNames = System.Enum.GetValues(typeof(CharacterPoseMasterType)).Cast<CharacterPoseMasterType>()
                .Select(t => CharacterPoseMaster.Find(t).PoseName).ToList();
            Assert.Equal(allNames.Count, allNames.Distinct().Count());

            Assert.All(ItemType.GetPoseAll(), item => Assert.Contains(item.PoseName, allNames));
        }

        // Job 7: exp thresholds are cumulative (level 5 at 3000, level 6 at 4500, level 50 at 413000), as
        // CharacterEntityModel.AddExp / GetRemainingExpForNextLevel use them; level 50 is the top.
        [Fact]
        public void LevelCurve_KnightLevelsUpByCumulativeExp()
        {
            using (var dir = new DataDir())
            {
                // Runs in a fresh app start with its own data folder, so the knight starts from
                // clean statics.
                GameRun.Start(dir, LevelCurveScenario);
            }
        }

        private static void LevelCurveScenario()
        {
            var knight = new CharacterEntityModel(CharacterEntity.NewInstance(CharacterMasterType.Mike, 1));
            // Level 1 needs 100 exp for level 2.
            Assert.Equal(100, knight.GetRemainingExpForNextLevel());

            // 4000 is past level 5 (3000), and 500 remain for level 6 (4500).
            knight.AddExp(EnemyMaster.Kaizyu.Exp); // 4000
            Assert.Equal(5, knight.Level);
            Assert.Equal(500, knight.GetRemainingExpForNextLevel());

            // The total becomes 412999, one short of 413000, the threshold for level 50.
            knight.AddExp(413000 - 4000 - 1);
            Assert.Equal(49, knight.Level);
            Assert.Equal(1, knight.GetRemainingExpForNextLevel());

            // Exp past the top keeps the level at 50, with 0 remaining.
            knight.AddExp(1000000);
            Assert.Equal(50, knight.Level);
            Assert.Equal(0, knight.GetRemainingExpForNextLevel());
            // One row per level, 1 to 50.
            Assert.Equal(50, CharacterLevelDataList.GetData().Count);
        }
    }
}
