/*
 * Wraps one stored enemy record and routes HP, map position and state changes through UniRx
 * BehaviorSubjects. Each subject's subscriber writes the new value back into the record and
 * publishes the record on the matching EnemyModel event. Reaching DEAD or ESCAPE removes the model
 * from EntityModelRepository once. When the enemy's type is the current map's boss type, its HP is
 * restored from the map model's boss HP and mirrored back into it, so boss damage carries over
 * between enemy instances. Other queries read fixed numbers from the master data, which is looked
 * up by enemy type on every call.
 */
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Telrinia
{
    public class EnemyEntityModel
    {
        readonly EnemyEntity _enemyEntity;

        public EnemyEntityModel(EnemyEntity enemyEntity)
        {
            _enemyEntity = enemyEntity;
            // BehaviorSubject replays its current value to each new subscriber, so each of these
            // subscriptions fires once right away. It writes the unchanged value back and raises
            // its change event during construction.
            HpRxProperty = new BehaviorSubject<float>(_enemyEntity.Hp);
            HpRxProperty
                .Subscribe(x =>
                {
                    _enemyEntity.Hp = x;
                    EnemyModel.HpChangedEvent.OnNext(_enemyEntity);
                });
            MapPositionIndexSubject = new BehaviorSubject<int>(_enemyEntity.MapPositionIndex);
            MapPositionIndexSubject
                .Subscribe(x =>
                {
                    _enemyEntity.MapPositionIndex = x;
                    EnemyModel.MapPositionIndexChangedEvent.OnNext(_enemyEntity);
                });
            StateRxProperty = new BehaviorSubject<EnemyEntityState>(_enemyEntity.State);
            StateRxProperty
                .Subscribe(x =>
                {
                    _enemyEntity.State = x;
                    EnemyModel.StateChangedEvent.OnNext(_enemyEntity);
                });

            // Take(1) makes the removal run at most once, even if the state is set to DEAD or
            // ESCAPE again. An entity that is already in either state at construction is removed
            // at once, because the current value is replayed.
            StateRxProperty
                .Where(x => x == EnemyEntityState.DEAD || x == EnemyEntityState.ESCAPE)
                .Take(1)
                .Subscribe(x =>
                {
                    EntityModelRepository.RemoveEnemyEntityModel(enemyEntity);
                });

            // For the boss, HP starts from the map's stored boss HP, and every later positive HP
            // is copied back to it. TakeWhile ends the copying at the first value of zero or less,
            // so that value is not forwarded.
            if (EntityModelRepository.GetMapEntityModel().BossTypeRxProperty.Value == enemyEntity.EnemyTypeValue)
            {
                Hp = EntityModelRepository.GetMapEntityModel().BossHpRxProperty.Value;
                HpRxProperty
                    .TakeWhile(x => x > 0)
                    .Subscribe(x => EntityModelRepository.GetMapEntityModel().BossHpRxProperty.OnNext(x));
            }
        }


        /// <summary>
        /// Setting Hp, SetHp and Damage all push through this subject, so the entity field and
        /// HpChangedEvent stay in step.
        /// </summary>
        BehaviorSubject<float> HpRxProperty { get; set; }

        public float Hp
        {
            get => HpRxProperty.Value;
            private set => HpRxProperty.OnNext(value);
        }

        BehaviorSubject<int> MapPositionIndexSubject { get; set; }

        public int MapPositionIndex
        {
            get => MapPositionIndexSubject.Value;
            set => MapPositionIndexSubject.OnNext(value);
        }

        BehaviorSubject<EnemyEntityState> StateRxProperty { get; set; }

        public EnemyEntityState State
        {
            get => StateRxProperty.Value;
            set => StateRxProperty.OnNext(value);
        }


        public string GetId()
        {
            return _enemyEntity.Id;
        }

        public int GetExp()
        {
            return GetMasterData().Exp;
        }

        /// <summary>
        /// Returns false while the enemy is dead, escaped or already in ACCEPT_ATTACKING, so one
        /// enemy is not engaged twice.
        /// </summary>
        public bool CanAcceptAttack()
        {
            if (_enemyEntity.State == EnemyEntityState.DEAD || _enemyEntity.State == EnemyEntityState.ACCEPT_ATTACKING ||
                _enemyEntity.State == EnemyEntityState.ESCAPE)
                return false;

            return true;
        }

        public void AddInHomeSeconds(float seconds)
        {
            _enemyEntity.SumInHomeSeconds += seconds;
        }


        public void AddBattleCount()
        {
            _enemyEntity.BattleCount++;
        }


        public void SetHp(float hp)
        {
            HpRxProperty.OnNext(hp);
        }

        /// <summary>
        /// Only an idle enemy can run out its stay. For example, with a master InHomeSeconds of 600
        /// this is true once the accumulated seconds reach 600.
        /// </summary>
        public bool IsOverTime()
        {
            if (_enemyEntity.State != EnemyEntityState.IDLE) return false;

            return _enemyEntity.SumInHomeSeconds >= GetMasterData().InHomeSeconds;
        }

        public EnemyMasterData GetEnemyType()
        {
            return GetMasterData();
        }

        public EnemyEntity GetEntity()
        {
            return _enemyEntity;
        }

        /// <summary>
        /// HP is clamped at zero: 10 HP taking 15 damage ends at 0. It is then republished through
        /// Hp, so listeners and the boss mirror see it.
        /// </summary>
        public void Damage(float damege)
        {
            _enemyEntity.Hp -= damege;
            if (_enemyEntity.Hp < 0)
            {
                _enemyEntity.Hp = 0;
            }

            Hp = _enemyEntity.Hp;
        }

        public bool IsDead()
        {
            if (_enemyEntity.Hp <= 0)
                return true;

            return false;
        }

        public bool IsEscaped()
        {
            if (_enemyEntity.State == EnemyEntityState.ESCAPE)
                return true;
            return false;
        }

        public float MaxHP()
        {
            return GetMasterData().MaxHp;
        }

        public float AttackPowerPerSeconds()
        {
            return GetMasterData().AttackPower;
        }
        public float AttackStonePowerPerSeconds()
        {
            return GetMasterData().AttackStonePower;
        }
        public float AttackStonePowerWhenEscape()
        {
            return 0.15f;
        }
        

        private const int ItemValueMoney = 100;

        /// <summary>
        /// An item drop is rolled first. Money is used only when there is no drop item or the roll
        /// fails, and the amount is truncated to int: 15 money times 1.5 gives 22. AddDropItem may
        /// still ignore the drop when the map is full. Setting DEAD comes last and triggers removal
        /// from the repository.
        /// </summary>
        public void Dead(float dropMoneyUpValue)
        {
            // ドロップアイテムがある場合
            if (GetMasterData().DropItemValue != 0 && Random.Range(0f, 1f) <= GetMasterData().DropItemOdds)
            {
                var drop = DropItemEntity.NewInstance(GetMasterData().DropItemValue, _enemyEntity.MapPositionIndex,
                    0);
                EntityModelRepository.GetMapEntityModel().AddDropItem(drop);
            }
            else if (GetMasterData().DropMoney > 0)
            {
                var drop = DropItemEntity.NewInstance(ItemValueMoney, _enemyEntity.MapPositionIndex,
                    (int) (GetMasterData().DropMoney * dropMoneyUpValue));
                EntityModelRepository.GetMapEntityModel().AddDropItem(drop);
            }

            State = EnemyEntityState.DEAD;
        }

        public void StopAttacking()
        {
            State = EnemyEntityState.IDLE;
        }

        public void Win()
        {
            State = EnemyEntityState.IDLE;
        }


        /// <summary>
        /// Refused during the tutorial or unless the enemy is idle. ForceEscape skips both checks.
        /// </summary>
        public bool Escape()
        {
            if (TutorialModel.IsInTutorial()) return false;

            if (_enemyEntity.State == EnemyEntityState.IDLE)
            {
                State = EnemyEntityState.ESCAPE;
                Debug.Log("iam escaaape!" + GetId());
                return true;
            }

            return false;
        }

        public void ForceEscape()
        {
            State = EnemyEntityState.ESCAPE;
        }

        public EnemyMasterData GetMasterData()
        {
            return EnemyMaster.Find(_enemyEntity.EnemyTypeValue);
        }
    }
}
