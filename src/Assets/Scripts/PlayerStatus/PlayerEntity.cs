/*
 * Holds the player's status between sessions, such as the current map, power stone HP and which
 * quest and paid item IDs have already been sent to the API. NewDefaultInstance gives a new
 * player's starting values; NewInstanceForEs2 gives a bare object to be filled in by a loader.
 */
using System;
using System.Collections.Generic;

namespace Telrinia
{
    public class PlayerEntity
    {
        PlayerEntity()
        {
        }

        /// <summary>
        /// Es2用
        /// </summary>
        /// <returns></returns>
        public static PlayerEntity NewInstanceForEs2()
        {
            // Every property keeps its type default here: the HashSet properties are null,
            // PowerStoneHp is 0 and LastUpdateDateTime is DateTime.MinValue.
            return new PlayerEntity();
        }

        /// <summary>新規ユーザーの初期値なのでゲームサーバーから渡されたデータがない場合はこれを使う
        /// </summary>
        public static PlayerEntity NewDefaultInstance()
        {
            // Starting values: HP 100, recovery count 0, empty sets, and the current time from
            // DateTimeUtils.Now.
            return new PlayerEntity()
            {
                LastUpdateDateTime = DateTimeUtils.Now(),
                MapTypeValue = MapMasterType.Room,

                ItemIds = new HashSet<string>(),
                PowerStoneHp = 100,
                CharacterRecoveryCountByVideoReward = 0,
                ApiSentResolvedQuests = new HashSet<int>(),
                ApiSentConsumedPaidItemIds = new HashSet<int>()
            };
        }

        //最終更新日時
        public DateTime LastUpdateDateTime { get; set; }
        public MapMasterType MapTypeValue { get; set; }
        public HashSet<string> ItemIds { get; set; }

        public float PowerStoneHp { get; set; }

        public int CharacterRecoveryCountByVideoReward { get; set; }

        // API送信済みの解消済みクエストIDリスト
        public HashSet<int> ApiSentResolvedQuests { get; set; }

        // API送信済みの消費済み課金アイテムIDリスト
        public HashSet<int> ApiSentConsumedPaidItemIds { get; set; }
    }
}
