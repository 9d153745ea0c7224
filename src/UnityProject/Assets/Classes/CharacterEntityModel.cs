/*
 * Wraps one CharacterEntity and is the layer through which game code changes a character's HP,
 * experience, state, map position, attack target and items. Hp, Exp, State,
 * MapPositionIndexSubject and AttackingEnemyId are backed by UniRx subjects. Their subscribers,
 * set up in the constructor, copy each pushed value into the entity and raise CharacterModel
 * events. Several methods edit the entity directly and then push the result through the subject.
 * State transitions drive side effects: leaving IDLE clears the pose, and nearly every transition
 * zeroes StateRunSeconds. AdvanceSeconds is the per-tick entry that runs timers, recovery, item
 * aging, a random enemy search and battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UniRx;

namespace Telrinia
{
	public class CharacterEntityModel
	{

		// Entity
		private readonly CharacterEntity _characterEntity = null;

        /// <summary>
        /// Cached line from GeneratoCharacterVoiceText; it stays empty until generated and goes
        /// back to empty on ResetVoiceText.
        /// </summary>
        public string _voiceText = string.Empty;

		/// <summary>
		/// The entity must be non-null, since every subject below reads its starting value from it.
		/// </summary>
		public CharacterEntityModel(CharacterEntity characterEntity)
		{

            this._characterEntity = characterEntity;

			// Set BehaviousSubject Relationship
			this.HpRxProperty = new BehaviorSubject<float>(_characterEntity.Hp);
			// A BehaviorSubject replays its current value on subscribe, so this handler runs at
			// once during construction. It writes the same HP back and raises HpChangedEvent for
			// the initial value. The same initial replay happens for each BehaviorSubject
			// subscription below.
			this.HpRxProperty.Subscribe(x =>
			{
				_characterEntity.Hp = x;
                CharacterModel.HpChangedEvent.OnNext(_characterEntity);
			});

			this.ExpRxProperty = new BehaviorSubject<int>(_characterEntity.Exp);
			this.ExpRxProperty.Subscribe(x =>
            {
                _characterEntity.Exp = x;
            });

			this.StateRxProperty = new BehaviorSubject<CharacterEntityState>(_characterEntity.State);
			// DistinctUntilChanged means assigning the current state again raises no events and
			// does not clear the pose. Any state other than IDLE clears PoseName, so WIN, LEVELUP,
			// DEAD and the rest drop a held pose, while going to IDLE keeps it.
			this.StateRxProperty.DistinctUntilChanged().Subscribe(x =>
			{
				_characterEntity.State = x;

                CharacterModel.StateChangedEvent.OnNext(_characterEntity);
				CharacterModel.StateDistinguishedChangedEvent.OnNext(_characterEntity);

				if (x != CharacterEntityState.IDLE)
				{
			        ResetPose();
				}
			});
			// Zips each distinct state with the next distinct one to form (old, new) pairs. With
			// states IDLE, ATTACKING, WIN the pairs are (IDLE, ATTACKING) and (ATTACKING, WIN).
			// Each pair zeroes StateRunSeconds, so the timers in AddStateRunSeconds count from the
			// latest transition.
			StateRxProperty.DistinctUntilChanged().Zip(
				StateRxProperty.DistinctUntilChanged().Skip(1),
				(x, y) => new ValuePair<CharacterEntityState, CharacterEntityState>(x, y)
			).Subscribe(x => {

                // Switching between STAY_POWER_STONE and STAY_POWER_STONE_OPEN in either direction
                // keeps the running time, so opening or closing does not restart the stay timer.
                if (x.OldValue == CharacterEntityState.STAY_POWER_STONE_OPEN 
                    && x.NewValue == CharacterEntityState.STAY_POWER_STONE)
                {
                    return;
                }

                if (x.OldValue == CharacterEntityState.STAY_POWER_STONE
                    && x.NewValue == CharacterEntityState.STAY_POWER_STONE_OPEN)
                {
                    return;
                }

                _characterEntity.StateRunSeconds = 0f;
            });

            this.MapPositionIndexSubjectRxProperty = new BehaviorSubject<int>(_characterEntity.MapPositionIndex);
			this.MapPositionIndexSubjectRxProperty.Subscribe(x =>
			{
				_characterEntity.MapPositionIndex = x;
                CharacterModel.MapPositionIndexChangedEvent.OnNext(_characterEntity);
			});

            this.AttackingEnemyIdRxProperty = new BehaviorSubject<string>(_characterEntity.attackingEnemyId);
            this.AttackingEnemyIdRxProperty.Subscribe(x =>
            {
                _characterEntity.attackingEnemyId = x;
            });


            // AddItem
            this.AddItemRxProperty = new Subject<ItemEntity>();
            // This subject holds no value. AddItem pushes each accepted item here, and it is
            // forwarded with its owner as a tuple on CharacterModel.AddItemChangedEvent.
            this.AddItemRxProperty.Subscribe(x =>
            {
                CharacterModel.AddItemChangedEvent.OnNext(Eppy.Tuple.Create(_characterEntity, x));

            });
        }

		#region BehaviourSubject

        /// <summary>
        /// Public, so other code can push HP directly; that still passes through the subscriber,
        /// updating the entity and raising HpChangedEvent.
        /// </summary>
        public BehaviorSubject<float> HpRxProperty { get; set; }
		private BehaviorSubject<int> ExpRxProperty { get; set; }
		private BehaviorSubject<CharacterEntityState> StateRxProperty { get; set; }
		private BehaviorSubject<int> MapPositionIndexSubjectRxProperty { get; set; }
        private BehaviorSubject<string> AttackingEnemyIdRxProperty { get; set; }
        private Subject<ItemEntity> AddItemRxProperty { get; set; }

        /// <summary>
        /// Reads the subject's latest value; the private setter routes writes through the subject
        /// so the entity and HpChangedEvent stay in step.
        /// </summary>
        public float Hp { get
            {
                return HpRxProperty.Value;
            }
            private set
            {
                HpRxProperty.OnNext(value);
            }
        }
		public int Exp
		{
			get
			{
				return ExpRxProperty.Value;
			}
            private set
            {
                ExpRxProperty.OnNext(value);
            }
        }
		/// <summary>
		/// Setting State is what triggers the transition side effects wired in the constructor;
		/// writing _characterEntity.State directly skips them and leaves the subject's value
		/// behind.
		/// </summary>
		public CharacterEntityState State
		{
			get
			{
				return StateRxProperty.Value;
			}
			set
			{
				StateRxProperty.OnNext(value);
            }
		}
		/// <summary>
		/// Assigning moves the character with no emptiness check and raises
		/// MapPositionIndexChangedEvent; MovePosition adds the check.
		/// </summary>
		public int MapPositionIndexSubject
		{
			get
			{
				return MapPositionIndexSubjectRxProperty.Value;
			}
			set
			{
				MapPositionIndexSubjectRxProperty.OnNext(value);
			}
		}
        public string AttackingEnemyId
        {
            get
            {
                return AttackingEnemyIdRxProperty.Value;
            }
            set
            {
                AttackingEnemyIdRxProperty.OnNext(value);
            }
        }
		#endregion BehaviourSubject

		#region Properties
    
		public string GetId()
		{
			return GetCharacterEntityId();
		}
        public string GetCharacterEntityId()
        {
            return _characterEntity.Id;
        }
		public CharacterEntity GetEntity()
		{
			return this._characterEntity;
        }
        #endregion Properties
        /// <summary>
        /// Dragging is refused while on the power stone or already being dragged; every other
        /// state, DEAD included, allows it.
        /// </summary>
        public bool CanDrag()
        {
            if (_characterEntity.State == CharacterEntityState.STAY_POWER_STONE 
                || _characterEntity.State == CharacterEntityState.DRAG)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// A non-empty AttackingEnemyId means a target is already held, so a new attack is refused
        /// before the state is looked at. Otherwise DEAD, ATTACKING and both power stone states
        /// refuse.
        /// </summary>
        public bool CanAttackEnemy()
        {

            if (_characterEntity.attackingEnemyId != string.Empty)
            {
                return false;
            }

            if (_characterEntity.State == CharacterEntityState.DEAD 
                || _characterEntity.State == CharacterEntityState.ATTACKING 
                || _characterEntity.State == CharacterEntityState.STAY_POWER_STONE
                || _characterEntity.State == CharacterEntityState.STAY_POWER_STONE_OPEN)
            {
                return false;
            }

            if (_characterEntity.State == CharacterEntityState.ATTACKING)
            {
                return false;
            }

            if (_characterEntity.State == CharacterEntityState.ATTACKING)
            {
                return false;
            }

            return true;
        }
            
        /// <summary>
        /// Looked up from CharacterMaster on every access rather than kept.
        /// </summary>
        public CharacterMasterData CharacterMasterData
        {
            get
            {
                return CharacterMaster.Find(_characterEntity.CharactertTypeValue);
            }
        }

        /// <summary>
        /// Adds item attack bonuses to the level-scaled AttackPower, halves the total when no GOHAN
        /// item is held, then divides by 30. Example: AttackPower 50 plus items 10 while hungry
        /// gives 60 / 2 / 30 = 1.
        /// </summary>
        public float AttackPowerPerSeconds()
        {
            var attackPower = AttackPower;
            var itemAttackPower = GetItemsAttackPower();

            attackPower += itemAttackPower;

            if (IsHungry())
            {
                attackPower /= 2.0f;
            }

            return attackPower / 30.0f;
        }

        /// <summary>
        /// Thresholds compared with StateRunSeconds, plus the recovery period: 3600, 60, 3600 and
        /// 7200, in the units AdvanceSeconds receives.
        /// </summary>
        static float RECOVER_FULL_HP_ON_POWER_STONE_SECONDS = 30 * 120;
        static float WIN_POSE_SECONDS =  30 * 2;
        static float STAY_POWER_STONE_IF_DEAD_SECONDS = 120 * 30;
        static float LEAVE_POWER_STONE_IF_STAY_POWER_STONE_SCONDES = 120 * 30 * 2;
        /// <summary>
        /// Base search power 1 plus item search values, divided by 2400; items worth 1 give 2 /
        /// 2400.
        /// </summary>
        public float SearchPowerPerSeconds() {
            var searchPower = 1.0f;
            var itemSearchPower = GetItemsSearchPower();

            searchPower += itemSearchPower;

            return searchPower / 2400.0f;
        }
        /// <summary>
        /// Subtracts from the entity, clamps at 0, then pushes through Hp so HpChangedEvent fires.
        /// The state is not changed here; Dead or ForceDead does that.
        /// </summary>
        public void Damage(float damage)
        {
            _characterEntity.Hp -= damage;
            if(_characterEntity.Hp <= 0)
            {
                _characterEntity.Hp = 0;
            }

            this.Hp = _characterEntity.Hp;
        }
        /// <summary>
        /// Clamps at MaxHP for the current level; at level 1 (max 100) with 90 HP, adding 30 ends
        /// at 100. Any call made while in DEAD state sets IDLE, which is how drugs and recovery
        /// bring a character back.
        /// </summary>
        public void AddHP(float recoverHp)
        {
            _characterEntity.Hp += recoverHp;
            if (_characterEntity.Hp > this.MaxHP())
            {
                _characterEntity.Hp = this.MaxHP();
            }

            this.Hp = _characterEntity.Hp;

            if (this.State == CharacterEntityState.DEAD)
            {
                this.State = CharacterEntityState.IDLE;
            }
        }

		/// <summary>
		/// Adds experience, then walks up the level table while the total reaches each next level's
		/// NeedExp, so several levels can be gained at once. Example: level 1 with 250 exp, where
		/// level 2 needs 100 and level 3 needs 300, stops at level 2. At the top of the table
		/// GetNextLevelData returns null and the loop ends.
		/// </summary>
		public void AddExp(int exp)
		{
			_characterEntity.Exp += exp;

			this.Exp = _characterEntity.Exp;

			int newLevel = _characterEntity.Level;
			while(true)
			{
				var levelData = GetNextLevelData(newLevel);
				if(levelData == null)
				{
					break;
				}

				if(_characterEntity.Exp < levelData.NeedExp)
				{
					break;
				}

				newLevel += 1;
			}

			if(_characterEntity.Level < newLevel)
			{
				LevelUp(newLevel);
			}
		}

		/// <summary>
		/// Sets the level, records it with PlayerCoreEntityModel, and enters LEVELUP, which clears
		/// any pose and restarts the state timer. It then raises LevelUpEvent and requests a save.
		/// </summary>
		private void LevelUp(int newLevel)
		{
			var oldLevel = _characterEntity.Level;
			if(oldLevel >= newLevel)
			{
				return;
			}

			_characterEntity.Level = newLevel;
            PlayerCoreEntityModel.Instance.SetCharacterLevel(_characterEntity);

			State = CharacterEntityState.LEVELUP;

            CharacterModel.LevelUpEvent.OnNext(_characterEntity);

            DataStoreSingletonModel.SaveAllRequest(true);
            // Scans from the new level down to oldLevel + 1 and shows the dialog only for the
            // highest level that unlocks a pose. A jump from 1 to 4 with poses at levels 2 and 4
            // shows just the level 4 pose.
            for (int lv = newLevel; lv > oldLevel; --lv)
            {
                var pose = CharacterMaster.Find(CharacterType).Poses.FirstOrDefault(x => x.Level == lv);
                if (pose != null)
                {
                    DialogPresentFacade.ShowRoomSceneLevelupDialog(this, pose.Type, true)
                                       .Subscribe();
                    break;
                }
            }
		}

        /// <summary>
        /// Adds 20 + i * 0.715153 for each level above 1 to a base of 100. Level 1 gives 100, level
        /// 2 gives 120.715153 and level 3 gives 142.145459; levels 0 or below also give 100.
        /// </summary>
        public static float MaxHP(int level)
        {
            float levelAttr = 0.0f;
            for (int i = 1; i < level; ++i)
            {
                levelAttr += 20 + i * 0.715153f;
            }

            return 100.0f + levelAttr;
        }

        public float MaxHP() {
            return MaxHP(_characterEntity.Level);
        }

        /// <summary>
        /// Judges death by HP alone, so 0 HP counts as dead whatever the State is.
        /// </summary>
        public bool IsDead()
        {
            if(_characterEntity.Hp <= 0)
            {
                return true;
            }

            return false;
        }

        public bool IsStayPowerStone()
        {
            return _characterEntity.State == CharacterEntityState.STAY_POWER_STONE;
        }

        public void RecoverFull()
        {
            AddHP(this.MaxHP());
        }

        public void RecoverHalf()
        {
            AddHP(this.MaxHP() / 2);
        }

        /// <summary>
        /// Restores MaxHP / 3600 per unit of time; with MaxHP 100, 36 units restore 1 HP, and a
        /// full bar takes 3600.
        /// </summary>
        public void RecoverIfStayPowerStone(float seconds)
        {
            if (IsStayPowerStone())
            {
                AddHP((this.MaxHP() / RECOVER_FULL_HP_ON_POWER_STONE_SECONDS) * seconds);
            }
        }

        /// <summary>
        /// Time left to full HP on the stone, in proportion to missing HP: 50 of 100 HP gives 3600
        /// * 0.5 = 1800. It is computed even when the character is not on the stone.
        /// </summary>
        public float GetFullHPSecondsOnPowerStone()
        {
            return RECOVER_FULL_HP_ON_POWER_STONE_SECONDS * (1 - Hp/this.MaxHP());
        }

        /// <summary>
        /// First ages every held item by the elapsed time through its ItemEntityModel. Then items
        /// whose duration is zero or below are removed from ItemModel and from ItemIds. ToList
        /// takes a copy, so removing ids does not change the list being walked.
        /// </summary>
        public void consumeItemEffectiveDuration(float seconds)
        {
            var items = EntityRepository.FindItemEntities(_characterEntity.ItemIds);

            items.ForEach((i, itemEntity)=>
                          {
                              var itemEntityModel = EntityModelRepository.GetItemEntityModel(itemEntity);
                              itemEntityModel.ConsumeEffectiveDuration(seconds);
                          });

            items.ToList()
                 .Where(x => x.EffectiveDuration <= 0)
                 .ForEach((i, item) =>
                     {
                         Debug.Log("item duration remove " + item.CachedItemType.Name);
                         ItemModel.RemoveItem(item);
                         this._characterEntity.ItemIds.RemoveWhere(x => x == item.Id);
                     });
        }

        /// <summary>
        /// Uses up one count of every held item; StopAttacking, Win and Dead each call it when a
        /// fight ends.
        /// </summary>
        public void consumeItemEffectiveCount()
        {
            var items = EntityRepository.FindItemEntities(_characterEntity.ItemIds);

            items.ForEach((i, item) =>
                {
                    var itemEntityModel = EntityModelRepository.GetItemEntityModel(item);
                    itemEntityModel.ConsumeEffectiveCount();
                });
        }
            
        public void RemoveAttackingEnemyRef()
        {
            AttackingEnemyId = string.Empty;
        }

        public void StopAttacking()
        {
            RemoveAttackingEnemyRef();
            consumeItemEffectiveCount();

            State = CharacterEntityState.IDLE;
        }

        /// <summary>
        /// WIN is set first, so any pose is dropped and the 60-unit win timer starts. AddExp may
        /// then switch the state to LEVELUP, which replaces WIN.
        /// </summary>
        public void Win(int getExp)
        {
            State = CharacterEntityState.WIN;
            RemoveAttackingEnemyRef();
            consumeItemEffectiveCount();
            AddExp(getExp);




        }
        /// <summary>
        /// Damaging by the current HP leaves exactly 0 and raises HpChangedEvent before the DEAD
        /// transition.
        /// </summary>
        public void ForceDead()
        {
            Damage(_characterEntity.Hp);
            Dead();
        }

        /// <summary>
        /// Changes only the state; unlike Dead it keeps the attack target and item counts.
        /// </summary>
        public void DeadForOtherState()
        {
            State = CharacterEntityState.DEAD;
        }

        public void Dead()
        {
            RemoveAttackingEnemyRef();
            consumeItemEffectiveCount();

            State = CharacterEntityState.DEAD;

        }

        /// <summary>
        /// Only ATTACKING blocks; StayPowerStone applies the same rule and does nothing when
        /// blocked.
        /// </summary>
        public bool CanStayPowerStone()
        {
            if (State == CharacterEntityState.ATTACKING)
            {
                return false;
            }

            return true;
        }

        public void StayPowerStone()
        {
            if (State == CharacterEntityState.ATTACKING)
            {
                return;
            }

            State = CharacterEntityState.STAY_POWER_STONE;
        }

        /// <summary>
        /// Accepts or refuses an item and returns whether it was taken. A held item of the same
        /// kind blocks only while more than 20% of its type's duration remains. With a type
        /// duration of 100, 25 left refuses; 20 left lets the new item replace the old one.
        /// </summary>
        public bool AddItem(ItemEntity entity)
        {
            var items = EntityRepository.FindItemEntities(_characterEntity.ItemIds);


            var hasTheSameType = items.Any(x => 
                    (x.EffectiveDuration/x.CachedItemType.EffectiveDuration > .2)
                    && x.CachedItemType.KindType == entity.CachedItemType.KindType);

            if(hasTheSameType){
                return false;
            }


            // Busy states refuse items, except that a DRUG may be given to a DEAD character, which
            // revives it through AddHP.
            if (_characterEntity.State == CharacterEntityState.ATTACKING
                || _characterEntity.State == CharacterEntityState.DEAD 
                || _characterEntity.State == CharacterEntityState.STAY_POWER_STONE
                || _characterEntity.State == CharacterEntityState.STAY_POWER_STONE_OPEN
               )
            {
                var isDrugAllow = entity.CachedItemType.KindType == ItemKindType.DRUG
                                   && _characterEntity.State == CharacterEntityState.DEAD;
                if (isDrugAllow == false)
                {
                    return false;
                }
            }

            // Pose items need a pose unlocked for this character type and level.
            if (entity.CachedItemType.KindType == ItemKindType.POSE && CanUsePose(entity.CachedItemType.PoseName) == false)
            {
                return false;
            }

            // Older items of the same kind are dropped, so at most one item of this kind is held
            // once the new one is added.
            items.ToList()
                .Where(x => x.CachedItemType.KindType == entity.CachedItemType.KindType)
                .ForEach((i, item) =>
                    {
                        ItemModel.RemoveItem(item);
                        this._characterEntity.ItemIds.RemoveWhere(x => x == item.Id);
                    });

            // A drug heals at once and has one count used immediately. A positive ratio wins over
            // the flat value: ratio 0.5 at MaxHP 120.715153 heals about 60.36.
            if (entity.CachedItemType.KindType == ItemKindType.DRUG)
            {
                Debug.Log("add hp recover " + entity.CachedItemType.RecoverValue);
                if (entity.CachedItemType.RecoverRatioValue > 0)
                {
                    AddHP(this.MaxHP() * entity.CachedItemType.RecoverRatioValue);
                }
                else
                {
                    AddHP(entity.CachedItemType.RecoverValue);
                }

                var itemEntityModel = EntityModelRepository.GetItemEntityModel(entity);
                itemEntityModel.ConsumeEffectiveCount();

            }
                  
            // The pose is applied only when CanHoldPoseState allows it; the item is added either
            // way.
            if (entity.CachedItemType.KindType == ItemKindType.POSE)
            {

                ForceHoldPose(entity.CachedItemType.PoseName);

            }
                    
            // Recorded before the notification, so listeners already find the id in ItemIds.
            this._characterEntity.ItemIds.Add(entity.Id);

            this.AddItemRxProperty.OnNext(entity);

            return true;


        }

        /// <summary>
        /// Hungry means no GOHAN item is held, so a character with no items at all is hungry.
        /// Hunger halves attack power and blocks poses.
        /// </summary>
        public bool IsHungry()
        {
            var items = EntityRepository.FindItemEntities(_characterEntity.ItemIds);

            return items.All(x => 
                    {
                        return x.CachedItemType.KindType != ItemKindType.GOHAN;
                    });
        }

		/// <summary>
		/// Returns null past the highest level in the table, which ends AddExp's loop and makes
		/// GetRemainingExpForNextLevel return 0.
		/// </summary>
		public CharacterLevelData GetNextLevelData(int currentLevel)
		{
            return CharacterLevelDataList.GetData().FirstOrDefault(x => x.Level == currentLevel + 1);
		}

        public void ResetPose()
        {
            _characterEntity.PoseName = string.Empty;
        }

        /// <summary>
        /// Poses are taken only in IDLE or WIN, and only while fed.
        /// </summary>
        public bool CanHoldPoseState()
        {
            if (_characterEntity.State != CharacterEntityState.IDLE 
                && _characterEntity.State != CharacterEntityState.WIN)
            {
                return false;
            }

            if (IsHungry())
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Also needs at least one pose for this level on the given map; HoldPose relies on that
        /// for its random pick.
        /// </summary>
        public bool CanHoldPose(MapMasterType mapValue)
        {
            if (this.CanHoldPoseState() == false)
            {
                return false;
            }

            var poseMasterDatas = CharacterMaster.Find(_characterEntity.CharactertTypeValue)
                                                 .GetPoses(_characterEntity.Level, mapValue);
            if (poseMasterDatas.Count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Skips the level and map check. Going to IDLE first drops a WIN timer, and since IDLE
        /// does not clear poses, the name set next stays.
        /// </summary>
        public bool ForceHoldPose(string poseName)
        {
            if (this.CanHoldPoseState() == false)
            {
                return false;
            }

            Debug.Log("force!" + poseName + "," + _characterEntity.Id);

            State = CharacterEntityState.IDLE;

            _characterEntity.PoseName = poseName;

            return true;
        }

        public bool HoldPose(MapMasterType mapValue)
        {
            if (this.CanHoldPose(mapValue) == false)
            {
                return false;
            }

            if (_characterEntity.State == CharacterEntityState.WIN)
            {
                State = CharacterEntityState.IDLE;
            }

            var poseMasterDatas = CharacterMaster.Find(_characterEntity.CharactertTypeValue)
                                                 .GetPoses(_characterEntity.Level, mapValue);
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to Count -
            // 1; CanHoldPose already made Count at least 1.
            var pose = poseMasterDatas[UnityEngine.Random.Range(0, poseMasterDatas.Count)];

            _characterEntity.PoseName = CharacterPoseMaster.Find(pose.Type).PoseName;

            return true;
        }

        /// <summary>
        /// Matches by display name against poses unlocked at this level on any map.
        /// </summary>
        public bool CanUsePose(string poseName)
        {
            var isFind = CharacterMaster.Find(_characterEntity.CharactertTypeValue)
                                        .GetPoses(_characterEntity.Level)
                                        .Any(poseMasterData => CharacterPoseMaster.Find(poseMasterData.Type).PoseName == poseName);
            if(isFind)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves only onto an empty slot; otherwise nothing changes and false is returned.
        /// </summary>
        public bool MovePosition(int mapPositionIndex)
        {
            if (EntityModelRepository.GetMapEntityModel()
                                     .IsEmptyPosition(mapPositionIndex))
            {
                MapPositionIndexSubject = mapPositionIndex;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves to a random empty slot only when a pose was taken.
        /// </summary>
        public void HoldRandomPoseAndRandomMove(MapMasterType mapValue)
        {
            var isPosed = HoldPose(mapValue);
            if (isPosed)
            {
                MapPositionIndexSubject = EntityModelRepository.GetMapEntityModel().GetRandomEmptyPosition().index;
            }
        }

        public bool ReadBook() {
            return ForceHoldPose(CharacterPoseMaster.Find(CharacterPoseMasterType.BookRead).PoseName);
        }

        /// <summary>
        /// Case-insensitive check that the held pose name begins with read; no pose gives false.
        /// </summary>
        public bool IsBookPose() {

            var pose = HoldingPoseName();

            if(string.IsNullOrEmpty(pose)) {
                return false;
            }

            return pose.ToLower().StartsWith("read");
        }

        public string HoldingPoseName()
        {
            return _characterEntity.PoseName;
        }

        public bool HoldingPose()
        {
            return string.IsNullOrEmpty(_characterEntity.PoseName) == false;
        }
        /// <summary>
        /// Advances the timer, then checks three timeouts. WIN returns to IDLE after 60. Zero HP
        /// moves to the power stone after more than 3600. Staying on the stone returns to IDLE at a
        /// random empty slot after more than 7200. A transition made here zeroes StateRunSeconds
        /// unless it is between the two power stone states, so later checks in the same call
        /// usually see a fresh timer.
        /// </summary>
        public void AddStateRunSeconds(float seconds)
        {
            _characterEntity.StateRunSeconds += seconds;

            if (_characterEntity.State == CharacterEntityState.WIN)
            {
                if (_characterEntity.StateRunSeconds >= WIN_POSE_SECONDS)
                {
                    State = CharacterEntityState.IDLE;
                }
            }

            if (IsDead())
            {
                if (_characterEntity.StateRunSeconds > STAY_POWER_STONE_IF_DEAD_SECONDS)
                {
                    StayPowerStone();
                }
            }

            if (IsStayPowerStone())
            {
                if (_characterEntity.StateRunSeconds > LEAVE_POWER_STONE_IF_STAY_POWER_STONE_SCONDES)
                {
                    State = CharacterEntityState.IDLE;
                    MapPositionIndexSubject = EntityModelRepository.GetMapEntityModel().GetRandomEmptyPosition().index;
                }
            }
        }


        /// <summary>
        /// One tick for this character, in order: state timers, power stone healing, item aging,
        /// ability regen, a random enemy search, then battle. The search fires when power per unit
        /// times runSeconds reaches a uniform roll in [0, 1]. A product of 0.1 fires about one time
        /// in ten, and any product of 1 or more always fires.
        /// </summary>
        public void AdvanceSeconds(float runSeconds)
        {
            AddStateRunSeconds(runSeconds);
            RecoverIfStayPowerStone(runSeconds);
            consumeItemEffectiveDuration(runSeconds);
            CharacterAbilityModel.RecoverHP(this, runSeconds);

            var searchPowerPerSeconds = CharacterAbilityModel.CalcSearchPowerPerSeconds(this);
            if (searchPowerPerSeconds * runSeconds >= UnityEngine.Random.Range(0.0f, 1.0f))
            {
                
                var enemies = EntityModelRepository.GetMapEntityModel().GetEnemies();
                // Enemies that do not accept dragging battles are skipped. The loop stops at the
                // first enemy BattleModel.AttackEnemy engages, so this loop starts at most one
                // fight.
                foreach (var enemy in enemies)
                {
                    var enemyMasterData = EnemyMaster.Find(enemy.EnemyTypeValue);

                    if (enemyMasterData.AcceptDraggingBattle == false)
                    {
                        continue;
                    }

                    var enemyEntityModel = EntityModelRepository.GetEnemyEntityModel(enemy);
                    var isBattle = BattleModel.AttackEnemy(this, enemyEntityModel);
                    if (isBattle)
                    {
                        break;
                    }
                }
            }


            // Runs on every tick, whether or not the search fired.
            BattleModel.Battle(this, runSeconds, true);


        }

        /// <summary>
        /// Places the character at a random empty slot through the repository's model for this
        /// entity, clears the pose, then sets IDLE.
        /// </summary>
        public void InitializeForMapChanged()
        {
            var characterEntityModel = EntityModelRepository.GetCharacterEntityModel(_characterEntity);
            var mapEntityModel = EntityModelRepository.GetMapEntityModel();
            var pos = mapEntityModel.GetRandomEmptyPosition();

            characterEntityModel.MapPositionIndexSubject = pos.index;
            this.ResetPose();

            State = CharacterEntityState.IDLE;
        }


        /// <summary>
        /// Only IDLE, WIN, DEAD and LEVELUP allow movement; attacking, dragging and the power stone
        /// states do not.
        /// </summary>
        public static bool CanMoveWithMovingPoint(CharacterEntity entity)
        {
            var state = entity.State;

            if(state == CharacterEntityState.IDLE 
               || state == CharacterEntityState.WIN
               || state == CharacterEntityState.DEAD
               || state == CharacterEntityState.LEVELUP)
            {
                return true;
            }

            return false;
        }

        public bool CanMoveWithMovingPoint()
        {
            return CanMoveWithMovingPoint(_characterEntity);
        }
       
        #region  User Status

        public int Level
		{
			get
			{
				return _characterEntity.Level;
			}
		}

        /// <summary>
        /// Entity base attack plus 2 + i * 0.0715153 for each level above 1; level 3 adds
        /// 4.2145459.
        /// </summary>
        public float AttackPower
        {
            get
            {
                float levelAttr = 0.0f;
                for (int i = 1; i < _characterEntity.Level; ++i)
                {
                    levelAttr += 2 + i * 0.0715153f;
                }
                return _characterEntity.AttackPower + levelAttr;
            }
        }

        public CharacterMasterType CharacterType
        {
            get { return this._characterEntity.CharactertTypeValue; }
        }
   

		/// <summary>
		/// Only items with counts left contribute; with none the sum is 0.
		/// </summary>
		public float GetItemsSearchPower() 
		{
            var searchValues = EntityRepository.FindItemEntities(_characterEntity.ItemIds)
                                               .Where(x => x.EffectiveCount > 0)
                                               .Select(x => x.CachedItemType.SearchValue);

			return searchValues.Sum();
		}
        public float GetItemsAttackPower()
        {
            var attackValues = EntityRepository.FindItemEntities(_characterEntity.ItemIds)
                                               .Where(x => x.EffectiveCount > 0)
                                               .Select(x => x.CachedItemType.AttackValue);

            return attackValues.Sum();
        }

		/// <summary>
		/// Never negative: NeedExp 300 with 250 exp gives 50, and the top level gives 0.
		/// </summary>
		public int GetRemainingExpForNextLevel()
		{
			var nextLevelData = GetNextLevelData(_characterEntity.Level);
			if(nextLevelData == null)
			{
				return 0;
			}

			return Mathf.Max(0, nextLevelData.NeedExp - _characterEntity.Exp);
		}


        public List<ItemEntity> GetGohanItems()
        {
            
            var items = EntityRepository.FindItemEntities(_characterEntity.ItemIds);

            return items.Where(x => x.CachedItemType.KindType == ItemKindType.GOHAN).ToList();
        }

        /// <summary>
        /// Collects OYATSU, FRUIT, DRUG and DRINK items.
        /// </summary>
        public List<ItemEntity> GetLightGohanItems()
        {
            var items = EntityRepository.FindItemEntities(_characterEntity.ItemIds);

            return items.Where(x => x.CachedItemType.KindType == ItemKindType.OYATSU
                                    || x.CachedItemType.KindType == ItemKindType.FRUIT
                                    || x.CachedItemType.KindType == ItemKindType.DRUG
                                    || x.CachedItemType.KindType == ItemKindType.DRINK).ToList();
        }


        /// <summary>
        /// Any recorded kill of this character selects a kill line based on the count; otherwise a
        /// random line is used. The result is kept until ResetVoiceText.
        /// </summary>
        public void GeneratoCharacterVoiceText() {
            
            var killedCount = EntityModelRepository.GetLogEntityModel().GetCharacterKilledCount(GetId());
            if(killedCount >= 1) {
                _voiceText = CharacterMasterTypeMethods.GetKilledVoiceText(GetEntity().CharactertTypeValue, killedCount);
            }
            else {
                _voiceText = CharacterMasterTypeMethods.GetRandomVoiceText(GetEntity().CharactertTypeValue);
            }
        }
        public string GetVoiceText() {
            
            return _voiceText;
        }

        public void ResetVoiceText() {

            _voiceText = string.Empty;
        }

        #endregion User Status

        /// <summary>
        /// Clears the pose explicitly, because setting IDLE does not.
        /// </summary>
        public void ResetForAddToMap()
        {
            ResetPose();
            State = CharacterEntityState.IDLE;
            MapPositionIndexSubject = EntityModelRepository.GetMapEntityModel().GetRandomEmptyPosition().index;
        }

        public void ResetForMapMove()
        {
            ResetForAddToMap();
        }

        /// <summary>
        /// Writes level 2 straight to the entity, so no LEVELUP state, event or dialog follows. Exp
        /// grows by 400 and passes through Exp before a save request. Position 10 is set with no
        /// emptiness check.
        /// </summary>
        public void ForceSetParamterForTutotialFinished()
        {
            MapPositionIndexSubject = 10;
            _characterEntity.Level = 2;
            PlayerCoreEntityModel.Instance.SetCharacterLevel(_characterEntity);
            _characterEntity.Exp += 400;
            Exp = _characterEntity.Exp;
            DataStoreSingletonModel.SaveAllRequest(true);
        }

 

    }
}
