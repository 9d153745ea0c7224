/*
 * Runs catch-up for the time the room was not updated: the elapsed time is cut into 20-second
 * steps, and these are simulated in batches spread over several calls. The caller gets a
 * RoomEntityModelAdvanceTimeData from GetAdvanceTimeData, passes it to AdvanceTime while that
 * returns true, then calls FinishedAdvanceTime to publish the resulting room state. Every step
 * that is not skipped recovers and drains the power stone, advances characters, enemies and
 * meters, and may spawn an enemy. It turns into game over when the stone runs out. Room state
 * lives in a BehaviorSubject whose values are written back into the current RoomEntity.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class RoomEntityModel
    {
        public static RoomEntityModel Instance = new RoomEntityModel();

        private RoomEntityModel()
        {
            // The subject is seeded from the repository's room entity. The subscription copies
            // every later state into _roomEntity.State unless _blockEntityRxUpdate is set.
            _roomEntity = EntityRepository.Instance.GetRoomEntity();

            StateRxProperty = new BehaviorSubject<RoomEntityState>(_roomEntity.State);
            StateRxProperty
                .Where(x => !_blockEntityRxUpdate)
                .Subscribe(x => { _roomEntity.State = x; });
        }

        public void ReSetUpEntity(RoomEntity roomEntity)
        {
            // The flag stops the write-back from storing the new entity's state into the old
            // entity. The swap happens only after the push, so later states reach the new entity.
            _blockEntityRxUpdate = true;
            StateRxProperty.OnNext(roomEntity.State);
            _roomEntity = roomEntity;
            _blockEntityRxUpdate = false;
        }

        public BehaviorSubject<RoomEntityState> StateRxProperty { get; private set; }

        private RoomEntity _roomEntity;
        private bool _blockEntityRxUpdate;
        private float _gameTimeSpeed = 1.0f;
        /// <summary>
        /// Length of one simulated step in seconds; the per-step recovery, damage, meter and spawn
        /// amounts are scaled by it.
        /// </summary>
        private readonly float _runAdvanceSeconds = 20.0f;
        /// <summary>
        /// A catch-up of at least 300 seconds, i.e. 15 steps, triggers forced poses or book reading
        /// at the end.
        /// </summary>
        private readonly float _forcePoseAdvanceTotalSeconds = 300.0f;
        /// <summary>
        /// Steps whose offset from the begin time exceeds this are skipped, so at most 2160 steps
        /// of 20 seconds are simulated.
        /// </summary>
        private readonly float _runAdvanceSecondsLimit = 43200.0f;
        /// <summary>
        /// Number of AdvanceTime calls one catch-up is split into.
        /// </summary>
        private readonly int _needRunAdvanceTimeCount = 10;
        /// <summary>
        /// Set when the power stone empties during catch-up; it stops further steps and makes
        /// FinishedAdvanceTime report game over.
        /// </summary>
        private bool _isGameOverForLoading;
        /// <summary>
        /// Chance per character of reading a book instead of taking a random pose.
        /// </summary>
        private float _readBookOdds = 0.05f;

        public void StartRoomLoading()
        {
            StateRxProperty.OnNext(RoomEntityState.LOADING);
        }

        public RoomEntityModelAdvanceTimeData GetAdvanceTimeData()
        {
            // Clears the game-over flag left by a previous catch-up before any step runs.
            _isGameOverForLoading = false;

            var playerModel = EntityModelRepository.GetPlayerEntityModel();

            var now = DateTimeUtils.Now();
            var timeSpan = now - playerModel.LastUpdateDateTimeRxProperty.Value;
            var pastSeconds = timeSpan.TotalSeconds;
            // Real elapsed seconds are scaled by _gameTimeSpeed; at 1.0, 1000 real seconds give
            // 1000 virtual seconds.
            var virtualPastSeconds = pastSeconds * _gameTimeSpeed;

            Debug.Log("AdvanceTime virtualPastSeconds=" + virtualPastSeconds);
            // Once FinishedAdvanceTime has run, and until ClearFinishedAdvanceTime, a no-op plan
            // is returned: RunCount 0 with ExecutedCount already at the maximum.
            if (_finishedAdvanceTime)
            {
                return new RoomEntityModelAdvanceTimeData
                {
                    Now = now,
                    TimeSpan = timeSpan,
                    RunCount = 0,
                    WaitSeconds = 0.3f,
                    PastSeconds = 0.0f,
                    ExecutedCount = _needRunAdvanceTimeCount,
                    ExecutedMaxCount = _needRunAdvanceTimeCount
                };
            }


            // A gap of 20 seconds or less runs no step and leaves the log as it was. Longer gaps
            // empty the log page so it records only this catch-up.
            if (virtualPastSeconds <= _runAdvanceSeconds)
            {
                return new RoomEntityModelAdvanceTimeData
                {
                    Now = now,
                    TimeSpan = timeSpan,
                    RunCount = 0,
                    WaitSeconds = 0.5f,
                    PastSeconds = 0.0f,
                    ExecutedCount = _needRunAdvanceTimeCount,
                    ExecutedMaxCount = _needRunAdvanceTimeCount
                };
            }
            else
            {
                //make empty log page
                EntityModelRepository.GetLogEntityModel().Reset();
            }

            // Only whole steps count: 1010 virtual seconds give 50 steps, and the last 10 seconds
            // are dropped.
            var runCount = (int) (virtualPastSeconds / _runAdvanceSeconds);
            return new RoomEntityModelAdvanceTimeData
            {
                Now = now,
                TimeSpan = timeSpan,
                RunCount = runCount,
                WaitSeconds = 0.1f,
                PastSeconds = virtualPastSeconds,
                ExecutedCount = 0,
                ExecutedMaxCount = _needRunAdvanceTimeCount
            };
        }

        public bool AdvanceTime(RoomEntityModelAdvanceTimeData advanceTimeData)
        {
            if (advanceTimeData.RunCount == 0)
            {
                return false;
            }

            // This is the number of steps per call, rounded up by adding one. For example, 50
            // steps give 50/10+1 = 6, so call k runs steps 6k+1 to 6k+6. Call 8 runs steps 49 and
            // 50, then stops at 51, and call 9 runs none.
            var needCount = advanceTimeData.RunCount / _needRunAdvanceTimeCount + 1;

            for (var i = 1; i <= needCount; i++)
            {
                if (_isGameOverForLoading)
                {
                    break;
                }

                var count = advanceTimeData.ExecutedCount * needCount + i;
                if (count > advanceTimeData.RunCount)
                {
                    Debug.Log($"break for runcount {count},{advanceTimeData.RunCount}");
                    break;
                }

                // The step index times 20 is the offset from the begin time, used only for the
                // limit and midnight checks; each step always simulates 20 seconds.
                AdvanceSeconds(advanceTimeData, count * (int) _runAdvanceSeconds);
            }

            advanceTimeData.ExecutedCount++;
            // True is returned until the tenth call. That call runs the closing work below once
            // and returns false.
            if (advanceTimeData.ExecutedCount >= _needRunAdvanceTimeCount)
            {
                var mapModel = EntityModelRepository.GetMapEntityModel();

                var bossMeterModel = EntityModelRepository.GetBossMeterEntityModel();
                // The meter is reset only when the boss is actually placed; without an empty
                // position it stays full and is tried again at the next catch-up.
                if (bossMeterModel.IsMax())
                {
                    var bossEnemy = PopBossEnemy();
                    if (bossEnemy != null && mapModel.AddEnemy(bossEnemy))
                    {
                        bossMeterModel.Reset();
                    }
                }

                if (!ApplicationModel.ShouldMidnight())
                {
                    // At 15 or more steps, and when ForceGenerate returns false, each character
                    // either reads a book with 5% odds or takes a random pose and move.
                    if (advanceTimeData.RunCount * _runAdvanceSeconds >= _forcePoseAdvanceTotalSeconds)
                    {
                        if (!PhotoQuestForceGenerator.ForceGenerate())
                        {
                            mapModel.GetCharacters().ForEach(character =>
                            {
                                var characterEntityModel = EntityModelRepository.GetCharacterEntityModel(character);
                                if (_readBookOdds > UnityEngine.Random.Range(0.0f, 1.0f))
                                {
                                    characterEntityModel.ReadBook();
                                }
                                else
                                {
                                    characterEntityModel.HoldRandomPoseAndRandomMove(mapModel.GetMapType().Value);
                                }
                            });
                        }
                    }
                }


                // Characters passing the voice roll get a voice line. A character is skipped when
                // every moving point's index equals its position index, which also holds with no
                // moving points. It is also skipped when it is neither idle nor holding a pose.
                mapModel.GetCharacters()
                    .Where(x => _voiceOdds > UnityEngine.Random.Range(0.0f, 1.0f))
                    .ForEach((cnt, x) =>
                    {
                        var movingPoints = EntityModelRepository.GetMapEntityModel().GetMapType().GetMovingPoints();
                        var characterModel = EntityModelRepository.GetCharacterEntityModel(x);
                        var isOnAllMapPoints = movingPoints.All(position =>
                            position.index == characterModel.MapPositionIndexSubject);
                        if (isOnAllMapPoints)
                        {
                            return;
                        }

                        if (characterModel.State != CharacterEntityState.IDLE &&
                            !characterModel.HoldingPose())
                        {
                            return;
                        }

                        characterModel.GeneratoCharacterVoiceText();
                    });

                var playerEntityModel = EntityModelRepository.GetPlayerEntityModel();
                // Moving the last-update time to this catch-up's Now makes the next
                // GetAdvanceTimeData measure from here, so the same span is not simulated twice.
                playerEntityModel.LastUpdateDateTimeRxProperty.OnNext(advanceTimeData.Now);

                SetDatetimeInLog(advanceTimeData);

                return false;
            }

            return true;
        }

        private void SetDatetimeInLog(RoomEntityModelAdvanceTimeData advanceTimeData)
        {
            EntityModelRepository.GetLogEntityModel().BeginDateTime = advanceTimeData.GetBeginDateTime();
            EntityModelRepository.GetLogEntityModel().EndDateTime = advanceTimeData.GetEndDateTime();
        }

        public void FinishedAdvanceTime()
        {
            // The flag is set first, so GetAdvanceTimeData returns the no-op plan from now on.
            // FINISH_LOADING is always pushed before the final GAMEOVER, MIDNIGHT or IDLE state.
            _finishedAdvanceTime = true;
            StateRxProperty.OnNext(RoomEntityState.FINISH_LOADING);
            if (_isGameOverForLoading)
            {
                StateRxProperty.OnNext(RoomEntityState.GAMEOVER);
            }
            else
            {
                StateRxProperty.OnNext(
                    ApplicationModel.ShouldMidnight() ? RoomEntityState.MIDNIGHT : RoomEntityState.IDLE);
            }
        }

        private void AdvanceSeconds(RoomEntityModelAdvanceTimeData advanceTimeData, int pastSeconds)
        {
            if (_isGameOverForLoading)
            {
                return;
            }

            // pastSeconds is the step's offset from the begin time; step 2161 gives 43220, which
            // is above 43200, so that step is skipped.
            if (pastSeconds > _runAdvanceSecondsLimit)
            {
                Debug.Log("skip AdvanceSeconds " + _runAdvanceSecondsLimit + "," + pastSeconds);
                return;
            }

            var stepDateTime = advanceTimeData.GetBeginDateTime().AddSeconds(pastSeconds);
            // A step whose time ApplicationModel.IsInMidnight reports as midnight is skipped
            // entirely.
            if (ApplicationModel.IsInMidnight(stepDateTime))
            {
                return;
            }

            var playerEntityModel = EntityModelRepository.GetPlayerEntityModel();

            var mapModel = EntityModelRepository.GetMapEntityModel();

            // Both subscriptions live only for this step. Drops are counted into the log, and an
            // enemy turning ESCAPE damages the power stone by its escape attack.
            var disposableAddDropItem = mapModel.AddDropItemEvent
                .Subscribe(dropItem =>
                {
                    EntityModelRepository.GetLogEntityModel()
                        .IncrementItemDropCount(dropItem.ItemTypeValue);
                });
            var disposableChanged = EnemyModel.StateChangedEvent
                .Where(x => x.State == EnemyEntityState.ESCAPE)
                .Subscribe(x =>
                {
                    var enemyEntityModelFromEnemyEntity = EntityModelRepository.GetEnemyEntityModel(x);
                    playerEntityModel.DamagePowerStone(
                        EntityModelRepository.GetEnemyEntityModel(x).AttackStonePowerWhenEscape());
                    UnityEngine.Debug.Log(
                        "iescaape damage!!" + EntityModelRepository.GetEnemyEntityModel(x).AttackStonePowerWhenEscape());
                });

            // Recovery uses the step length and the enemy count before this step's enemy damage
            // and spawn.
            playerEntityModel.RecoverPowerStone(_runAdvanceSeconds, mapModel.GetEnemies().Count);

            mapModel.GetCharacters().ForEach(character =>
            {
                var characterEntityModel = EntityModelRepository.GetCharacterEntityModel(character);
                characterEntityModel.AdvanceSeconds(_runAdvanceSeconds);
            });

            mapModel.GetEnemies().ForEach(enemy =>
            {
                var enemyEntityModel = EntityModelRepository.GetEnemyEntityModel(enemy);
                enemyEntityModel.AddInHomeSeconds(_runAdvanceSeconds);
                if (enemyEntityModel.State == EnemyEntityState.AT_CORE_STATE)
                {
                    // Enemies at the core drain their per-second attack times 20 for this step.
                    var needPowerStone = enemyEntityModel.AttackStonePowerPerSeconds() * _runAdvanceSeconds;
                    playerEntityModel.DamagePowerStone(needPowerStone);
                }

                // Escape is tried only for an enemy that is over its time, and the log counts it
                // only when Escape returns true.
                if (enemyEntityModel.IsOverTime() && enemyEntityModel.Escape())
                {
                    EntityModelRepository.GetLogEntityModel().AddEscapedCount();
                }
            });

            // At most one enemy can spawn per step, and only if the map accepts it.
            var enemy = PopEnemyPerSeconds();
            if (enemy != null && mapModel.AddEnemy(enemy))
            {
                EntityModelRepository.GetLogEntityModel().AddPopCount();
            }

            var bossMeterModel = EntityModelRepository.GetBossMeterEntityModel();
            bossMeterModel.AdvanceSeconds(_runAdvanceSeconds);

            var enemyMeterModel = EntityModelRepository.GetEnemyMeterEntityModel();
            enemyMeterModel.AdvanceSeconds(_runAdvanceSeconds, mapModel.GetMapType().Value);

            // The escape handler is disposed before game-over handling, so forced escapes below do
            // not reach it. The drop counter stays subscribed until the end of the method.
            disposableChanged.Dispose();

            // An empty stone ends the catch-up. Characters are moved to random empty positions and
            // killed, and enemies are forced to escape. The flag then stops the remaining steps
            // and calls.
            if (playerEntityModel.PowerStoneHPRxProperty.Value <= 0.0f)
            {
                mapModel.GetCharacters().ForEach(character =>
                {
                    var characterEntityModel = EntityModelRepository.GetCharacterEntityModel(character);
                    var position = mapModel.GetRandomEmptyPosition();
                    characterEntityModel.MapPositionIndexSubject = position.index;
                    characterEntityModel.ForceDead();
                });

                mapModel.GetEnemies().ForEach(enemyEntity =>
                {
                    var enemyEntityModel = EntityModelRepository.GetEnemyEntityModel(enemyEntity);
                    enemyEntityModel.ForceEscape();
                });

                _isGameOverForLoading = true;
            }

            disposableAddDropItem.Dispose();
        }

        private EnemyEntity PopBossEnemy()
        {
            // The boss type comes from the player's map type. Null is returned when the map has no
            // empty position.
            var playerEntityModel = EntityModelRepository.GetPlayerEntityModel();
            var mapType = playerEntityModel.GetMapType();
            var bossType = mapType.GetBossEnemeyType();
            var position = EntityModelRepository.GetMapEntityModel().GetRandomEmptyPosition();
            if (position == null)
            {
                return null;
            }

            return new EnemyEntity(bossType)
            {
                MapPositionIndex = position.index
            };
        }

        private EnemyEntity PopEnemyPerSeconds()
        {
            var playerEntityModel = EntityModelRepository.GetPlayerEntityModel();
            var mapType = playerEntityModel.GetMapType();
            var enemyMeterModel = EntityModelRepository.GetEnemyMeterEntityModel();
            var odds = UnityEngine.Random.Range(0.0f, 1.0f);
            // This is the spawn chance per step. With AppearanceCountPerSec 0.01 and an up ratio
            // of 1, 0.01*20*1 = 0.2 gives a 20% chance. A value of 1 or more always spawns unless
            // no position is free.
            var appearance = mapType.AppearanceCountPerSec * _runAdvanceSeconds * enemyMeterModel.GetEnemyUpRatio();
            if (odds < appearance)
            {
                UnityEngine.Debug.Log("pop enemy!");
                var appearanceEnemyType = mapType.GetRandomEnemyType();
                var enemyType = EnemyMaster.Find(appearanceEnemyType.Type);
                var position = EntityModelRepository.GetMapEntityModel().GetRandomEmptyPosition();
                return position == null
                    ? null
                    : new EnemyEntity(enemyType)
                    {
                        MapPositionIndex = position.index
                    };
            }

            return null;
        }

        private bool _finishedAdvanceTime;
        private float _voiceOdds;

        /// <summary>
        /// Must be called before a new catch-up, or GetAdvanceTimeData keeps returning the no-op
        /// plan.
        /// </summary>
        public void ClearFinishedAdvanceTime()
        {
            _finishedAdvanceTime = false;
        }

        public void ResetGameOver()
        {
            // Only acts in GAMEOVER. The room returns to IDLE, and the boss meter and player
            // models run their GameOver handling.
            if (StateRxProperty.Value != RoomEntityState.GAMEOVER)
            {
                return;
            }

            StateRxProperty.OnNext(RoomEntityState.IDLE);
            EntityModelRepository.GetBossMeterEntityModel().GameOver();
            EntityModelRepository.GetPlayerEntityModel().GameOver();
        }
    }
}
