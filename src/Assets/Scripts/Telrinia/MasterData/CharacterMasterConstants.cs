/*
 * Holds the fixed display text and per-type lookups for the playable cat and dog characters, plus
 * a record type that pairs a character type with its poses and ability numbers. The extension
 * methods on CharacterMasterType use a switch to map each enum member to a constant from
 * CharacterMasterConstants, to a CharacterKind, or to a randomly picked voice line.
 * CharacterMasterData keeps its pose list as given and answers queries by filtering it by level
 * and map into new lists. Apart from the constants, the only shared state is Unity's global random
 * generator, which the voice-line picker draws from.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telrinia
{
    /// <summary>
    /// Each constant here is returned by exactly one case in the switches of
    /// CharacterMasterTypeMethods. A new character type therefore needs its own name, ability and
    /// description constants plus a case in each switch, or those lookups throw or fall back to an
    /// empty string for it.
    /// </summary>
    public class CharacterMasterConstants
    {
        public const string MikeName = "ミケル・オ・サーディン";

        public const string RussianBlueName = "ベルル・キャペル";
        public const string ScottishFolName = "アン・デ・プキュー";
        public const string PersiaName = "オット・タイクン";
        public const string AbyssinianName = "リシャール・オ・グラスマン";

        public const string ShibaName = "ベルトワン・ド・チキンボーン";
        public const string ToyPoodleName = "エル・ド・ユリー";

        public const string AmericanShortHairName = "フィリップ・ド・ツナフォール";
        public const string SiberianHuskyName = "ジル・スノウフォール";
        public const string BulldogName = "ジャック・ド・ケルトル";
        public const string GoldenRetrieverName = "ロベルト・ぺリゴール";
        public const string DachshundName = "アル・デ・ボージャーキー";

        /// <summary>
        /// The ability strings are composite format templates with two slots: {0} for the starting
        /// value and {1} for the change per three levels. Both slots use the custom format ###.##,
        /// which prints at most two decimals and drops leading and trailing zeros, so 12.5 shows as
        /// "12.5", 0.25 as ".25", and 0 prints nothing at all.
        /// </summary>
        public const string MikeAbility = "{0:###.##}秒毎に体力が1回復する。レベル3毎に{1:###.##}秒される。";

        public const string AmericanShortHairAbility = "こあくもんの落とすデビットコインが{0:###.##}%される。レベル3毎に{1:###.##}%増える。";
        public const string PersiaAbility = "{0:###.##}秒毎に画面にいるわんにゃいとの体力が1回復する。レベル3毎に{1:###.##}秒される。";
        public const string ScottishFoldAbility = "画面上にいるわんにゃいとがこあくもんを退治した経験値が{0:###.##}%増える。レベル3毎に{1:###.##}%増える。";
        public const string RussianBlueAbility = "画面上にいるわんにゃいとのこあくもん発見率が{0:###.##}%増える。レベル3毎に{1:###.##}%増える。";
        public const string AbyssinianAbility = "こあくもん発見率が{0:###.##}%増える。レベル3毎に{1:###.##}%増える。";

        public const string ShibaAbility = "画面上にいるわんにゃいとのボス退治中の忠誠心が{0:###.##}%増える。レベル3毎に{1:###.##}%増える。";
        public const string ToyPoodleAbility = "画面上にいるわんにゃいとが退治したこあくもんの落とすデビットコインが{0:###.##}%される。レベル3毎に{1:###.##}%増える。";
        public const string SiberianHuskyAbility = "ボス退治中の忠誠心が{0:###.##}%増える。レベル3毎に{1:###.##}%増える。";
        public const string BulldogAbility = "体力が半分になると忠誠心が{0:###.##}%増える。レベル3毎に{1:###.##}%増える。";
        public const string GoldenRetrieverAbility = "画面上にいるわんにゃいとの忠誠心が{0:###.##}%増える。レベル3毎に{1:###.##}%増える。";
        public const string DachshundAbility = "忠誠心が{0:###.##}%増える。レベル3毎に{1:###.##}%増える。";

        /// <summary>
        /// The descriptions have no format slots, so they are shown as they are, without
        /// string.Format.
        /// </summary>
        public const string MikeDescription = "能天気なお調子者の性格で騎士に対してそれほど興味はない。アルバイトは衣食住につられてはじめている。ティー好きで世界のティーに精通している。でも一番すきなのは麦茶。";

        public const string AmericanShortHairDescription = "英語好きだがどこかおかしい英語を話す。性格は陽気、前向きな性格。アメリカにあこがれる青森育ち。アメリカ観光の飛行機代をかせぐためにアルバイトをはじめた。";
        public const string PersiaDescription = "ぼーっとマイペースな性格。大食い。太っているように見えるが実はやせがた。濡れるとその姿をみることができる。すぐに食べてしまうが鯛とは仲がいい。";
        public const string ScottishFoldDescription = "明るくてふわふわした性格。決めポーズにはちょっと自信がある。手に持っているふぐとは絶妙な連携を見せる。趣味のクッキー作りは毎回不思議な味。";
        public const string RussianBlueDescription = "内気で弱気な性格だがラーメン代をかせぐため、騎士のアルバイトをはじめた。ただしラーメン屋にはひとりではいれない。弱気ながらも仕事は一生懸命やるタイプ。";
        public const string AbyssinianDescription = "冷静沈着。クールな自分にふさわしい仕事とは・・と考え騎士のアルバイトをはじめた。もっとも聖騎士に近い猫と呼ばれている。アルバイト代は希少なコーヒー豆代に消えている。";

        public const string ShibaDescription = "真面目で体育会系で熱血な性格。騎士にあこがれてアルバイトをはじめた。頭はよくないようで自分自身はこれこそ騎士！と思って行動しているがどこか間違っていることがよくある。手の骨は無意識にばりばりたべてしまい気づいたらよくなくなっている。";
        public const string ToyPoodleDescription = "お嬢様的な性格。感情的。お嬢様として守られるだけじゃいや！ということで騎士道を学ぶため騎士っぽい仕事ということではじめた。お菓子はもちろん別腹。";
        public const string SiberianHuskyDescription = "無口で一匹狼的な性格。仕事はもくもくとしっかりこなす頼れる存在。ふと寂しくなると自分の作った雪像に話しかけている。パフェが好き。";
        public const string BulldogDescription = "短期な性格。酒代のためにアルバイトをはじめた。実際はまったく飲めずノンアルコールビールを飲んでよっぱらった気分を味わっている。キレイ好きでお風呂あがりはちょっといいにおいがする。";
        public const string GoldenRetrieverDescription = "明るく快活な性格でサッカー好き。お兄ちゃんのような性格。サッカーのチケット代のためにアルバイトを始めた。ボールの扱いは得意だがサッカーのルールは苦手。。";
        public const string DachshundDescription = "強気で勝気な性格。熱心に格闘技のビデオを日々見て必殺技の研究をしている。編み出した必殺技でこあくもんを退治できたことはない。小さいの気にしていて毎日の牛乳は欠かさない。";
    }

    /// <summary>
    /// Record for one character type, holding its type, the poses it can take, and its ability kind
    /// with a starting value and a level-up value. The readonly fields cannot be reassigned, but
    /// the Poses list is the caller's own instance and can still be changed through that reference.
    /// </summary>
    public sealed class CharacterMasterData
    {
        public readonly CharacterMasterType Type;
        /// <summary>
        /// Stored by reference from the constructor, not copied. Every GetPoses overload reads it
        /// at call time, so later edits to the list that was passed in show up in their results.
        /// </summary>
        public readonly List<CharacterTypePoseMasterData> Poses;
        public readonly CharacterAbilityMasterType AbilityType;
        public readonly float AbilityBeginValue;
        public readonly float AbilityLevelUpValue;

        public CharacterMasterData(
            CharacterMasterType type,
            List<CharacterTypePoseMasterData> poses,
            CharacterAbilityMasterType abilityType,
            float abilityBeginValue,
            float abilityLevelUpValue
            )
        {
            this.Type = type;
            this.Poses = poses;
            this.AbilityType = abilityType;
            this.AbilityBeginValue = abilityBeginValue;
            this.AbilityLevelUpValue = abilityLevelUpValue;
        }

        /// <summary>
        /// Delegates to the CharacterMasterType extension, so an undefined Type throws
        /// ArgumentOutOfRangeException there.
        /// </summary>
        public CharacterKind GetKind()
        {
            return this.Type.GetKind();
        }

        /// <summary>
        /// Keeps the poses whose Level is at or below the given level and, among those, the ones
        /// that are either unrestricted (empty MapValues) or list mapValue. Example: a pose with
        /// Level 3 and MapValues {A} is returned for level 5 on map A, dropped for level 5 on map
        /// B, and dropped for level 2 on any map. A pose built with the default level 100 appears
        /// only once level reaches 100. The result is a new list.
        /// </summary>
        public List<CharacterTypePoseMasterData> GetPoses(int level, MapMasterType mapValue)
        {
            return this.Poses
                .Where(data => data.Level <= level)
                .Where(data => !data.IsLimitMap || data.MapValues.Any(y => y == mapValue))
                .ToList();
        }

        /// <summary>
        /// Returns a shallow copy of all poses, whatever their level or map. Callers may change the
        /// list freely, but the pose objects in it are shared with Poses.
        /// </summary>
        public List<CharacterTypePoseMasterData> GetPoses()
        {
            return this.Poses.ToList();
        }

        /// <summary>
        /// Filters by level only and ignores map limits, so map-limited poses are included here
        /// even where GetPoses(level, mapValue) would drop them.
        /// </summary>
        public List<CharacterTypePoseMasterData> GetPoses(int level)
        {
            return this.Poses.Where(data => data.Level <= level).ToList();
        }
    }

    public static class CharacterMasterTypeUtils
    {
        /// <summary>
        /// Neither constant is used by the checks below, which rely on Enum.IsDefined instead. Any
        /// range built from these two depends on the numeric order of the enum members.
        /// </summary>
        public const CharacterMasterType CharacterMasterTypeMin = CharacterMasterType.Mike;
        public const CharacterMasterType CharacterMasterTypeMax = CharacterMasterType.Dachshund;

        /// <summary>
        /// True only for values that match a declared enum member, so integers cast to the enum
        /// outside that set fail. This is the same check as IsDefinedType.
        /// </summary>
        public static bool ValidCharacterMasterType(CharacterMasterType characterMasterType)
        {
            return System.Enum.IsDefined(typeof (CharacterMasterType), characterMasterType);
        }

        /// <summary>
        /// Casts the integer only after Enum.IsDefined confirms that it names a member. For any
        /// other value it reports through AssertUtils.Failure with the tag
        /// "CharacterMasterTypeUtils#ToCharacterMasterType". If that call returns, it falls back to
        /// Mike instead of returning the undefined value.
        /// </summary>
        public static CharacterMasterType ToCharacterMasterType(int characterMasterTypeInt)
        {
            if (System.Enum.IsDefined(typeof (CharacterMasterType), characterMasterTypeInt))
            {
                return (CharacterMasterType) characterMasterTypeInt;
            }
            AssertUtils.Failure(nameof (CharacterMasterTypeUtils) + "#" + nameof (ToCharacterMasterType));
            return CharacterMasterType.Mike;
        }
    }

    public static class CharacterMasterTypeMethods
    {
        public static bool IsDefinedType(this CharacterMasterType characterMasterType)
        {
            return System.Enum.IsDefined(typeof (CharacterMasterType), characterMasterType);
        }

        /// <summary>
        /// A plain cast to the underlying number, the reverse of ToCharacterMasterType for defined
        /// members.
        /// </summary>
        public static int ToIntValue(this CharacterMasterType characterMasterType)
        {
            return (int) characterMasterType;
        }

        /// <summary>
        /// Maps each of the twelve listed members to its display-name constant. Any value not
        /// listed, such as an out-of-range cast, throws ArgumentOutOfRangeException carrying the
        /// bad value.
        /// </summary>
        public static string GetName(this CharacterMasterType characterMasterType)
        {
           switch (characterMasterType)
            {
                case CharacterMasterType.Mike: return  CharacterMasterConstants.MikeName;

                case CharacterMasterType.AmericanShortHair: return CharacterMasterConstants.AmericanShortHairName;
                case CharacterMasterType.Persia: return CharacterMasterConstants.PersiaName;
                case CharacterMasterType.ScottishFold: return CharacterMasterConstants.ScottishFolName;
                case CharacterMasterType.RussianBlue: return CharacterMasterConstants.RussianBlueName;
                case CharacterMasterType.Abyssinian: return CharacterMasterConstants.AbyssinianName;

                case CharacterMasterType.Shiba: return CharacterMasterConstants.ShibaName;
                case CharacterMasterType.ToyPoodle: return CharacterMasterConstants.ToyPoodleName;
                case CharacterMasterType.SiberianHusky: return CharacterMasterConstants.SiberianHuskyName;
                case CharacterMasterType.Bulldog: return CharacterMasterConstants.BulldogName;
                case CharacterMasterType.GoldenRetriever: return CharacterMasterConstants.GoldenRetrieverName;
                case CharacterMasterType.Dachshund: return CharacterMasterConstants.DachshundName;
            }
            throw new System.ArgumentOutOfRangeException(nameof (characterMasterType), characterMasterType,
                null);
        }

        /// <summary>
        /// The six cat types, Mike included, map to Cat and the six dog types map to Dog. Values
        /// not listed throw, as in GetName, and CharacterMasterData.GetKind depends on this method.
        /// </summary>
        public static CharacterKind GetKind(this CharacterMasterType characterMasterType)
        {
            switch (characterMasterType)
            {
                case CharacterMasterType.Mike: return CharacterKind.Cat;

                case CharacterMasterType.AmericanShortHair: return CharacterKind.Cat;
                case CharacterMasterType.Persia: return CharacterKind.Cat;
                case CharacterMasterType.ScottishFold: return CharacterKind.Cat;
                case CharacterMasterType.RussianBlue: return CharacterKind.Cat;
                case CharacterMasterType.Abyssinian: return CharacterKind.Cat;

                case CharacterMasterType.Shiba: return CharacterKind.Dog;
                case CharacterMasterType.ToyPoodle: return CharacterKind.Dog;
                case CharacterMasterType.SiberianHusky: return CharacterKind.Dog;
                case CharacterMasterType.Bulldog: return CharacterKind.Dog;
                case CharacterMasterType.GoldenRetriever: return CharacterKind.Dog;
                case CharacterMasterType.Dachshund: return CharacterKind.Dog;
            }
            throw new System.ArgumentOutOfRangeException(nameof (characterMasterType), characterMasterType,
                null);
        }

        /// <summary>
        /// Returns the unformatted template, so callers must supply both format arguments;
        /// string.Format throws FormatException when given fewer than two. Unlike GetName, a value
        /// not listed does not throw here: it reports through AssertUtils.Failure and then yields
        /// an empty string.
        /// </summary>
        public static string GetAbilityText(this CharacterMasterType characterMasterType)
        {
            switch (characterMasterType)
            {
                case CharacterMasterType.Mike: return CharacterMasterConstants.MikeAbility;

                case CharacterMasterType.AmericanShortHair: return CharacterMasterConstants.AmericanShortHairAbility;
                case CharacterMasterType.Persia: return CharacterMasterConstants.PersiaAbility;
                case CharacterMasterType.ScottishFold: return CharacterMasterConstants.ScottishFoldAbility;
                case CharacterMasterType.RussianBlue: return CharacterMasterConstants.RussianBlueAbility;
                case CharacterMasterType.Abyssinian: return CharacterMasterConstants.AbyssinianAbility;

                case CharacterMasterType.Shiba: return CharacterMasterConstants.ShibaAbility;
                case CharacterMasterType.ToyPoodle: return CharacterMasterConstants.ToyPoodleAbility;
                case CharacterMasterType.SiberianHusky: return CharacterMasterConstants.SiberianHuskyAbility;
                case CharacterMasterType.Bulldog: return CharacterMasterConstants.BulldogAbility;
                case CharacterMasterType.GoldenRetriever: return CharacterMasterConstants.GoldenRetrieverAbility;
                case CharacterMasterType.Dachshund: return CharacterMasterConstants.DachshundAbility;
            }
            AssertUtils.Failure(nameof (GetAbilityText));
            return string.Empty;
        }

        /// <summary>
        /// Same lookup shape as GetAbilityText, with the same fallback for values not listed:
        /// AssertUtils.Failure, then an empty string.
        /// </summary>
        public static string GetDescriptionText(this CharacterMasterType characterMasterType)
        {
            switch (characterMasterType)
            {
                case CharacterMasterType.Mike: return CharacterMasterConstants.MikeDescription;

                case CharacterMasterType.AmericanShortHair: return CharacterMasterConstants.AmericanShortHairDescription;
                case CharacterMasterType.Persia: return CharacterMasterConstants.PersiaDescription;
                case CharacterMasterType.ScottishFold: return CharacterMasterConstants.ScottishFoldDescription;
                case CharacterMasterType.RussianBlue: return CharacterMasterConstants.RussianBlueDescription;
                case CharacterMasterType.Abyssinian: return CharacterMasterConstants.AbyssinianDescription;

                case CharacterMasterType.Shiba: return CharacterMasterConstants.ShibaDescription;
                case CharacterMasterType.ToyPoodle: return CharacterMasterConstants.ToyPoodleDescription;
                case CharacterMasterType.SiberianHusky: return CharacterMasterConstants.SiberianHuskyDescription;
                case CharacterMasterType.Bulldog: return CharacterMasterConstants.BulldogDescription;
                case CharacterMasterType.GoldenRetriever: return CharacterMasterConstants.GoldenRetrieverDescription;
                case CharacterMasterType.Dachshund: return CharacterMasterConstants.DachshundDescription;
            }
            AssertUtils.Failure(nameof (GetDescriptionText));
            return string.Empty;
        }

        /// <summary>
        /// Builds the line by string concatenation with the count in decimal. For example, a
        /// killedCount of 3 for a dog type other than Shiba gives "3匹たおしたわん". Mike and
        /// AmericanShortHair put words before the count, and Shiba adds a longer phrase after it.
        /// The count is not checked, so zero or negative numbers are printed as given, and values
        /// not listed throw.
        /// </summary>
        public static string GetKilledVoiceText(this CharacterMasterType characterMasterType, int killedCount)
        {
            switch (characterMasterType)
            {
                case CharacterMasterType.Mike: return "お茶の合間に" + killedCount + "匹退治！";

                case CharacterMasterType.AmericanShortHair: return "な、なんとか、" + killedCount + "匹退治したよ！";
                case CharacterMasterType.Persia: return killedCount + "匹たおしたにゃ";
                case CharacterMasterType.ScottishFold: return killedCount + "匹たおしたにゃ";
                case CharacterMasterType.RussianBlue: return string.Empty + killedCount + "匹たおしたにゃ";
                case CharacterMasterType.Abyssinian: return killedCount + "匹たおしたにゃ";

                case CharacterMasterType.Shiba: return killedCount + "匹のこあくもんから姫をお守りした！";
                case CharacterMasterType.ToyPoodle: return killedCount + "匹たおしたわん";
                case CharacterMasterType.SiberianHusky: return killedCount + "匹たおしたわん";
                case CharacterMasterType.Bulldog: return killedCount + "匹たおしたわん";
                case CharacterMasterType.GoldenRetriever: return killedCount + "匹たおしたわん";
                case CharacterMasterType.Dachshund: return killedCount + "匹たおしたわん";
            }
            throw new System.ArgumentOutOfRangeException(nameof (characterMasterType), characterMasterType,
                null);
        }

        /// <summary>
        /// Ignores its argument and returns 10 for every type, undefined values included, so every
        /// character gets the same value from this method.
        /// </summary>
        public static float GetDefaultAttackPower(this CharacterMasterType characterMasterType)
        {
            return 10;
        }

        public static string GetRandomVoiceText(this CharacterMasterType characterMasterType)
        {
            // Unity's integer Random.Range excludes the upper bound, so index is 0, 1, 2 or 3. The
            // index is drawn once, before the switch, and used for whichever array the type
            // selects. Every call uses up one draw from Unity's global random state, even for
            // undefined types, which throw afterwards in the default case.
            var index = UnityEngine.Random.Range(0, 4);

            switch (characterMasterType)
            {
                case CharacterMasterType.Mike:
                    {
                        // Each case builds its array again on every call, and the lines are picked
                        // by position.
                        var voiceTexts = new[]
                        {
                            "そろそろ休憩時間かなー？",
                            "休むことも仕事のうちっと",
                            "明日からがんばる",
                            "やるときはやるよ"
                        };
                        return voiceTexts[index];
                    }

                case CharacterMasterType.AmericanShortHair:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いにゃ",
                            "楽ちんにゃ",
                            "のんびりにゃ",
                            "にゃにゃにゃ！？",
                            "さぼるにゃ"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.Persia:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いにゃ",
                            "楽ちんにゃ",
                            "のんびりにゃ",
                            "にゃにゃにゃ！？",
                            "さぼるにゃ"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.ScottishFold:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いにゃ",
                            "楽ちんにゃ",
                            "のんびりにゃ",
                            "にゃにゃにゃ！？",
                            "さぼるにゃ"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.RussianBlue:
                    {
                        var voiceTexts = new[]
                        {
                            "あわわわ・・",
                            "や、やるときはやるよ・・！",
                            "ふふ。ラーメンについて聞きたいって・・？",
                            "おつかれさま！",
                            "きゅ～～～ん"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.Abyssinian:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いにゃ",
                            "楽ちんにゃ",
                            "のんびりにゃ",
                            "にゃにゃにゃ！？",
                            "さぼるにゃ"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.Shiba:
                    {
                        var voiceTexts = new[]
                        {
                            "姫様・・・",
                            "私の骨はどこだ",
                            "不眠不休で守る！",
                            "休日は姫様を守る趣味の時間",
                            "つ、つ、ぜんぜんつかれてない！"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.ToyPoodle:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いわん",
                            "楽ちんわん",
                            "のんびりわん",
                            "わん！？",
                            "さぼるわん"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.SiberianHusky:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いわん",
                            "楽ちんわん",
                            "のんびりわん",
                            "わん！？",
                            "さぼるわん"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.Bulldog:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いわん",
                            "楽ちんわん",
                            "のんびりわん",
                            "わん！？",
                            "さぼるわん"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.GoldenRetriever:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いわん",
                            "楽ちんわん",
                            "のんびりわん",
                            "わん！？",
                            "さぼるわん"
                        };
                        return voiceTexts[index];
                    }
                case CharacterMasterType.Dachshund:
                    {
                        var voiceTexts = new[]
                        {
                            "眠いわん",
                            "楽ちんわん",
                            "のんびりわん",
                            "わん！？",
                            "さぼるわん"
                        };
                        return voiceTexts[index];
                    }
                // Undefined values throw ArgumentOutOfRangeException, like GetName and GetKind,
                // rather than taking the empty-string fallback of the ability and description
                // lookups.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof (characterMasterType), characterMasterType,
                        null);
            }
        }
    }
}
