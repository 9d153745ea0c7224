/*
 * Holds a fixed table of enemy definitions: a static constructor builds one EnemyMasterData per
 * named field, with stats, an animation name, drop settings and an EnemyAbilityMasterData, then
 * gathers them into the All list that Find searches by integer value. Each EnemyMasterData works
 * out its Value, Name and Info on every read from its EnemyMasterType, through the extension
 * methods in EnemyMasterTypeMethods. Those methods map enum members to an int cast, a sprite
 * number, a display string or a description constant, and several members can share one result.
 * Find and All only reach the enum members that were given an entry here. The table is built once,
 * on first use of EnemyMaster, and every caller shares the same entry objects.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// Static registry that callers reach either through a named field or through All and Find.
    /// There is no way to add or remove entries at run time.
    /// </summary>
    public static class EnemyMaster
    {
        /// <summary>
        /// Each of these fields is assigned exactly once, in the static constructor. Because they
        /// are static readonly, a caller can never swap in a different EnemyMasterData, but the
        /// EnemyAbilityMasterData inside an entry is still a public, writable field.
        /// </summary>
        public static readonly EnemyMasterData Harisen;
        public static readonly EnemyMasterData Takkyubin;
        public static readonly EnemyMasterData Rakugaki;
        public static readonly EnemyMasterData Kaizyu;
        public static readonly EnemyMasterData Harisen2;
        public static readonly EnemyMasterData Dorodango;
        public static readonly EnemyMasterData Jogging;
        public static readonly EnemyMasterData Sanpo;
        public static readonly EnemyMasterData KickBike;
        public static readonly EnemyMasterData Harisen3;
        public static readonly EnemyMasterData Jogging2;
        public static readonly EnemyMasterData PingPong;
        public static readonly EnemyMasterData Swim;
        public static readonly EnemyMasterData Massage;
        public static readonly EnemyMasterData SpaEgg;
        public static readonly EnemyMasterData Harisen4;
        public static readonly EnemyMasterData Tomato;
        public static readonly EnemyMasterData Cart;
        public static readonly EnemyMasterData Chococornet;
        public static readonly EnemyMasterData Discount;
        public static readonly EnemyMasterData Harisen5;
        public static readonly EnemyMasterData Tomato2;
        public static readonly EnemyMasterData Painage;
        public static readonly EnemyMasterData HamburgLunch;
        public static readonly EnemyMasterData DrinkBar;
        public static readonly EnemyMasterData ChefTower;
        public static readonly EnemyMasterData Harisen6;
        public static readonly EnemyMasterData Jogging3;
        public static readonly EnemyMasterData Sanpo2;
        public static readonly EnemyMasterData Monkey;
        public static readonly EnemyMasterData Panda;
        public static readonly EnemyMasterData Kappa;
        public static readonly EnemyMasterData Bremen;
        public static readonly EnemyMasterData Harisen7;
        public static readonly EnemyMasterData Yugiri;
        public static readonly EnemyMasterData Nicomi;
        public static readonly EnemyMasterData RamenDiver;
        public static readonly EnemyMasterData RamenManagers;
        public static readonly EnemyMasterData Harisen8;
        public static readonly EnemyMasterData Swim2;
        public static readonly EnemyMasterData Chinanago;
        public static readonly EnemyMasterData Penguin;
        public static readonly EnemyMasterData Urashima;
        public static readonly EnemyMasterData Jinbei;
        public static readonly EnemyMasterData Ueki;

        /// <summary>
        /// The list of entries that Find searches, built in the static constructor after all the
        /// fields above. Its order follows families such as all Harisen variants first, not the
        /// order the fields are declared in, and Find returns the first match in this order.
        /// </summary>
        public static readonly List<EnemyMasterData> All;

        /// <summary>
        /// Runs once, before the first access to any member of EnemyMaster. Every field must be
        /// assigned before the All initializer below runs, because that initializer reads the
        /// fields at that moment, and any field still unassigned would go into the list as null.
        /// </summary>
        static EnemyMaster()
        {
            // Arguments bind in constructor order (type, maxHp, exp, attackPower, inHomeSeconds,
            // attackStonePower, animationName, acceptDraggingBattle, dropMoney, dropItemValue,
            // dropItemOdds), so exp comes before attackPower. Here MaxHp = 100, Exp = 100,
            // AttackPower = 0.0167, InHomeSeconds = 3000, AttackStonePower = 0.0002, AnimationName
            // = "IsWaitingJump", AcceptDraggingBattle = true, DropMoney = 50, DropItemValue = 0,
            // DropItemOdds = 0.
            Harisen = new EnemyMasterData(EnemyMasterType.Harisen, 100, 100, 0.0167f, 3000, 0.0002f, "IsWaitingJump", true, 50, 0, 0);
            // The second number is Exp (200), not AttackPower, so this entry differs from Harisen
            // in Exp, AttackPower (0.033), animation and DropMoney (70).
            Takkyubin = new EnemyMasterData(EnemyMasterType.Takkyubin, 100, 200, 0.033f, 3000, 0.0002f, "IsSlide", true, 70, 0, 0);
            // Drops no money but gives DropItemValue 50 with DropItemOdds 1, and uses the shorter
            // InHomeSeconds of 900.
            Rakugaki = new EnemyMasterData(EnemyMasterType.Rakugaki, 100, 100, 0.0167f, 900, 0.0002f, "IsPurupuru", true, 0, 50, 1);
            // First entry built with AcceptDraggingBattle false. Every entry built with false
            // passes DropMoney 0 and DropItemOdds 1, and uses an InHomeSeconds of 900 or 600
            // rather than 3000.
            Kaizyu = new EnemyMasterData(EnemyMasterType.Kaizyu, 1100, 4000, 0.167f, 600, 0.0002f, "IsHeavyJump", false, 0, 101, 1);
            Harisen2 = new EnemyMasterData(EnemyMasterType.Harisen2, 200, 200, 0.033f, 3000, 0.0002f, "IsWaitingJump", true, 80, 0, 0);
            Dorodango = new EnemyMasterData(EnemyMasterType.Dorodango, 200, 200, 0.033f, 3000, 0.0002f, "IsWaitingJump", true, 80, 30, 0.1f);
            Jogging = new EnemyMasterData(EnemyMasterType.Jogging, 200, 300, 0.067f, 3000, 0.0002f, "IsJog", true, 160, 50, 0.1f);
            // Like Rakugaki, this has AcceptDraggingBattle true yet DropMoney 0 and DropItemOdds
            // 1, so the 0 / 1 drop pattern is not limited to entries with the flag false.
            Sanpo = new EnemyMasterData(EnemyMasterType.Sanpo, 200, 200, 0.033f, 900, 0.0002f, "IsIdle", true, 0, 51, 1);
            KickBike = new EnemyMasterData(EnemyMasterType.KickBike, 4000, 6000, 0.534f, 600, 0.0002f, "IsSlideLoop", false, 0, 101, 1);
            Harisen3 = new EnemyMasterData(EnemyMasterType.Harisen3, 300, 300, 0.104f, 3000, 0.0003f, "IsWaitingJump", true, 140, 0, 0);
            Jogging2 = new EnemyMasterData(EnemyMasterType.Jogging2, 400, 400, 0.15f, 3000, 0.0003f, "IsJog", true, 250, 51, 0.1f);
            PingPong = new EnemyMasterData(EnemyMasterType.PingPong, 300, 300, 0.104f, 3000, 0.0003f, "IsWaitingJump", true, 140, 60, 0.02f);
            Swim = new EnemyMasterData(EnemyMasterType.Swim, 600, 500, 0.25f, 3000, 0.0003f, "IsSlide", true, 300, 0, 0);
            Massage = new EnemyMasterData(EnemyMasterType.Massage, 900, 2500, 0.504f, 900, 0.0003f, "IsVibration", false, 0, 60, 1);
            // First entry given a non-default ability block. The object initializer overrides only
            // the shooting properties, so CanJumpAttack stays false and JumpAttackIntervalSeconds
            // stays 0 from the EnemyAbilityMasterData constructor. Values: MaxHp 6100, Exp 8000,
            // AttackPower 1, with ShutCount 1, ShutPower 30 and ShutIntervalSeconds 10.
            SpaEgg = new EnemyMasterData(EnemyMasterType.SpaEgg, 6100, 8000, 1, 600, 0.0003f, "IsHeavyJump", false, 0, 101, 1, new EnemyAbilityMasterData
            {
                CanShotBullet = true,
                ShutCount = 1,
                ShutPower = 30,
                ShutSpriteName = "egg",
                ShutIntervalSeconds = 10,
            });
            // Harisen4 and Tomato pass identical numbers and animation, so only the
            // EnemyMasterType tells them apart. Their Value, Name, Info and sprite number come
            // from that type alone.
            Harisen4 = new EnemyMasterData(EnemyMasterType.Harisen4, 225, 200, 0.15f, 3000, 0.0002f, "IsWaitingJump", true, 80, 20, 0.02f);
            Tomato = new EnemyMasterData(EnemyMasterType.Tomato, 225, 200, 0.15f, 3000, 0.0002f, "IsWaitingJump", true, 80, 20, 0.02f);
            Cart = new EnemyMasterData(EnemyMasterType.Cart, 350, 400, 0.2f, 3000, 0.0002f, "IsSlide", true, 140, 21, 0.02f);
            Chococornet = new EnemyMasterData(EnemyMasterType.Chococornet, 1000, 3500, 0.55f, 900, 0.0002f, "IsPurupuru", false, 0, 22, 1);
            // Same shooting setup as SpaEgg except ShutSpriteName "seal" and a shorter
            // ShutIntervalSeconds of 5.
            Discount = new EnemyMasterData(EnemyMasterType.Discount, 8000, 10000, 1.586f, 600, 0.0002f, "IsHeavyJump", false, 0, 61, 1, new EnemyAbilityMasterData
            {
                CanShotBullet = true,
                ShutCount = 1,
                ShutPower = 30,
                ShutSpriteName = "seal",
                ShutIntervalSeconds = 5,
            });
            // Harisen5, Tomato2 and Painage share all stats (MaxHp 620, Exp 500, AttackPower
            // 0.206), and differ only in DropItemValue (52, 11, 21) and, for Painage, the
            // "IsThrow" animation.
            Harisen5 = new EnemyMasterData(EnemyMasterType.Harisen5, 620, 500, 0.206f, 3000, 0.0003f, "IsWaitingJump", true, 200, 52, 0.05f);
            Tomato2 = new EnemyMasterData(EnemyMasterType.Tomato2, 620, 500, 0.206f, 3000, 0.0003f, "IsWaitingJump", true, 200, 11, 0.05f);
            Painage = new EnemyMasterData(EnemyMasterType.Painage, 620, 500, 0.206f, 3000, 0.0003f, "IsThrow", true, 200, 21, 0.05f);
            HamburgLunch = new EnemyMasterData(EnemyMasterType.HamburgLunch, 1240, 900, 0.5f, 3000, 0.0003f, "IsPurupuru", true, 1000, 12, 0.1f);
            DrinkBar = new EnemyMasterData(EnemyMasterType.DrinkBar, 2000, 5000, 0.9f, 900, 0.0003f, "IsVibration", false, 0, 53, 1f);
            // First entry that sets both abilities: shooting with ShutPower 100 every
            // ShutIntervalSeconds 10, plus CanJumpAttack with JumpAttackIntervalSeconds 30. Any
            // property left out of the initializer keeps the default from the
            // EnemyAbilityMasterData constructor.
            ChefTower = new EnemyMasterData(EnemyMasterType.ChefTower, 9500, 12000, 2.6f, 600, 0.0003f, "IsHeavyJump", false, 0, 62, 1f, new EnemyAbilityMasterData
            {
                CanShotBullet = true,
                ShutCount = 1,
                ShutPower = 100,
                ShutSpriteName = "source",
                ShutIntervalSeconds = 10,

                CanJumpAttack = true,
                JumpAttackIntervalSeconds = 30,
            });
            Harisen6 = new EnemyMasterData(EnemyMasterType.Harisen6, 810, 600, 0.27f, 3000, 0.0003f, "IsWaitingJump", true, 230, 0, 0);
            Jogging3 = new EnemyMasterData(EnemyMasterType.Jogging3, 1000, 700, 0.4f, 3000, 0.0003f, "IsJog", true, 360, 53, 0.1f);
            Sanpo2 = new EnemyMasterData(EnemyMasterType.Sanpo2, 810, 600, 0.27f, 3000, 0.0003f, "IsIdle", true, 230, 0, 0);
            Monkey = new EnemyMasterData(EnemyMasterType.Monkey, 810, 600, 0.27f, 3000, 0.0003f, "IsThrow", true, 230, 0, 0);
            Panda = new EnemyMasterData(EnemyMasterType.Panda, 1600, 1500, 0.6f, 3000, 0.0003f, "IsWaitingJump", true, 1000, 61, 0.1f);
            Kappa = new EnemyMasterData(EnemyMasterType.Kappa, 5000, 6000, 1.5f, 900, 0.0003f, "IsPurupuru", false, 0, 62, 1f);
            // Shoots two at a time (ShutCount 2, ShutPower 30, interval 5) and also jump-attacks
            // every 30 seconds by the same interval setting as ChefTower.
            Bremen = new EnemyMasterData(EnemyMasterType.Bremen, 12000, 14000, 3, 600, 0.0003f, "IsHeavyJump", false, 0, 101, 1, new EnemyAbilityMasterData
            {
                CanShotBullet = true,
                ShutCount = 2,
                ShutPower = 30,
                ShutSpriteName = "onpu",
                ShutIntervalSeconds = 5,

                CanJumpAttack = true,
                JumpAttackIntervalSeconds = 30,
            });
            Harisen7 = new EnemyMasterData(EnemyMasterType.Harisen7, 1000, 700, 0.4f, 3000, 0.0003f, "IsWaitingJump", true, 260, 50, 0.05f);
            Yugiri = new EnemyMasterData(EnemyMasterType.Yugiri, 1000, 700, 0.4f, 3000, 0.0003f, "IsRolling", true, 260, 51, 0.05f);
            Nicomi = new EnemyMasterData(EnemyMasterType.Nicomi, 1500, 1000, 0.6f, 3000, 0.0003f, "IsIdle", true, 500, 52, 0.05f);
            RamenDiver = new EnemyMasterData(EnemyMasterType.RamenDiver, 1000, 700, 0.4f, 3000, 0.0003f, "IsPurupuru", true, 260, 53, 1);
            // Uses AttackStonePower 0.0011, well above the 0.0002 or 0.0003 that the other entries
            // pass. ShutCount is 3 and ShutPower 70.
            RamenManagers = new EnemyMasterData(EnemyMasterType.RamenManagers, 14500, 16000, 4, 600, 0.0011f, "IsHeavyJump", false, 0, 54, 1, new EnemyAbilityMasterData
            {
                CanShotBullet = true,
                ShutCount = 3,
                ShutPower = 70,
                ShutSpriteName = "yugiri",
                ShutIntervalSeconds = 10,
            });
            Harisen8 = new EnemyMasterData(EnemyMasterType.Harisen8, 1200, 800, 0.4f, 3000, 0.0003f, "IsWaitingJump", true, 290, 0, 0);
            // Unlike Swim, this variant drops no money and has DropItemValue 101 with DropItemOdds
            // 1, even though AcceptDraggingBattle is true.
            Swim2 = new EnemyMasterData(EnemyMasterType.Swim2, 1200, 800, 0.4f, 3000, 0.0003f, "IsSlide", true, 0, 101, 1);
            Chinanago = new EnemyMasterData(EnemyMasterType.Chinanago, 1200, 800, 0.4f, 3000, 0.0003f, "IsPurupuru", true, 290, 53, 0.05f);
            Penguin = new EnemyMasterData(EnemyMasterType.Penguin, 1600, 1200, 0.6f, 3000, 0.0003f, "IsWaitingJump", true, 600, 60, 0.1f);
            // Urashima and Jinbei are built with the flag false and no ability block, so their
            // EnemyAbilityMasterData is the all-default instance made by the constructor.
            Urashima = new EnemyMasterData(EnemyMasterType.Urashima, 7500, 8000, 2, 900, 0.0003f, "IsFuwafuwa", false, 0, 63, 1);
            Jinbei = new EnemyMasterData(EnemyMasterType.Jinbei, 25000, 18000, 4.5f, 600, 0.0003f, "IsHeavyJump", false, 0, 63, 1);
            // Has the longest InHomeSeconds in the table (7200) and an AttackStonePower of
            // 0.00037. GetInfo returns an empty string for this type rather than a description
            // constant.
            Ueki = new EnemyMasterData(EnemyMasterType.Ueki, 100, 100, 0.0167f, 7200, 0.00037f, "IsWaitingJump", true, 100, 0, 0f);

            // Lists all 45 fields assigned above, each once. An entry added later is only found by
            // Find if it is also listed here.
            All = new List<EnemyMasterData>()
            {
                Harisen,
                Harisen2,
                Harisen3,
                Harisen4,
                Harisen5,
                Harisen6,
                Harisen7,
                Harisen8,
                Takkyubin,
                Ueki,
                Rakugaki,
                Kaizyu,
                Sanpo,
                Sanpo2,
                Dorodango,
                Jogging,
                Jogging2,
                Jogging3,
                KickBike,
                PingPong,
                Swim,
                Swim2,
                Massage,
                SpaEgg,
                Cart,
                Tomato,
                Tomato2,
                Chococornet,
                Discount,
                Painage,
                HamburgLunch,
                DrinkBar,
                ChefTower,
                Monkey,
                Panda,
                Kappa,
                Bremen,
                Yugiri,
                Nicomi,
                RamenDiver,
                RamenManagers,
                Chinanago,
                Penguin,
                Urashima,
                Jinbei
            };
        }

        /// <summary>
        /// Returns the first entry whose Value (the int cast of its EnemyMasterType) equals the
        /// argument, scanning All in order. List.Find returns null when nothing matches, so callers
        /// must handle null for any value whose enum member has no entry. For example,
        /// Find((int)EnemyMasterType.Harisen2) returns the Harisen2 field.
        /// </summary>
        public static EnemyMasterData Find(int value)
        {
            return All.Find(x => x.Value == value);
        }
    }

    /// <summary>
    /// Optional per-enemy behaviours, grouped as a jump attack and a bullet shot. Every property
    /// has a public setter, and the instance is shared through the static table, so writing to it
    /// changes that enemy for every later reader.
    /// </summary>
    public class EnemyAbilityMasterData
    {
        /// <summary>
        /// Sets every property to its off or empty value. The table relies on this, because its
        /// object initializers set only the properties they need and leave the rest at these
        /// defaults.
        /// </summary>
        public EnemyAbilityMasterData()
        {
            CanJumpAttack = false;
            JumpAttackIntervalSeconds = 0f;

            CanShotBullet = false;
            ShutCount = 0;
            ShutPower = 0f;
            ShutSpriteName = string.Empty;
            ShutIntervalSeconds = 0f;
        }

        /// <summary>
        /// JumpAttackIntervalSeconds is paired with CanJumpAttack. In the table it is set to 30
        /// only where CanJumpAttack is true.
        /// </summary>
        public bool CanJumpAttack { get; set; }
        public float JumpAttackIntervalSeconds { get; set; }

        /// <summary>
        /// The Shut properties are paired with CanShotBullet. Entries without shooting keep
        /// ShutCount 0, ShutPower 0 and an empty ShutSpriteName.
        /// </summary>
        public bool CanShotBullet { get; set; }
        public int ShutCount { get; set; }
        public float ShutPower { get; set; }
        public string ShutSpriteName { get; set; }
        public float ShutIntervalSeconds { get; set; }
    }

    /// <summary>
    /// One immutable row of enemy stats, keyed by its EnemyMasterType. Only EnemyAbilityMasterData
    /// is a non-readonly field, so every other value is fixed once the constructor has run.
    /// </summary>
    public class EnemyMasterData
    {
        public readonly EnemyMasterType EnemyMasterType;
        public readonly float MaxHp;
        public readonly float AttackPower;
        public readonly float InHomeSeconds;
        public readonly float AttackStonePower;
        public readonly int Exp;
        public readonly string AnimationName;

        public readonly bool AcceptDraggingBattle;
        public readonly int DropMoney;
        public readonly float DropItemOdds;
        public readonly int DropItemValue;
        /// <summary>
        /// Always non-null right after construction, because the constructor substitutes a default
        /// instance for null. It is a plain public field, though, so other code can still reassign
        /// it.
        /// </summary>
        public EnemyAbilityMasterData EnemyAbilityMasterData;

        /// <summary>
        /// Copies each argument into its readonly field. The parameter order differs from the field
        /// order: exp comes third, before attackPower, and dropItemValue comes before dropItemOdds,
        /// so positional calls must follow this signature and not the field list.
        /// </summary>
        public EnemyMasterData(EnemyMasterType enemyMasterType, float maxHp, int exp, float attackPower, float inHomeSeconds, float attackStonePower, string animationName, bool acceptDraggingBattle, int dropMoney, int dropItemValue, float dropItemOdds, EnemyAbilityMasterData enemyAbilityMasterData = null)
        {
            EnemyMasterType = enemyMasterType;
            MaxHp = maxHp;
            AttackPower = attackPower;
            InHomeSeconds = inHomeSeconds;
            AttackStonePower = attackStonePower;
            Exp = exp;
            AnimationName = animationName;

            AcceptDraggingBattle = acceptDraggingBattle;
            DropMoney = dropMoney;
            DropItemValue = dropItemValue;
            DropItemOdds = dropItemOdds;
            // A missing ability block becomes a fresh all-default EnemyAbilityMasterData, so
            // readers can test CanShotBullet or CanJumpAttack without a null check. Each such
            // entry gets its own instance.
            if (enemyAbilityMasterData == null)
            {
                enemyAbilityMasterData = new EnemyAbilityMasterData();
            }
            EnemyAbilityMasterData = enemyAbilityMasterData;
        }

        /// <summary>
        /// These are computed on every read, not stored. They go through the EnemyMasterTypeMethods
        /// extensions, so editing a switch there changes what every existing entry reports.
        /// </summary>
        public int Value => EnemyMasterType.GetValue();
        public string Name => EnemyMasterType.GetName();
        public string Info => EnemyMasterType.GetInfo();
    }

    /// <summary>
    /// Maps EnemyMasterType members to an int, a sprite number, a display name and a description.
    /// The last three use switches in which variants of one family fall through to a shared result.
    /// </summary>
    public static class EnemyMasterTypeMethods
    {
        /// <summary>
        /// Plain int cast of the enum member. EnemyMasterData.Value and EnemyMaster.Find both rely
        /// on this number to identify an entry.
        /// </summary>
        public static int GetValue(this EnemyMasterType enemyMasterType)
        {
            return (int)enemyMasterType;
        }

        /// <summary>
        /// Groups variants onto one sprite number. For example, Harisen through Harisen9 all give
        /// 1, and Kaizyu and Kaizyu2 both give 5. The numbers follow the case order except for
        /// Ueki, which gives 4, and Rakugaki, which gives 3.
        /// </summary>
        public static int GetSpriteValue(this EnemyMasterType enemyMasterType)
        {
            switch (enemyMasterType)
            {
                case EnemyMasterType.Harisen:
                case EnemyMasterType.Harisen2:
                case EnemyMasterType.Harisen3:
                case EnemyMasterType.Harisen4:
                case EnemyMasterType.Harisen5:
                case EnemyMasterType.Harisen6:
                case EnemyMasterType.Harisen7:
                case EnemyMasterType.Harisen8:
                case EnemyMasterType.Harisen9:
                    return 1;
                case EnemyMasterType.Takkyubin:
                    return 2;
                case EnemyMasterType.Ueki:
                    return 4;
                case EnemyMasterType.Rakugaki:
                    return 3;
                case EnemyMasterType.Kaizyu:
                case EnemyMasterType.Kaizyu2:
                    return 5;
                case EnemyMasterType.Sanpo:
                case EnemyMasterType.Sanpo2:
                    return 6;
                case EnemyMasterType.Dorodango:
                    return 7;
                case EnemyMasterType.Jogging:
                case EnemyMasterType.Jogging2:
                case EnemyMasterType.Jogging3:
                case EnemyMasterType.Jogging4:
                    return 8;
                case EnemyMasterType.KickBike:
                    return 9;
                case EnemyMasterType.Massage:
                    return 10;
                case EnemyMasterType.Swim:
                case EnemyMasterType.Swim2:
                    return 11;
                case EnemyMasterType.PingPong:
                case EnemyMasterType.PingPong2:
                    return 12;
                case EnemyMasterType.SpaEgg:
                    return 13;
                case EnemyMasterType.Cart:
                    return 14;
                case EnemyMasterType.Tomato:
                case EnemyMasterType.Tomato2:
                case EnemyMasterType.Tomato3:
                    return 15;
                case EnemyMasterType.Chococornet:
                    return 16;
                case EnemyMasterType.Discount:
                    return 17;
                case EnemyMasterType.Painage:
                    return 18;
                case EnemyMasterType.DrinkBar:
                    return 19;
                case EnemyMasterType.HamburgLunch:
                case EnemyMasterType.HamburgLunch2:
                    return 20;
                case EnemyMasterType.ChefTower:
                    return 21;
                case EnemyMasterType.Monkey:
                    return 22;
                case EnemyMasterType.Panda:
                case EnemyMasterType.Panda2:
                    return 23;
                case EnemyMasterType.Kappa:
                    return 24;
                case EnemyMasterType.Bremen:
                    return 25;
                case EnemyMasterType.Yugiri:
                case EnemyMasterType.Yugiri2:
                    return 26;
                case EnemyMasterType.Nicomi:
                    return 27;
                case EnemyMasterType.RamenDiver:
                    return 28;
                case EnemyMasterType.RamenManagers:
                    return 29;
                case EnemyMasterType.Chinanago:
                    return 30;
                case EnemyMasterType.Urashima:
                    return 31;
                case EnemyMasterType.Penguin:
                case EnemyMasterType.Penguin2:
                    return 32;
                case EnemyMasterType.Jinbei:
                    return 33;
            }

            // Reached only for a member with no case above. It calls AssertUtils.Failure, then
            // still returns 1, so the caller gets the Harisen family's sprite number rather than
            // an error value.
            AssertUtils.Failure("EnemyMasterTypeMethods GetSpriteName");
            return 1;
        }

        /// <summary>
        /// Returns the display name for a member. Variants fall through to one shared string, so
        /// Jogging through Jogging4 all show the same name.
        /// </summary>
        public static string GetName(this EnemyMasterType enemyMasterType)
        {
            switch (enemyMasterType)
            {
                case EnemyMasterType.Harisen:
                case EnemyMasterType.Harisen2:
                case EnemyMasterType.Harisen3:
                case EnemyMasterType.Harisen4:
                case EnemyMasterType.Harisen5:
                case EnemyMasterType.Harisen6:
                case EnemyMasterType.Harisen7:
                case EnemyMasterType.Harisen8:
                case EnemyMasterType.Harisen9:
                    return "はりせん";
                case EnemyMasterType.Takkyubin:
                    return "はいたつ";
                case EnemyMasterType.Ueki:
                    return "うえきばち";
                case EnemyMasterType.Rakugaki:
                    return "らくがき";
                case EnemyMasterType.Kaizyu:
                case EnemyMasterType.Kaizyu2:
                    return "かいじゅう";
                case EnemyMasterType.Sanpo:
                case EnemyMasterType.Sanpo2:
                    return "いぬのさんぽ";
                case EnemyMasterType.Dorodango:
                    return "どろだんご";
                case EnemyMasterType.Jogging:
                case EnemyMasterType.Jogging2:
                case EnemyMasterType.Jogging3:
                case EnemyMasterType.Jogging4:
                    return "じょぎんぐ";
                case EnemyMasterType.KickBike:
                    return "きっくばいくさーかす";
                case EnemyMasterType.Massage:
                    return "まっさーじ";
                case EnemyMasterType.Swim:
                case EnemyMasterType.Swim2:
                    return "およぐ";
                case EnemyMasterType.PingPong:
                case EnemyMasterType.PingPong2:
                    return "ぴんぽん";
                case EnemyMasterType.SpaEgg:
                    return "おんせんたまごばずーか";
                case EnemyMasterType.Cart:
                    return "かーと";
                case EnemyMasterType.Tomato:
                case EnemyMasterType.Tomato2:
                case EnemyMasterType.Tomato3:
                    return "とまと";
                case EnemyMasterType.Chococornet:
                    return "ちょこころね";
                case EnemyMasterType.Discount:
                    return "１０割引";
                case EnemyMasterType.Painage:
                    return "パイなげ";
                case EnemyMasterType.DrinkBar:
                    return "どりんくばー";
                case EnemyMasterType.HamburgLunch:
                case EnemyMasterType.HamburgLunch2:
                    return "はんばーぐえびふらい";
                case EnemyMasterType.ChefTower:
                    return "シェフズタワー";
                case EnemyMasterType.Monkey:
                    return "さる";
                case EnemyMasterType.Panda:
                case EnemyMasterType.Panda2:
                    return "ぱんだ";
                case EnemyMasterType.Kappa:
                    return "かっぱ";
                case EnemyMasterType.Bremen:
                    return "もりのおんがくたい";
                case EnemyMasterType.Yugiri:
                case EnemyMasterType.Yugiri2:
                    return "ゆぎり";
                case EnemyMasterType.Nicomi:
                    return "煮込み";
                case EnemyMasterType.RamenDiver:
                    return "ラーメンダイバー";
                case EnemyMasterType.RamenManagers:
                    return "ラーメンズ";
                case EnemyMasterType.Chinanago:
                    return "ちんあなご";
                case EnemyMasterType.Urashima:
                    return "うらしまたろう？";
                case EnemyMasterType.Penguin:
                case EnemyMasterType.Penguin2:
                    return "ぺんぎん";
                case EnemyMasterType.Jinbei:
                    return "じんべいざめ";
            }

            // For a member with no case, it calls AssertUtils.Failure and then returns an empty
            // string, which callers receive as the name.
            AssertUtils.Failure("EnemyMasterTypeMethods GetName");
            return string.Empty;
        }

        /// <summary>
        /// Returns a description constant from EnemyMasterConstants, with variants falling through
        /// to a shared one as in GetName. The cases cover the same members as GetName and
        /// GetSpriteValue.
        /// </summary>
        public static string GetInfo(this EnemyMasterType enemyMasterType)
        {
            switch (enemyMasterType)
            {
                case EnemyMasterType.Harisen:
                case EnemyMasterType.Harisen2:
                case EnemyMasterType.Harisen3:
                case EnemyMasterType.Harisen4:
                case EnemyMasterType.Harisen5:
                case EnemyMasterType.Harisen6:
                case EnemyMasterType.Harisen7:
                case EnemyMasterType.Harisen8:
                case EnemyMasterType.Harisen9:
                    return EnemyMasterConstants.HarisenDescription;
                case EnemyMasterType.Takkyubin:
                    return EnemyMasterConstants.TakkyubinDescription;
                // Ueki is the only listed case that returns an empty string instead of a constant,
                // so Info for the Ueki entry is empty while its Name is not.
                case EnemyMasterType.Ueki:
                    return string.Empty;
                case EnemyMasterType.Rakugaki:
                    return EnemyMasterConstants.RakugakiDescription;
                case EnemyMasterType.Kaizyu:
                case EnemyMasterType.Kaizyu2:
                    return EnemyMasterConstants.KaizyuDescription;
                case EnemyMasterType.Sanpo:
                case EnemyMasterType.Sanpo2:
                    return EnemyMasterConstants.SanpoDescription;
                case EnemyMasterType.Dorodango:
                    return EnemyMasterConstants.DorodangoDescription;
                case EnemyMasterType.Jogging:
                case EnemyMasterType.Jogging2:
                case EnemyMasterType.Jogging3:
                case EnemyMasterType.Jogging4:
                    return EnemyMasterConstants.JoggingDescription;
                case EnemyMasterType.KickBike:
                    return EnemyMasterConstants.KickBikeDescription;
                case EnemyMasterType.Massage:
                    return EnemyMasterConstants.MassageDescription;
                case EnemyMasterType.Swim:
                case EnemyMasterType.Swim2:
                    return EnemyMasterConstants.SwimDescription;
                case EnemyMasterType.PingPong:
                case EnemyMasterType.PingPong2:
                    return EnemyMasterConstants.PingPongDescription;
                case EnemyMasterType.SpaEgg:
                    return EnemyMasterConstants.SpaEggDescription;
                case EnemyMasterType.Cart:
                    return EnemyMasterConstants.CartDescription;
                case EnemyMasterType.Tomato:
                case EnemyMasterType.Tomato2:
                case EnemyMasterType.Tomato3:
                    return EnemyMasterConstants.TomatoDescription;
                case EnemyMasterType.Chococornet:
                    return EnemyMasterConstants.ChococornetDescription;
                case EnemyMasterType.Discount:
                    return EnemyMasterConstants.DiscountDescription;
                case EnemyMasterType.Painage:
                    return EnemyMasterConstants.PainageDescription;
                case EnemyMasterType.DrinkBar:
                    return EnemyMasterConstants.DrinkBarDescription;
                case EnemyMasterType.HamburgLunch:
                case EnemyMasterType.HamburgLunch2:
                    return EnemyMasterConstants.HamburgLunchDescription;
                case EnemyMasterType.ChefTower:
                    return EnemyMasterConstants.ChefTowerDescription;
                case EnemyMasterType.Monkey:
                    return EnemyMasterConstants.MonkeyDescription;
                case EnemyMasterType.Panda:
                case EnemyMasterType.Panda2:
                    return EnemyMasterConstants.PandaDescription;
                case EnemyMasterType.Kappa:
                    return EnemyMasterConstants.KappaDescription;
                case EnemyMasterType.Bremen:
                    return EnemyMasterConstants.BremanDescription;
                case EnemyMasterType.Yugiri:
                case EnemyMasterType.Yugiri2:
                    return EnemyMasterConstants.YugiriDescription;
                case EnemyMasterType.Nicomi:
                    return EnemyMasterConstants.NicomiDescription;
                case EnemyMasterType.RamenDiver:
                    return EnemyMasterConstants.RamenDiverDescription;
                case EnemyMasterType.RamenManagers:
                    return EnemyMasterConstants.RamenManagersDescription;
                case EnemyMasterType.Chinanago:
                    return EnemyMasterConstants.ChianagoDescription;
                case EnemyMasterType.Urashima:
                    return EnemyMasterConstants.UrashimaDescription;
                case EnemyMasterType.Penguin:
                case EnemyMasterType.Penguin2:
                    return EnemyMasterConstants.PenguinDescription;
                case EnemyMasterType.Jinbei:
                    return EnemyMasterConstants.JinbeiDescription;
            }

            // For a member with no case, it calls AssertUtils.Failure, then returns an empty
            // string, which is the same result the Ueki case gives.
            AssertUtils.Failure("EnemyMasterTypeMethods GetInfo");
            return string.Empty;
        }
    }
}
