/*
 * Defines the complete, fixed catalogue of items as a type-safe enumeration. Each static instance
 * holds one item's kind, shop price and currency, effect duration and use count, stat and recovery
 * amounts, money granted, pose name, flags, drop animation, info text and shop map limit. The
 * constructor is private, so the instances declared here are the only ones that exist. They are
 * gathered into _types: GetItemType searches it by Value, GetAll copies it, and the per-kind
 * getters filter that copy. GetItemSpriteAssetBundleRequest passes Value to the asset loader, so
 * the same id also selects the item's sprite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telrinia {
    /// <summary>
    /// Every ItemType is immutable after construction: all public properties have private setters,
    /// and the constructor is the only code here that assigns them.
    /// </summary>
    public class ItemType : AbstractTypeSafeEnum {
        /// <summary>
        /// 消耗品の効果回数と永久所持品の所持数を区別するための大きい数
        /// </summary>
        private static readonly int EFFECTIVE_COUNT_INFINITY = 9999999;

        /// <summary>
        /// Numeric id, unique across the table. Ids are grouped in blocks by kind: 1-5 GOHAN, 10-14
        /// OYATSU, 20-24 FRUIT, 30-34 DRINK, 40-44 and 50-54 DRUG, 60-64 POSE, 100-101 MONEY, and
        /// 1040 for the point-priced DRUG item.
        /// </summary>
        public int Value {
            get { return this._value; }
        }

        public ItemKindType KindType { get; private set; }

        public string Name {
            get { return this._name; }
        }

        public int ShopPrice { get; private set; }

        public ShopPriceType ShopPriceType { get; private set; }

        /// <summary>
        /// Yields "金" only for MONEY; Point and NONE both fall through to "枚".
        /// </summary>
        public string ShopPriceTypeText {
            get {
                return (ShopPriceType == ShopPriceType.MONEY) ? "金" : "枚";
            }
        }

        /// <summary>
        /// The table writes these as products: 8 * 60 * 60 = 28800 for GOHAN, 4 * 60 * 60 = 14400
        /// for OYATSU and FRUIT, 5 * 60 = 300 for DRINK, 15 * 60 = 900 for DRUG, and 0 for MONEY
        /// and POSE.
        /// </summary>
        public float EffectiveDuration { get; private set; }

        public int EffectiveCount { get; private set; }

        /// <summary>
        /// Nonzero only for GOHAN (5 to 20, with Onigiri at 0), OYATSU (8 to 60) and DRINK (25 to
        /// 320). DefenceValue below is 0 on every item.
        /// </summary>
        public float AttackValue { get; private set; }

        public float DefenceValue { get; private set; }

        /// <summary>
        /// Nonzero only for FRUIT (0.5 to 1.5 in steps of 0.25) and for GOHAN from Karaage on (0.1
        /// to 0.25).
        /// </summary>
        public float SearchValue { get; private set; }

        /// <summary>
        /// A flat amount, set only on DRUG items: 150 to 1000 for the shop bandages and 100 to 500
        /// for the koakumon ones.
        /// </summary>
        public float RecoverValue { get; private set; }

        /// <summary>
        /// This is 1 only on PaymentDrugItemLevel1, whose RecoverValue is 0 and whose info text
        /// promises full recovery; it is 0 on every other item. As a result, this field and
        /// RecoverValue are never both nonzero on the same item.
        /// </summary>
        public float RecoverRatioValue { get; private set; }

        /// <summary>
        /// Passed as the constructor's last argument. Table values run from 1 to 10 and never fall
        /// as price rises within a kind.
        /// </summary>
        public int LimitMapTypeForBuyShop { get; private set; }

        /// <summary>
        /// Set only on MoneyItemGold (2000); MoneyItemMoney carries 0 here.
        /// </summary>
        public int GetMoney { get; private set; }

        /// <summary>
        /// Empty except on POSE items, which name a pose: "Tokkun", "Iine", "Surprise", "Laugh" and
        /// "Cry".
        /// </summary>
        public string PoseName { get; private set; }

        /// <summary>
        /// True only for the two MONEY items.
        /// </summary>
        public bool IsImmediateItem { get; private set; }

        /// <summary>
        /// False for the MONEY and POSE items and true for all the rest. That includes the koakumon
        /// bandages, whose price is 0 with ShopPriceType.NONE.
        /// </summary>
        public bool IsShopItem { get; private set; }

        /// <summary>
        /// "Coin" on the koakumon bandages, the MONEY items and the POSE items; empty on all
        /// others.
        /// </summary>
        public string DropAnimation { get; private set; }

        public string Info { get; private set; }

        /// <summary>
        /// Backing field for Name. Like _value below, it is readonly and assigned only by the
        /// constructor.
        /// </summary>
        private readonly string _name;

        private readonly int _value;

        /// <summary>
        /// Each instance passes its values positionally in the constructor's parameter order. This
        /// base GOHAN item shares the 28800 duration and unlimited count of the other GOHAN items,
        /// but all its stat amounts are 0.
        /// </summary>
        private static readonly ItemType GohanItemOnigiri = new ItemType(
            1,
            ItemKindType.GOHAN,
            "おにぎり",
            100,
            ShopPriceType.MONEY,
            8 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            0,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "おにぎり。カミニシキ米100%",
            1
        );

        /// <summary>
        /// Each GOHAN tier raises AttackValue by 5 and SearchValue by 0.05: Karaage 5/0.1, Omurice
        /// 10/0.15, Hamburg 15/0.2 and Curry 20/0.25, at prices 350, 780, 1360 and 2100.
        /// </summary>
        private static readonly ItemType GohanItemKaraage = new ItemType(
            2,
            ItemKindType.GOHAN,
            "からあげ",
            350,
            ShopPriceType.MONEY,
            8 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            5,
            0,
            0.1f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "かりかりのからあげ。二度揚げ。",
            1
        );

        private static readonly ItemType GohanItemOmurice = new ItemType(
            3,
            ItemKindType.GOHAN,
            "オムライス",
            780,
            ShopPriceType.MONEY,
            8 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            10,
            0,
            0.15f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "オムライス。神様の得意技で半熟とろとろ。",
            3
        );

        private static readonly ItemType GohanItemHamburg = new ItemType(
            4,
            ItemKindType.GOHAN,
            "ハンバーグ",
            1360,
            ShopPriceType.MONEY,
            8 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            15,
            0,
            0.2f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様手作りの牛１００％ハンバーグ。とってもジューシー。",
            6
        );

        private static readonly ItemType GohanItemCurry = new ItemType(
            5,
            ItemKindType.GOHAN,
            "カレー",
            2100,
            ShopPriceType.MONEY,
            8 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            20,
            0,
            0.25f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様秘伝レシピのカレー。隠し味は奇跡の力？",
            9
        );

        /// <summary>
        /// OYATSU items share a 14400 duration and an unlimited count, and change only AttackValue:
        /// 8, 18, 30, 43 and 60, for prices from 300 to 1360.
        /// </summary>
        private static readonly ItemType OyatsuItemSenbei = new ItemType(
            10,
            ItemKindType.OYATSU,
            "せんべい",
            300,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            8,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "カミニシキ米のせんべい。忠誠心が一時的にアップする。",
            1
        );

        private static readonly ItemType OyatsuItemCookie = new ItemType(
            11,
            ItemKindType.OYATSU,
            "クッキー",
            700,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            18,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "さくさくのクッキー。忠誠心が一時的にアップする。",
            1
        );

        private static readonly ItemType OyatsuItemJelly = new ItemType(
            12,
            ItemKindType.OYATSU,
            "ゼリー",
            900,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            30,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "ぷるぷるのゼリー。忠誠心が一時的にアップする。",
            3
        );

        private static readonly ItemType OyatsuItemDonut = new ItemType(
            13,
            ItemKindType.OYATSU,
            "ドーナツ",
            1120,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            43,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "ドーナツ。神様の天使の輪と同じサイズらしい。忠誠心が一時的にアップする。",
            6
        );

        private static readonly ItemType OyatsuItemIceCream = new ItemType(
            14,
            ItemKindType.OYATSU,
            "アイスクリーム",
            1360,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            60,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "アイスクリーム。神様の力によって溶けない。忠誠心が一時的にアップする。",
            9
        );

        /// <summary>
        /// FRUIT items change only SearchValue, starting at 0.5 and rising by 0.25 per tier to 1.5
        /// on the melon.
        /// </summary>
        private static readonly ItemType FruitItemBanana = new ItemType(
            20,
            ItemKindType.FRUIT,
            "バナナ",
            300,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            0,
            0,
            0.5f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様が八百屋で買ってきたバナナ。発見率がアップする。",
            1
        );

        private static readonly ItemType FruitItemMikan = new ItemType(
            21,
            ItemKindType.FRUIT,
            "みかん",
            700,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            0,
            0,
            0.75f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様の庭でとれたみかん。発見率がアップする。",
            1
        );

        private static readonly ItemType FruitItemApple = new ItemType(
            22,
            ItemKindType.FRUIT,
            "りんご",
            1050,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            0,
            0,
            1.0f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "りんご。神様の家に届いたものらしい。発見率がアップする。",
            3
        );

        private static readonly ItemType FruitItemGrape = new ItemType(
            23,
            ItemKindType.FRUIT,
            "ぶどう",
            1450,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            0,
            0,
            1.25f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "ぶどう。神様のワイン作りで余ったものらしい。発見率がアップする。",
            6
        );

        private static readonly ItemType FruitItemMelon = new ItemType(
            24,
            ItemKindType.FRUIT,
            "メロン",
            1900,
            ShopPriceType.MONEY,
            4 * 60 * 60,
            EFFECTIVE_COUNT_INFINITY,
            0,
            0,
            1.5f,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "メロン。神様が丹精こめてつくったメロン。発見率がアップする。",
            9
        );

        /// <summary>
        /// DRINK items are single-use (EffectiveCount 1) with a 300 duration. AttackValue goes 25,
        /// 50, 100, 180, 320 as the price goes from 500 to 5000.
        /// </summary>
        private static readonly ItemType DrinkItemLevel1 = new ItemType(
            30,
            ItemKindType.DRINK,
            "神様特性栄養ドリンク",
            500,
            ShopPriceType.MONEY,
            5 * 60,
            1,
            25,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様のつくった栄養ドリンク。一回だけ忠誠心が大幅アップ！",
            1
        );

        private static readonly ItemType DrinkItemLevel2 = new ItemType(
            31,
            ItemKindType.DRINK,
            "神様栄養ドリンク【増量】",
            1000,
            ShopPriceType.MONEY,
            5 * 60,
            1,
            50,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様のつくった栄養ドリンク。たくさん飲みたい人に。一回だけ忠誠心が大幅アップ！",
            1
        );

        private static readonly ItemType DrinkItemLevel3 = new ItemType(
            32,
            ItemKindType.DRINK,
            "神様栄養ドリンク【ゴールド】",
            2000,
            ShopPriceType.MONEY,
            5 * 60,
            1,
            100,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様のつくった栄養ドリンク。成分が違うらしい。一回だけ忠誠心が大幅アップ！",
            3
        );

        private static readonly ItemType DrinkItemLevel4 = new ItemType(
            33,
            ItemKindType.DRINK,
            "神様栄養ドリンク【プレミアム】",
            3500,
            ShopPriceType.MONEY,
            5 * 60,
            1,
            180,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様のつくった栄養ドリンク。ゴールドを熟成させたもの。一回だけ忠誠心が大幅アップ！",
            6
        );

        private static readonly ItemType DrinkItemLevel5 = new ItemType(
            34,
            ItemKindType.DRINK,
            "神様栄養ドリンク【ロイヤル】",
            5000,
            ShopPriceType.MONEY,
            5 * 60,
            1,
            320,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様のつくった栄養ドリンク。熟成させた中でも厳選されたもの。一回だけ忠誠心が大幅アップ！",
            9
        );

        /// <summary>
        /// Shop DRUG items are single-use with duration 900. Price climbs by 1200 per tier (1500,
        /// 2700, 3900, 5100, 6300), and RecoverValue goes 150, 300, 500, 700, 1000.
        /// </summary>
        private static readonly ItemType DrugItemLevel1 = new ItemType(
            40,
            ItemKindType.DRUG,
            "神様特性ばんそうこう",
            1500,
            ShopPriceType.MONEY,
            15 * 60,
            1,
            0,
            0,
            0,
            150,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "痛いところに貼ると不思議な力でなおっていく。わんにゃいとの体力が回復するよ。",
            1
        );

        private static readonly ItemType DrugItemLevel2 = new ItemType(
            41,
            ItemKindType.DRUG,
            "神様特性ばんそうこう【２枚入り】",
            2700,
            ShopPriceType.MONEY,
            15 * 60,
            1,
            0,
            0,
            0,
            300,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "痛いところに貼ると不思議な力でなおっていく。わんにゃいとの体力が回復するよ。",
            1
        );

        private static readonly ItemType DrugItemLevel3 = new ItemType(
            42,
            ItemKindType.DRUG,
            "神様特性ばんそうこう【大判】",
            3900,
            ShopPriceType.MONEY,
            15 * 60,
            1,
            0,
            0,
            0,
            500,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "痛いところに貼ると不思議な力でなおっていく。わんにゃいとの体力が回復するよ。",
            3
        );

        private static readonly ItemType DrugItemLevel4 = new ItemType(
            43,
            ItemKindType.DRUG,
            "神様特性ばんそうこう【大判２枚入り】",
            5100,
            ShopPriceType.MONEY,
            15 * 60,
            1,
            0,
            0,
            0,
            700,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "痛いところに貼ると不思議な力でなおっていく。わんにゃいとの体力が回復するよ。",
            6
        );

        private static readonly ItemType DrugItemLevel5 = new ItemType(
            44,
            ItemKindType.DRUG,
            "神様特性ばんそうこう【特別製】",
            6300,
            ShopPriceType.MONEY,
            15 * 60,
            1,
            0,
            0,
            0,
            1000,
            0,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "痛いところに貼ると不思議な力でなおっていく。特別製。わんにゃいとの体力が回復するよ。",
            9
        );

        /// <summary>
        /// The koakumon bandages cost 0 with ShopPriceType.NONE but keep IsShopItem true. They
        /// recover 100 to 500 in steps of 100, all have LimitMapTypeForBuyShop 1, and drop with
        /// "Coin".
        /// </summary>
        private static readonly ItemType DrugKoakumonItemLevel1 = new ItemType(
            50,
            ItemKindType.DRUG,
            "こあくもんのばんそうこう",
            0,
            ShopPriceType.NONE,
            15 * 60,
            1,
            0,
            0,
            0,
            100,
            0,
            0,
            string.Empty,
            false,
            true,
            "Coin",
            "痛いところに貼る。わんにゃいとの体力が回復するよ。",
            1
        );

        private static readonly ItemType DrugKoakumonItemLevel2 = new ItemType(
            51,
            ItemKindType.DRUG,
            "こあくもんのばんそうこう【２枚入り】",
            0,
            ShopPriceType.NONE,
            15 * 60,
            1,
            0,
            0,
            0,
            200,
            0,
            0,
            string.Empty,
            false,
            true,
            "Coin",
            "痛いところに貼る。わんにゃいとの体力が回復するよ。",
            1
        );

        private static readonly ItemType DrugKoakumonItemLevel3 = new ItemType(
            52,
            ItemKindType.DRUG,
            "こあくもんのばんそうこう【大判】",
            0,
            ShopPriceType.NONE,
            15 * 60,
            1,
            0,
            0,
            0,
            300,
            0,
            0,
            string.Empty,
            false,
            true,
            "Coin",
            "痛いところに貼る。わんにゃいとの体力が回復するよ。",
            1
        );

        private static readonly ItemType DrugKoakumonItemLevel4 = new ItemType(
            53,
            ItemKindType.DRUG,
            "こあくもんのばんそうこう【大判２枚入り】",
            0,
            ShopPriceType.NONE,
            15 * 60,
            1,
            0,
            0,
            0,
            400,
            0,
            0,
            string.Empty,
            false,
            true,
            "Coin",
            "痛いところに貼る。わんにゃいとの体力が回復するよ。",
            1
        );

        private static readonly ItemType DrugKoakumonItemLevel5 = new ItemType(
            54,
            ItemKindType.DRUG,
            "こあくもんのばんそうこう【特別製】",
            0,
            ShopPriceType.NONE,
            15 * 60,
            1,
            0,
            0,
            0,
            500,
            0,
            0,
            string.Empty,
            false,
            true,
            "Coin",
            "痛いところに貼る。わんにゃいとの体力が回復するよ。",
            1
        );

        /// <summary>
        /// Id 1040 sits outside the 40-54 DRUG blocks. It is priced 10 in ShopPriceType.Point, so
        /// ShopPriceTypeText shows "枚". It recovers through RecoverRatioValue 1 instead of a flat
        /// RecoverValue.
        /// </summary>
        private static readonly ItemType PaymentDrugItemLevel1 = new ItemType(
            1040,
            ItemKindType.DRUG,
            "神様特性ぬりぐすり",
            10,
            ShopPriceType.Point,
            15 * 60,
            1,
            0,
            0,
            0,
            0,
            1,
            0,
            string.Empty,
            false,
            true,
            string.Empty,
            "神様特性のぬりぐすり。たちまち傷が消える！わんにゃいとの体力が全回復するよ。",
            1
        );

        /// <summary>
        /// MONEY items are immediate and flagged as not sold. This one has GetMoney 0, unlike
        /// MoneyItemGold's 2000.
        /// </summary>
        private static readonly ItemType MoneyItemMoney = new ItemType(
            100,
            ItemKindType.MONEY,
            "お金",
            0,
            ShopPriceType.NONE,
            0,
            1,
            0,
            0,
            0,
            0,
            0,
            0,
            string.Empty,
            true,
            false,
            "Coin",
            "おかね",
            1
        );

        private static readonly ItemType MoneyItemGold = new ItemType(
            101,
            ItemKindType.MONEY,
            "お札",
            0,
            ShopPriceType.NONE,
            0,
            1,
            0,
            0,
            0,
            0,
            0,
            2000,
            string.Empty,
            true,
            false,
            "Coin",
            "お札",
            1
        );

        /// <summary>
        /// POSE items have duration 0 and count 1, are flagged as not shop items while still
        /// carrying a MONEY price, and are told apart by PoseName.
        /// </summary>
        private static readonly ItemType PoseItemSit = new ItemType(
            60,
            ItemKindType.POSE,
            "ダンベル",
            1000,
            ShopPriceType.MONEY,
            0,
            1,
            0,
            0,
            0,
            0,
            0,
            0,
            "Tokkun",
            false,
            false,
            "Coin",
            "ダンベルで体を鍛えよう！わんにゃいと特訓のポーズをしてくれるよ。",
            3
        );

        private static readonly ItemType PoseItemNice = new ItemType(
            61,
            ItemKindType.POSE,
            "いいね",
            1500,
            ShopPriceType.MONEY,
            0,
            1,
            0,
            0,
            0,
            0,
            0,
            0,
            "Iine",
            false,
            false,
            "Coin",
            "わんにゃいとにいいねしてもらおう！わんにゃいとがいいねポーズをしてくれるよ。",
            4
        );

        /// <summary>
        /// Listed in _types after PoseItemLaugh, so despite its id of 62 it comes after 63 in
        /// GetAll and GetPoseAll.
        /// </summary>
        private static readonly ItemType PoseItemSurprize = new ItemType(
            62,
            ItemKindType.POSE,
            "びっくり箱",
            2250,
            ShopPriceType.MONEY,
            0,
            1,
            0,
            0,
            0,
            0,
            0,
            0,
            "Surprise",
            false,
            false,
            "Coin",
            "わんにゃいとを驚かしちゃおう！わんにゃいとがびっくりするポーズをしてくれるよ。",
            6
        );

        private static readonly ItemType PoseItemLaugh = new ItemType(
            63,
            ItemKindType.POSE,
            "福笑い",
            3250,
            ShopPriceType.MONEY,
            0,
            1,
            0,
            0,
            0,
            0,
            0,
            0,
            "Laugh",
            false,
            false,
            "Coin",
            "神様の福笑いでわらわせちゃおう！わんにゃいとが笑うポーズをしてくれるよ。",
            8
        );

        private static readonly ItemType PoseItemCry = new ItemType(
            64,
            ItemKindType.POSE,
            "泣ける本",
            4500,
            ShopPriceType.MONEY,
            0,
            1,
            0,
            0,
            0,
            0,
            0,
            0,
            "Cry",
            false,
            false,
            "Coin",
            "たまには本でも読んであげてみよう！わんにゃいとが泣いているポーズをしてくれるよ。",
            10
        );

        /// <summary>
        /// Holds every instance declared above, 38 in all. It must stay below them: static field
        /// initializers run in textual order, so entries listed before their instances are created
        /// would be null. This order is the order GetAll and the per-kind getters return, and
        /// GetItemType cannot find an instance left out of this list.
        /// </summary>
        private static readonly List<ItemType> _types = new List<ItemType>() {
            GohanItemOnigiri,
            GohanItemKaraage,
            GohanItemOmurice,
            GohanItemHamburg,
            GohanItemCurry,
            OyatsuItemSenbei,
            OyatsuItemCookie,
            OyatsuItemJelly,
            OyatsuItemDonut,
            OyatsuItemIceCream,
            FruitItemBanana,
            FruitItemMikan,
            FruitItemApple,
            FruitItemGrape,
            FruitItemMelon,
            DrinkItemLevel1,
            DrinkItemLevel2,
            DrinkItemLevel3,
            DrinkItemLevel4,
            DrinkItemLevel5,
            DrugItemLevel1,
            DrugItemLevel2,
            DrugItemLevel3,
            DrugItemLevel4,
            DrugItemLevel5,
            DrugKoakumonItemLevel1,
            DrugKoakumonItemLevel2,
            DrugKoakumonItemLevel3,
            DrugKoakumonItemLevel4,
            DrugKoakumonItemLevel5,
            PaymentDrugItemLevel1,
            MoneyItemMoney,
            MoneyItemGold,
            PoseItemSit,
            PoseItemNice,
            PoseItemLaugh,
            PoseItemSurprize,
            PoseItemCry
        };

        /// <summary>
        /// Private, so no code outside this class can add items. Many adjacent parameters share a
        /// type: five floats run from attackValue to recoverRatioValue, and there are string and
        /// bool pairs. Swapping two arguments in the table therefore still compiles, so check each
        /// value against this parameter list.
        /// </summary>
        private ItemType(
            int value,
            ItemKindType kindType,
            string name,
            int shopPrice,
            ShopPriceType shopPriceType,
            float effectiveDuration,
            int effectiveCount,
            float attackValue,
            float defenceValue,
            float searchValue,
            float recoverValue,
            float recoverRatioValue,
            int getMoney,
            string poseName,
            bool isImmediateItem,
            bool isShopItem,
            string dropAnimation,
            string info,
            int limitMapTypeForBuyShop
        ) {
            this._value = value;
            this.KindType = kindType;
            this._name = name;
            this.ShopPrice = shopPrice;
            this.ShopPriceType = shopPriceType;
            this.EffectiveDuration = effectiveDuration;
            this.EffectiveCount = effectiveCount;
            this.AttackValue = attackValue;
            this.DefenceValue = defenceValue;
            this.SearchValue = searchValue;
            this.RecoverValue = recoverValue;
            this.RecoverRatioValue = recoverRatioValue;
            this.GetMoney = getMoney;
            this.PoseName = poseName;
            this.IsImmediateItem = isImmediateItem;
            this.IsShopItem = isShopItem;
            this.DropAnimation = dropAnimation;
            this.Info = info;
            this.LimitMapTypeForBuyShop = limitMapTypeForBuyShop;
        }

        /// <summary>
        /// ItemType の Sprite を AssetBundle からロードするリクエスト
        /// </summary>
        public AssetBundleRequest GetItemSpriteAssetBundleRequest() {
            // Value is the key the loader uses to find the sprite. The result is a Unity
            // asynchronous request, so its asset is usable only after the request has completed.
            return TelriniaCommonsAssetsLoader.LoadAsyncItemSprites(this.Value);
        }

        public static ItemType GetItemType(int value) {
            // Linear search over _types. First throws InvalidOperationException when no item has
            // the value, so an unknown id fails here instead of returning null. Because ids are
            // unique, the first match is the only one.
            return _types.First(x => x.Value == value);
        }

        public static List<ItemType> GetAll() {
            // Returns a new list on each call, so callers may add, remove or reorder entries
            // without touching _types. The ItemType instances inside are the shared ones.
            return _types.ToList();
        }

        public static List<ItemType> GetGohanAll() {
            // Each per-kind getter copies _types, keeps the matching kinds in catalogue order, and
            // copies again. No getter exists for MONEY items; they can be found only through
            // GetAll or GetItemType.
            return GetAll().Where(x => x.KindType == ItemKindType.GOHAN).ToList();
        }

        public static List<ItemType> GetOyatsuAll() {
            return GetAll().Where(x => x.KindType == ItemKindType.OYATSU).ToList();
        }

        public static List<ItemType> GetFruitAll() {
            return GetAll().Where(x => x.KindType == ItemKindType.FRUIT).ToList();
        }

        public static List<ItemType> GetDrinkAll() {
            return GetAll().Where(x => x.KindType == ItemKindType.DRINK).ToList();
        }

        public static List<ItemType> GetDrugAll() {
            // Returns 11 items in this order: the five shop bandages, the five koakumon bandages,
            // then the point-priced one.
            return GetAll().Where(x => x.KindType == ItemKindType.DRUG).ToList();
        }

        public static List<ItemType> GetPoseAll() {
            // Following _types, the order is ids 60, 61, 63, 62, 64.
            return GetAll().Where(x => x.KindType == ItemKindType.POSE).ToList();
        }
    }
}
