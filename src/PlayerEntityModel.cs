/*
 * Keeps the current map, the last update time and the power stone's hit points as BehaviorSubjects
 * that write each new value back into a PlayerEntity, and borrows the god money and gacha point
 * subjects from PlayerCoreEntityModel. Rewards, game over, recovery and damage all push through
 * these subjects so subscribers see each change. Opened maps and resolved quests live in the core
 * entity, while held item ids and the ids already sent to the API live on the PlayerEntity.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;

namespace Telrinia
{
    public class PlayerEntityModel
    {
        public static readonly PlayerEntityModel Instance = new PlayerEntityModel();

        private PlayerEntity _playerEntity;

        /// <summary>
        /// Recovered per second in every case; the no-enemy rate below is added on top when no
        /// enemies are present.
        /// </summary>
        private const float RECOVER_POWER_STONE_PER_SECONDS = 0.0004f;
        private const float RECOVER_POWER_STONE_NON_ENEMY_PER_SECONDS = 0.01f;

        private bool _blockEntityRxUpdate;

        private PlayerEntityModel()
        {
            this._playerEntity = EntityRepository.Instance.GetPlayerEntity();

            MapTypeValueRxProperty = new BehaviorSubject<MapMasterType>(this._playerEntity.MapTypeValue);
            LastUpdateDateTimeRxProperty = new BehaviorSubject<DateTime>(this._playerEntity.LastUpdateDateTime);
            PowerStoneHPRxProperty = new BehaviorSubject<float>(this._playerEntity.PowerStoneHp);

            MapTypeValueRxProperty.Where(x => !this._blockEntityRxUpdate)
                .Subscribe(x => { this._playerEntity.MapTypeValue = x; });
            // Compares calendar dates only: going from 23:50 on one day to 00:10 the next gives
            // Days = 1 and resets the video reward recovery count, while a same-day or earlier
            // time leaves it. The replay of the seed value on subscribe gives a difference of
            // zero, so it never resets.
            LastUpdateDateTimeRxProperty.Where(x => !this._blockEntityRxUpdate).Subscribe(x =>
            {
                var oldDate = this._playerEntity.LastUpdateDateTime;
                var newDate = x;
                var dt = newDate.Date - oldDate.Date;
                var isAnotherDay = dt.Days >= 1;
                if (isAnotherDay)
                {
                    CharacterRecoveryCountByVideoReward = 0;
                }

                this._playerEntity.LastUpdateDateTime = newDate;
            });
            PowerStoneHPRxProperty.Where(x => !this._blockEntityRxUpdate)
                .Subscribe(x => { this._playerEntity.PowerStoneHp = x; });

            OpenNextMapRxProperty = new Subject<MapMasterType>();
        }

        public void ReSetUpEntity(PlayerEntity playerEntity)
        {
            // Raising the flag first keeps the new values from being written into the old entity;
            // the swap comes after they are pushed.
            this._blockEntityRxUpdate = true;
            MapTypeValueRxProperty.OnNext(playerEntity.MapTypeValue);
            LastUpdateDateTimeRxProperty.OnNext(playerEntity.LastUpdateDateTime);
            PowerStoneHPRxProperty.OnNext(playerEntity.PowerStoneHp);
            this._playerEntity = playerEntity;
            this._blockEntityRxUpdate = false;
        }

        public BehaviorSubject<int> GodMoneyRxProperty => PlayerCoreEntityModel.Instance.GodMoneyRxProperty;
        public BehaviorSubject<int> GachaPointRxProperty => PlayerCoreEntityModel.Instance.GachaPointRxProperty;

        public BehaviorSubject<MapMasterType> MapTypeValueRxProperty { get; set; }

        public BehaviorSubject<DateTime> LastUpdateDateTimeRxProperty { get; set; }

        public int CharacterRecoveryCountByVideoReward
        {
            get { return this._playerEntity.CharacterRecoveryCountByVideoReward; }
            set { this._playerEntity.CharacterRecoveryCountByVideoReward = value; }
        }

        /// <summary>
        /// Allows counts 0 through 5, so six uses until the date check above resets the count to
        /// zero.
        /// </summary>
        public bool CanUseCharacterRecoveryByVideoReward()
        {
            return CharacterRecoveryCountByVideoReward < 6;
        }

        public int GodMoney
        {
            get => 
                GodMoneyRxProperty.Value;
            // Negative results are clamped to zero, so AddMoney(-80) with 50 held leaves 0; code
            // that calls OnNext on the subject directly skips this clamp.
            set => GodMoneyRxProperty.OnNext(Mathf.Max(0, value));
        }

        public int GachaPoint
        {
            get =>
                GachaPointRxProperty.Value;
            set => GachaPointRxProperty.OnNext(Mathf.Max(0, value));
        }

        public BehaviorSubject<float> PowerStoneHPRxProperty { get; set; }

        public Subject<MapMasterType> OpenNextMapRxProperty { get; set; }

        public MapType GetMapType()
        {
            return MapType.GetMapType(this._playerEntity.MapTypeValue);
        }

        public void AddItem(string itemEntityId)
        {
            // ItemIds is a set, so an id already held is not added twice; unlike RemoveItem, this
            // asks for a save of everything.
            this._playerEntity.ItemIds.Add(itemEntityId);
            DataStoreSingletonModel.SaveAllRequest(false);
        }

        public void AddMoney(int money)
        {
            GodMoney += money;
        }

        // 城が壊される
        public void GameOver() {
            ResetPowerStone();
            // Integer division drops the remainder, so 10 held loses 2 and keeps 8, and fewer than
            // 4 loses nothing.
            GodMoneyRxProperty.OnNext(GodMoneyRxProperty.Value - (GodMoneyRxProperty.Value / 4));
        }

        public void ResetPowerStone()
        {
            PowerStoneHPRxProperty.OnNext(100.0f);
        }

        // 城回復
        public void RecoverPowerStone(float seconds, int enemyCount)
        {
            // Both gains scale with elapsed seconds: 100 seconds with no enemies adds 0.04 plus
            // 1.0, giving 1.04, and the total is capped at 100 before it is pushed.
            this._playerEntity.PowerStoneHp += (RECOVER_POWER_STONE_PER_SECONDS * seconds);
            if(enemyCount <= 0)
                this._playerEntity.PowerStoneHp += (RECOVER_POWER_STONE_NON_ENEMY_PER_SECONDS * seconds);
            if (this._playerEntity.PowerStoneHp >= 100.0f)
            {
                this._playerEntity.PowerStoneHp = 100.0f;
            }
            PowerStoneHPRxProperty.OnNext(this._playerEntity.PowerStoneHp);
        }

        // 城破壊
        public void DamagePowerStone(float damage)
        {
            // Floors at zero; the push afterwards lets subscribers react, and their write-back
            // stores the same number.
            this._playerEntity.PowerStoneHp -= damage;
            if (this._playerEntity.PowerStoneHp <= 0.0f)
            {
                this._playerEntity.PowerStoneHp = 0.0f;
            }
            PowerStoneHPRxProperty.OnNext(this._playerEntity.PowerStoneHp);
        }

        public void RemoveItem(string itemId)
        {
            this._playerEntity.ItemIds.RemoveWhere(x => x == itemId);
        }

        [CanBeNull]
        public ItemEntity GetItem(string itemId)
        {
            // Null when the player does not hold the id; otherwise the repository lookup decides,
            // and it may also return null.
            return this._playerEntity.ItemIds.Any(s => s == itemId)
                ? EntityRepository.FindItemEntityOrNull(itemId)
                : null;
        }

        [CanBeNull]
        public ItemEntityModel GetItemModel(string id)
        {
            var entity = GetItem(id);
            return EntityModelRepository.GetItemEntityModel(entity);
        }

        public List<ItemEntity> GetItems()
        {
            return EntityRepository.FindItemEntities(this._playerEntity.ItemIds).ToList();
        }

        /// <summary>
        /// Works from the current map, not the furthest opened one. It does nothing when there is
        /// no next map or the next map is already open; otherwise it records the map with a save
        /// request and then notifies OpenNextMapRxProperty.
        /// </summary>
        public void OpenNextMap()
        {
            var nextMap = MapType.GetMapType(this._playerEntity.MapTypeValue).NextMapValue;
            if (!nextMap.HasValue)
            {
                return;
            }

            if (!PlayerCoreEntityModel.Instance.IsOpenedMap(nextMap.Value))
            {
                PlayerCoreEntityModel.Instance.AddOpenedMap(nextMap.Value);
                OpenNextMapRxProperty.OnNext(nextMap.Value);
            }
        }

        public bool CanBuyWithGodMoney(int price)
        {
            return GodMoneyRxProperty.Value >= price;
        }

        public bool CanBuyWithGachaPoint(int price)
        {
            return GachaPointRxProperty.Value >= price;
        }

        public void ResolveQuest(PhotoQuest questData, [CanBeNull] string fileName)
        {
            // An unknown reward type only triggers AssertUtils.Failure and grants nothing, but the
            // quest is still recorded as resolved and a sync is still requested.
            switch (questData.Reward.RewardType)
            {
                case PhotoQuestRewardType.Money:
                    GodMoneyRxProperty.OnNext(GodMoneyRxProperty.Value + questData.Reward.Reward);
                    break;
                case PhotoQuestRewardType.Point:
                    GachaPointRxProperty.OnNext(GachaPointRxProperty.Value + questData.Reward.Reward);
                    break;
                default:
                    AssertUtils.Failure(nameof(this.ResolveQuest));
                    break;
            }

            PlayerCoreEntityModel.Instance.AddResolvedQuestSet(questData.QuestId, fileName);

            var request = UserPhotoQuestStatusSyncSingletonModel.Request();
        }

        public HashSet<int> GetNotSyncResolveQuestIdList()
        {
            // Set difference: resolved {1, 2, 3} with sent {2} gives {1, 3}.
            var resolvedQuests = PlayerCoreEntityModel.Instance.GetResolvedQuestSetCopied();
            var sentQuests = this._playerEntity.ApiSentResolvedQuests;
            return resolvedQuests.Except(sentQuests).ToHashSet();
        }

        /// <summary>
        /// Returns the entity's live set, not a copy, so changes made to it reach the entity.
        /// </summary>
        public HashSet<int> GetSyncedResolveQuestIdSet()
        {
            return this._playerEntity.ApiSentResolvedQuests;
        }

        public void AddSyncedResolveQuestIds(HashSet<int> idList)
        {
            this._playerEntity.ApiSentResolvedQuests.UnionWith(idList);
        }

        public HashSet<int> GetSyncedConsumedPaidItemIdSet()
        {
            return this._playerEntity.ApiSentConsumedPaidItemIds;
        }

        public void AddSyncedConsumedPaidItemIdSet(HashSet<int> idSet)
        {
            _playerEntity.ApiSentConsumedPaidItemIds.UnionWith(idSet);
        }

        public bool IsResolvedQuest(int questId)
        {
            // Negative ids are rejected before the lookup, which copies the whole resolved set on
            // each call.
            if (questId < 0)
            {
                return false;
            }

            return PlayerCoreEntityModel.Instance.GetResolvedQuestSetCopied().Contains(questId);
        }
    }
}
