/*
 * Drives one room character's on-screen object from its CharacterEntityModel by subscribing, in
 * Start, to the model's HP, state, map position, item, level-up and removal streams, and to
 * pointer, trigger and update events. State changes reach StateExitProcess for the old state and
 * then StateEnterProcess for the new one, while StateIdleProcess runs every frame once prevState
 * has caught up with the model. All animation requests go through animationRxProperty, which feeds
 * both the Animator bools and the speech-bubble controller. HP values collected in damageBuffer
 * are turned into damage pop-ups by two separate streams, one counting HP changes and one watching
 * the end of an ATTACKING state. entityModel must be assigned before Start runs, which the static
 * Instantiate helper does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    /// <summary>
    /// 部屋シーンのキャラクターを制御するコンポーネント.
    /// </summary>
    public class RoomSceneCharacterController : MonoBehaviour
    {
        public CharacterEntityModel entityModel;
        public GameObject HPBar;
        public GameObject CharacterSprite;
        public GameObject LevelUp;
        public GameObject MokuMoku;
        public GameObject CharacterFukidashi;
        public ParticleSystem ItemGetParticle;
        public PointerEventTrigger PointerEventTrigger;
        public AudioSource ItemUseAudioSource;
        public AudioSource LoseAudioSource;
        public AudioSource EnterPowerStoneAudioSource;

        /// <summary>
        /// Starts as the nullable generator so the field is never null; Start replaces it with the
        /// scene's generator before any pop-up subscription is made.
        /// </summary>
        [NotNull]
        RoomDamagePopUpTextGeneratable _damagePopUpTextGenerator =
            new RoomDamagePopUpTextGeneratorNullable();

        Animator animator;
        /// <summary>
        /// Current animation name; each name N is played by setting the Animator bool "Is" + N, and
        /// the previous name's bool is cleared by the Zip pipeline in Start.
        /// </summary>
        BehaviorSubject<string> animationRxProperty = new BehaviorSubject<string>("Idle");
        /// <summary>
        /// Holds false until the character's AnimatorController is assigned, then true; being a
        /// BehaviorSubject, late subscribers still receive the latest value.
        /// </summary>
        BehaviorSubject<bool> loadedAnimatorControllerEvent = new BehaviorSubject<bool>(false);
        Subject<Vector3> EnterPowerStoneEvent = new Subject<Vector3>();
        /// <summary>
        /// Last state handled by the state subscription; the per-frame idle sequence compares it
        /// with the model's state to skip frames in which the enter/exit handlers have not run yet.
        /// </summary>
        CharacterEntityState prevState;
        /// <summary>
        /// Tracks whether the pointer is still held; read when a drag battle coroutine finishes to
        /// decide whether to return to DRAG.
        /// </summary>
        bool IsMouseDown = false;
        bool IsCollisionPowerStone = false;
        /// <summary>
        /// Distinct HP values seen since the last pop-up; index 0 is the oldest, so first minus
        /// last is the HP lost over the buffered period.
        /// </summary>
        List<float> damageBuffer = new List<float>();
        Subject<int> damagePopUpEvent = new Subject<int>();
        /// <summary>
        /// Both power-stone tweens share this name so one StopByName call halts the scale and the
        /// move together.
        /// </summary>
        string ITWEEN_NAME_ENTER_POWER_STONE = "character_enter_powerstone";
        /// <summary>
        /// True after a battle started by dragging onto an enemy, false after one started from the
        /// IDLE sequence; while true, the 30-change HP pop-up stream ignores HP updates.
        /// </summary>
        bool _isDragBattle = false; // ドラッグ出撃しているかのフラグ

        void Start()
        {
            // Must run before the pop-up subscription below so that pop-ups use the scene's
            // generator rather than the nullable placeholder.
            _damagePopUpTextGenerator = RoomSceneComponentsController.GetRoomDamagePopUpTextGenerator();

            // ダメージを表示
            damagePopUpEvent.Subscribe(damage => {
                // Uses the local position, so a character parented under a moving point pops up at
                // its offset from that parent.
                _damagePopUpTextGenerator.Popup(damage, gameObject.transform.localPosition, RoomDamagePopupTextType.Character);
            });

            //hpの監視
            CharacterModel.GetHpBehaviorObservableOf(entityModel)
                      .Subscribe(hp=>{
                          // Forwards each HP value to the bar for display; the bar's maximum is
                          // set just after, from the model.
                          HPBar.GetComponent<RoomSceneHPBarController>().HpDisplayObserver.OnNext(hp);
                      }).AddTo(gameObject);

            HPBar.GetComponent<RoomSceneHPBarController>().maxHP = entityModel.MaxHP();
            HPBar.SetActive(true);
            // The bubble controller receives the same subject, so every animation name requested
            // here also reaches it.
            CharacterFukidashi.GetComponent<RoomSceneCharacterFukidashiController>().SetUp(animationRxProperty);

            // 指定のAnimationClipを持つAnimatorControllerの作成と置き換えと再生
            animator= CharacterSprite.GetComponent<Animator>();
            // キャラにあわせたAnimatorControllerのロード、実行
            CharacterModel.GetCharacterAnimatorControllerObservable(entityModel.GetEntity().CharactertTypeValue)
                          .Subscribe(controller=>{
                              // The controller arrives asynchronously; animation requests made
                              // before this are dropped by the Zip pipeline's null check, so the
                              // current name is applied directly here instead.
                              animator.runtimeAnimatorController=controller;
                              animator.SetBool("Is"+animationRxProperty.Value,true);
                              loadedAnimatorControllerEvent.OnNext(true);
                          }).AddTo(gameObject);

            prevState = entityModel.State;

            // 指定位置に移動
            CharacterModel.GetMapPositionIndexBehaviorObservableOf(entityModel)
                          .ObserveOnMainThread() // みょんみょん対策(コレクション変更された時に反映できないことがあるのを対応)
                          .Subscribe(x =>
                          {
                              // Looks up coordinates in the player's current map type; the index
                              // comes from the model's map position stream.
                              var mapPos = EntityModelRepository.GetPlayerEntityModel()
                                                           .GetMapType().GetPostionOrDefaultAt(x);

                              // A moving point carries the character as a child, so the character
                              // is re-parented under that point's CharacterObj and zeroed locally
                              // to follow it.
                              if (mapPos.IsMovingPoint && entityModel.CanMoveWithMovingPoint())
                              {
                                  // Objects whose controller reports no map position are filtered
                                  // out before comparing indexes; FirstOrDefault leaves
                                  // movingPoint null when no index matches.
                                  var movingPoints = GameObject.FindGameObjectsWithTag("MovingPoint");
                                  var movingPoint = movingPoints.Where(y=>y.GetComponent<RoomSceneMovingPointController>().GetMapPosition()!=null)
                                                  .FirstOrDefault(y => y.GetComponent<RoomSceneMovingPointController>().GetMapPosition().index == mapPos.index);
                                  gameObject.transform.parent = movingPoint.GetComponent<RoomSceneMovingPointController>().CharacterObj.transform;
                                  gameObject.transform.localPosition = new Vector3(0, 0, 0);
                              }
                              else
                              {
                                  // Detaching first makes the following localPosition equal the
                                  // world position (X, Y).
                                  gameObject.transform.parent = null;
                                  gameObject.transform.localPosition = new Vector3(mapPos.X, mapPos.Y, 0);
                              }
                              // Sorting orders are recomputed after every move so overlapping
                              // objects stack consistently.
                              RoomSceneUtils.CalcAndFittingObjectsOrder();
                          }).AddTo(gameObject);

            // アニメーション実行
            animationRxProperty
                .ObserveOnMainThread()
                .Zip(animationRxProperty.Skip(1), (x,y) => new {OldValue=x, NewValue=y})
                .Where(x=> this.animator.runtimeAnimatorController != null)
                .Subscribe(t =>
                {
                    // Zip pairs the n-th value with the (n+1)-th, e.g. "Idle" then "Eat" yields
                    // Old = "Idle", New = "Eat", clearing IsIdle and setting IsEat so only one
                    // animation bool stays on.
                    animator.SetBool("Is"+t.OldValue, false);
                    animator.SetBool("Is"+t.NewValue, true);
                }).AddTo(gameObject);

            // キャラの状態を監視して
            CharacterModel.GetStateBehaviorObservableOf(entityModel)
                           .ObserveOnMainThread()
                           .Subscribe(x =>
                           {
                               // Exit runs before enter, so the old state's cleanup (e.g. leaving
                               // DRAG snaps to a map position) happens before the new state's
                               // setup; prevState is updated last.
                               StateExitProcess(prevState);
                               StateEnterProcess(x);
                               prevState = x;
                           }).AddTo(gameObject);

            // アイテムを使って行動
            CharacterModel.GetAddItemObservableOf(entityModel)
                          .ObserveOnMainThread()
                          .Subscribe(x =>
                          {
                              // Clear before Play restarts the particle burst even if the previous
                              // one is still running.
                              ItemGetParticle.Clear();
                              ItemGetParticle.Play();
                              ItemUseAudioSource.Play();
                              // POSE items play the item's own pose and trigger a shutter-chance
                              // check; DRINK and DRUG reuse the Win motion; any other kind plays
                              // Eat.
                              if (x.CachedItemType.KindType == ItemKindType.POSE)
                              {
                                  animationRxProperty.OnNext(x.CachedItemType.PoseName);
                                  RoomSceneShutterChanceModel.GetShutterChanceCheckEventObserver().OnNext(Unit.Default);
                              }
                              else if (x.CachedItemType.KindType == ItemKindType.DRINK
                                       || x.CachedItemType.KindType == ItemKindType.DRUG)
                              {
                                  animationRxProperty.OnNext("Win");

                              }
                              else
                              {
                                  animationRxProperty.OnNext("Eat");
                              }
                          }).AddTo(gameObject);

            // Idle 状態時に起きるシーケンス１
            this.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    // The state subscription is delivered via ObserveOnMainThread, so for a frame
                    // after a change the model's State can differ from prevState; skipping those
                    // frames keeps StateIdleProcess from acting before StateEnterProcess.
                    if (prevState != entityModel.State)
                    {
                        return; // StateEnterProcessを実行しなかったフレームはスキップ
                    }
                    // Runs every frame; what it does depends on the state, e.g. following the
                    // mouse in DRAG or attacking in ATTACKING.
                    StateIdleProcess(entityModel.State);
                });
            
             // ポーズをとる処理
             this.UpdateAsObservable()
                 .Where(_ => entityModel.Level>1) // レベル1のキャラは除く
                 .Where(_ => animationRxProperty.Value == "Idle") // idle状態の時
                 .Skip(180+UnityEngine.Random.Range(0, 180)) // 3秒から6秒後
                 .FirstOrDefault()
                 .TakeUntil(CharacterModel.GetStateBehaviorObservableOf(entityModel)    // キャラをドラッグで動かした場合はこの処理を終了
                                 .Where(state => state == CharacterEntityState.DRAG))
                 .RepeatUntilDestroy(gameObject)                                        // 終了したらループさせる
                 .Where(_ => !TutorialModel.IsInTutorial())                             // チュートリアルが動いていない時
                 .Subscribe(_ =>
                 {
                     // ForceHoldPose decides whether the sit pose is taken; the animation and
                     // shutter check only follow a true result.
                     string sitPoseName = CharacterPoseMaster.Find(CharacterPoseMasterType.Sit).PoseName;
                     if (entityModel.ForceHoldPose(sitPoseName))
                     {
                         animationRxProperty.OnNext(sitPoseName);
                         RoomSceneShutterChanceModel.GetShutterChanceCheckEventObserver().OnNext(Unit.Default);
                     }
                 });

            // 石コンフィグトリガー判定
            this.OnTriggerStay2DAsObservable()
                .Where(coll2D => coll2D.gameObject.CompareTag("PowerStone"))
                .Subscribe(coll2D =>
                {
                    // Set on every frame of overlap with a power stone and read on pointer release
                    // to decide whether the character enters the stone.
                    IsCollisionPowerStone = true;
                });

            // 石コンフィグトリガー判定
            this.OnTriggerExit2DAsObservable()
                .Where(coll2D => coll2D.gameObject.CompareTag("PowerStone"))
                .Subscribe(coll2D =>
                {
                    // Cleared on leaving the stone's trigger; StateEnterProcess also clears it on
                    // STAY_POWER_STONE_OPEN.
                    IsCollisionPowerStone = false;

                });

            // 石コンフィグインアニメーション
            EnterPowerStoneEvent
                .ObserveOnMainThread()
                .Subscribe(startposition =>
                {
                    // The start position is the character's position at release; it then shrinks
                    // to zero scale while moving to a fixed point over one second.
                    EnterPowerStoneAudioSource.Play();
                    gameObject.transform.localPosition = startposition;
                    iTween.ScaleTo(gameObject, iTween.Hash("name", ITWEEN_NAME_ENTER_POWER_STONE, "scale", new Vector3(0, 0, 0), "time", 1d));
                    iTween.MoveTo(gameObject, iTween.Hash("name", ITWEEN_NAME_ENTER_POWER_STONE, "position", new Vector3(-2.1f, -4.25f, 0f), "time", 1d));
                    // Moves the character to the drag layer so it draws above other characters
                    // during the tween.
                    ChangeSortingLayer("ForegroundCharacterMove");
                }).AddTo(gameObject);

            // 石コンフィグで解放された
            RoomScenePowerStoneModel.GetPowerStoneOpenEventObservable()
                .ObserveOnMainThread()
                .Where(data => data.CharacterEntityModel.GetId() == entityModel.GetId())
                .Subscribe(data =>
                {
                    // Halts both power-stone tweens; any exception from iTween here is swallowed
                    // so the rest of the release still runs.
                    try
                    {
                        iTween.StopByName(ITWEEN_NAME_ENTER_POWER_STONE);
                    }
                    catch (Exception)
                    {
                        // 何もしない
                    }
                    // Undoes the tween's shrink to zero before placing the character at the
                    // position carried by the event.
                    transform.localScale = new Vector3(1, 1, 1);
                    transform.localPosition = data.Position;
                    // Goes through the state subscription, so StateEnterProcess for
                    // STAY_POWER_STONE_OPEN picks the animation and moves the character to the
                    // UIPopup layer.
                    entityModel.State = CharacterEntityState.STAY_POWER_STONE_OPEN;
                }).AddTo(gameObject);

            // 敵弾接触判定
            this.OnTriggerEnter2DAsObservable()
                .Where(coll2D => coll2D.gameObject.CompareTag("EnemyBullet"))
                .ThrottleFirst(TimeSpan.FromSeconds(1))
                .Where(_ => entityModel.State == CharacterEntityState.IDLE
                            || entityModel.State == CharacterEntityState.LEVELUP
                            || entityModel.State == CharacterEntityState.WIN)
                .Subscribe(coll2D =>
                {
                    // Only IDLE, LEVELUP and WIN take bullet damage, and ThrottleFirst sits before
                    // that check, so the first bullet contact in each one-second window starts the
                    // window even if the state check then drops it.
                    float damage = coll2D.gameObject.GetComponent<RoomSceneEnemyBulletController>().GetDamage();
                    entityModel.Damage(damage);
                    // The pop-up shows the damage truncated to an int, e.g. 2.7 is shown as 2.
                    damagePopUpEvent.OnNext((int)damage);
                    // HPが0になった時
                    if (entityModel.IsDead())
                    {
                        // Called right after the damage that brought HP to the dead condition, so
                        // the model's death handling starts on the hit itself.
                        entityModel.Dead();
                    }
                });

            // 敵とドラッグ状態で衝突したらバトルするかStateをDRAGに戻す
            this.OnTriggerEnter2DAsObservable()
                .Where(coll2D => entityModel.State == CharacterEntityState.DRAG)
                .Where(coll2D => coll2D.gameObject.CompareTag("Enemy"))
                .Subscribe(coll2D =>
                {
                    var enemyEntity = coll2D.gameObject.GetComponent<RoomSceneEnemyController>().entityModel;
                    // Collisions only matter while DRAG; the drag battle starts only if both
                    // BattleModel checks pass, otherwise the character stays dragged.
                    if (!BattleModel.CanDraggingBattle(entityModel, enemyEntity))
                    {
                        // バトル出撃できない場合はなにも処理しない
                        return;
                    }
                    if (!BattleModel.AttackEnemy(entityModel, coll2D.gameObject.GetComponent<RoomSceneEnemyController>().entityModel)) {
                        // チュートリアル中はバトルに入れない
                        return;
                    }
                    // ドラッグ出撃を通知する
                    coll2D.gameObject.GetComponent<RoomSceneEnemyController>().SetDragBattle(true);
                    // Marks the battle as drag-started so the 30-change HP pop-up stream ignores
                    // HP updates until an IDLE-started battle clears the flag.
                    _isDragBattle = true;
                    // Passed to DraggingAttack, which spreads this count over five quick rounds
                    // before normal per-frame attacks.
                    int attackCount = BattleModel.GetNeedAttackCount(entityModel, 1);
                    // ラグを解消するために敵の体力を調整するために最初の攻撃だけ攻撃回数を多くする
                    Observable.FromCoroutine(x => DraggingAttack(attackCount)).Subscribe(_ =>
                    {
                        // FromCoroutine emits when DraggingAttack ends, i.e. once the state leaves
                        // ATTACKING; if the pointer is still held, the character goes back to DRAG
                        // so the player can keep dragging.
                        if (IsMouseDown)
                        {
                            entityModel.State = CharacterEntityState.DRAG;
                        }
                    });
                });

            // hp減少値を合計して数値をキューに入れる為の準備を行う
            CharacterModel.GetHpBehaviorObservableOf(entityModel)
                          .ObserveOnMainThread()
                          .DistinctUntilChanged()
                          .Subscribe(x =>
                          {
                              // Every distinct HP value is appended; the two streams below read
                              // and clear this list to compute pop-up amounts.
                              damageBuffer.Add(x);
                          }).AddTo(gameObject);

            // hp減少を一定間隔持続した場合数値をキューに入れる(早い払い攻撃用)
            CharacterModel.GetHpBehaviorObservableOf(entityModel)
                          .ObserveOnMainThread()
                          .DistinctUntilChanged()
                          .Where(x => !_isDragBattle)
                          .Buffer(30)
                          .Where(x => damageBuffer[0] - damageBuffer[damageBuffer.Count - 1] >= 1)
                          .Subscribe(x =>
                          {
                              // After every 30 distinct HP changes, the loss since the oldest
                              // buffered value is shown, e.g. damageBuffer running from 100 down
                              // to 71 shows 29; the buffer is then cleared for the next period.
                              int damage = (int)(damageBuffer[0] - damageBuffer[damageBuffer.Count - 1]);
                              damagePopUpEvent.OnNext(damage);
                              damageBuffer.Clear();
                          }).AddTo(gameObject);
            // hp減少を一定フレームでリセットさせる
            // 出撃してる状態 or ドラッぐして殴られた場合はキューに入れる
            CharacterModel.GetStateBehaviorObservableOf(entityModel)
                          .ObserveOnMainThread()
                          .DistinctUntilChanged()
                          .Buffer(2, 1)
                          .Where(list => list[0] == CharacterEntityState.ATTACKING && !(list[1] == CharacterEntityState.ATTACKING))
                          .Subscribe(x =>
                          {
                              // Buffer(2, 1) gives sliding pairs of consecutive distinct states;
                              // this runs on the pair whose first entry is ATTACKING and second is
                              // not, i.e. when an attack ends.
                              if (damageBuffer.Count >= 2)
                              {
                                  // Computed before the list is cleared below, so the delayed
                                  // pop-up keeps its own amount.
                                  int damage = (int)(damageBuffer[0] - damageBuffer[damageBuffer.Count - 1]);
                                  // 数フレーム遅らせてダブルダメ現象を解消
                                  Observable.TimerFrame(30 - damageBuffer.Count).Subscribe(_ =>
                                  {
                                      // The delay is 30 minus the buffered count in frames, e.g.
                                      // 12 buffered values wait 18 frames.
                                      damagePopUpEvent.OnNext(damage);
                                  });
                              }
                              // Cleared even when fewer than two values were buffered, so the next
                              // attack starts from a fresh history.
                              damageBuffer.Clear();
                          }).AddTo(gameObject);

            // レベルアップエフェクト表示イベント
            CharacterModel.GetLevelUpObservableOf(entityModel)
                          .ObserveOnMainThread()
                          .Subscribe(entity =>
                          {
                              // The effect stays visible until StateExitProcess leaves LEVELUP and
                              // hides it.
                              LevelUp.SetActive(true);
                          }).AddTo(gameObject);

            // 押下監視
            this.PointerEventTrigger.PointerEvent
                .Subscribe(state =>
                {
                    switch (state)
                    {
                        // None and OnDragging need no handling; movement during a drag is done
                        // every frame by StateIdleProcess.
                        case PointerEventTrigger.PointerEventState.None:
                            break;
                        case PointerEventTrigger.PointerEventState.OnDown:
                            IsMouseDown = true;
                            // Dragging needs the model's CanDrag, not midnight, and a tutorial
                            // step other than the two photo-quest steps.
                            if (entityModel.CanDrag() && !ApplicationModel.ShouldMidnight() && TutorialModel.GetCurrentTutorialStep() != TutorialStep.BeforePhotoQuest
                            && TutorialModel.GetCurrentTutorialStep() != TutorialStep.DoPhotoQuest)
                            {
                                // An attacking character is taken out of the battle; otherwise
                                // only its reference to an attacking enemy is dropped before
                                // entering DRAG.
                                if (entityModel.State == CharacterEntityState.ATTACKING)
                                {
                                    BattleModel.StopAttacking(entityModel);
                                }
                                else
                                {
                                    entityModel.RemoveAttackingEnemyRef(); // 逃げた敵に正しく攻撃できるように
                                }

                                // Triggers StateExitProcess for the old state and
                                // StateEnterProcess for DRAG via the state subscription.
                                entityModel.State = CharacterEntityState.DRAG;
                                // チュートリアル中はフラグ立てる
                                if (TutorialModel.IsInTutorial())
                                {
                                    TutorialModel.HookCharacterBeginDrag();
                                }

                            }
                            break;
                        case PointerEventTrigger.PointerEventState.OnUp:
                            IsMouseDown = false;
                            // Releasing over a power stone enters it when the model allows, and
                            // takes priority over returning from DRAG to IDLE.
                            if (IsCollisionPowerStone && entityModel.CanStayPowerStone())
                            {
                                entityModel.StayPowerStone();
                                // Passes the release position as the start of the enter-stone
                                // tween.
                                EnterPowerStoneEvent.OnNext(gameObject.transform.localPosition);
                            }
                            else if (entityModel.State == CharacterEntityState.DRAG)
                            {
                                // Leaving DRAG runs StateExitProcess, which snaps the character to
                                // the nearest empty map position.
                                entityModel.State = CharacterEntityState.IDLE;
                                if (TutorialModel.IsInTutorial())
                                {
                                    TutorialModel.HookCharacterEndDrag();
                                }
                            }
                            break;
                        case PointerEventTrigger.PointerEventState.OnSingleTap:
                            // A book pose takes precedence: it is reset and the comic scene is
                            // opened instead of the detail box.
                            if (entityModel.IsBookPose())
                            {
                                // 本を開かせるポーズ中だった場合はコミックへ
                                entityModel.ResetPose();
                                SceneUtils.GoComicScene();
                            }
                            else if(entityModel.State != CharacterEntityState.STAY_POWER_STONE
                                    && entityModel.State != CharacterEntityState.STAY_POWER_STONE_OPEN)
                            {
                                // 詳細画面表示
                                RoomSceneComponentsController.FindCharacterDetailBoxController()
                                                             .Show(entityModel,
                                                                 EntityModelRepository.GetPlayerEntityModel()
                                                                                      .MapTypeValueRxProperty.Value);
                            }
                            break;
                        // Position updates during a drag come from StateIdleProcess reading the
                        // mouse, not from this event.
                        case PointerEventTrigger.PointerEventState.OnDragging:
                            break;
                        default:
                            // Reached only for a PointerEventState value not listed above.
                            AssertUtils.Failure("RoomSceneCharacterController PointerEventTrigger");
                            break;
                    }
                })
                .AddTo(gameObject);

            // キャラがマップから外れた
            EntityModelRepository.CharacterRemoveFromMapEvent
                             .Subscribe(characterId =>
                             {
                                 // The removal event carries only an id, so every character checks
                                 // it against its own model.
                                 if (entityModel.GetId() == characterId)
                                 {
                                     // The attack is stopped before the object is destroyed, which
                                     // also ends this component's AddTo subscriptions.
                                     BattleModel.StopAttacking(entityModel);
                                     UnityEngine.Object.DestroyObject(gameObject);
                                 }
                             }).AddTo(gameObject);

            // 実績判定用
            // PowerStoneのStayイベントが発火しないタイミングがあったのでイベント監視を廃止
            if (entityModel.State == CharacterEntityState.STAY_POWER_STONE_OPEN)
            {
                // Done after the subscriptions are set up so that a character created already open
                // drops back to STAY_POWER_STONE.
                entityModel.State = CharacterEntityState.STAY_POWER_STONE;
            }

            // Maskの設定
            SpriteMask spriteMask = HPBar.GetComponentInChildren<SpriteMask>();
            // The mask only uses the explicit layer range when custom range is active, so the
            // layer IDs are set only then.
            if (spriteMask.isCustomRangeActive)
            {
                spriteMask.frontSortingLayerID = SortingLayer.NameToID("ForegroundHPBar");
                spriteMask.backSortingLayerID = SortingLayer.NameToID("ForegroundHPBar");
            }

            // ドラッグ状態のまま生成された場合はIDLEに戻す
            if (entityModel.State == CharacterEntityState.DRAG)
            {
                // A character created in DRAG has no pointer held on it, so it is returned to
                // IDLE.
                entityModel.State = CharacterEntityState.IDLE;
            }
        }

        /// <summary>
        /// Takes four arguments, so the call inside resolves to UnityEngine.Object.Instantiate;
        /// entityModel is set right after creation, before the new component's Start runs, which
        /// Start relies on.
        /// </summary>
        public static GameObject Instantiate(GameObject original,
                                             Transform parent,
                                             bool worldPositionStays,
                                             CharacterEntityModel characterEntityModel)
        {
            GameObject character = Instantiate(original, parent, worldPositionStays);
            character.GetComponent<RoomSceneCharacterController>().entityModel = characterEntityModel;
            return character;
        }

        /// <summary>
        /// 自身の初撃の攻撃を高速にするためのIEnumerator
        /// </summary>
        /// <param name="attackCount">初撃の攻撃回数</param>
        /// <returns></returns>
        IEnumerator DraggingAttack(int attackCount)
        {
            // ドラッグ時初撃攻撃
            for (var i = 0; i < 5; i++)
            {
                // Integer division spreads the count over five rounds, e.g. 23 gives 4 per round
                // (20 in total, the remaining 3 are not done) and any count below 5 gives none.
                for (var j = 0; j < attackCount / 5; j++)
                {
                    BattleModel.Battle(entityModel, 1, false);
                }

                // Five rounds with 0.04 s waits make the burst last about 0.2 s.
                yield return new WaitForSeconds(0.04f);
            }

            // 以下ドラッグ状態の通常攻撃
            while (true)
            {
                // One battle step per frame; it runs once before the state check, so at least one
                // step follows the burst.
                BattleModel.Battle(entityModel, 1, false);
                if (entityModel.State != CharacterEntityState.ATTACKING)
                {
                    break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// 状態が変わった時の最初の処理.
        /// MEMO: 注意すべき点は、ドラック状態に変化させると、IDLE => DRAG => IDL と 一瞬でドラッグ状態が終わる.
        ///       よってStateEnterProcess でのDRAG のアニメーション制御は出来ない.
        ///       アニメーションを変更したい場合は、StateIdleProccessでentityModel.MapPositionIndexSubject とかでみるようにしましょう.
        /// </summary>
        /// <param name="state">State.</param>
        void StateEnterProcess(CharacterEntityState state)
        {
            // SHOULD_MIDNIGHT の時はポーカーフェイスする
            if (ApplicationModel.ShouldMidnight())
            {
                // At midnight every state except DEAD shows the Sleep animation, and only DEAD and
                // the two power-stone states continue to the switch below.
                if (state != CharacterEntityState.DEAD)
                {
                    animationRxProperty.OnNext("Sleep");
                }
                // 写真管理画面でEASEをするためにDEAD状態はポーカーフェイスの例外とする
                if (state != CharacterEntityState.DEAD
                    && state != CharacterEntityState.STAY_POWER_STONE
                    && state != CharacterEntityState.STAY_POWER_STONE_OPEN)
                {
                    return;
                }
            }

            switch (state)
            {
                case CharacterEntityState.IDLE:
                    // Entering IDLE checks the most urgent condition first: death, then hunger,
                    // then a held pose, then plain Idle.
                    if (entityModel.IsDead())
                    {
                        entityModel.DeadForOtherState();
                    }
                    else if (entityModel.IsHungry())
                    {
                        animationRxProperty.OnNext("Hungry");
                    }
                    else if (entityModel.GetEntity().PoseName != string.Empty)
                    {
                        animationRxProperty.OnNext(entityModel.GetEntity().PoseName);
                    }
                    else
                    {
                        animationRxProperty.OnNext("Idle");
                    }
                    break;

                case CharacterEntityState.DRAG:
                    animationRxProperty.OnNext("Pinch");
                    // Detaches the character from any moving point so StateIdleProcess can place
                    // it at the mouse in world coordinates.
                    gameObject.transform.parent = null;
                    // 回転を元に戻す
                    gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    ChangeSortingLayer("ForegroundCharacterMove");
                    RoomSceneShutterChanceModel.GetShutterChanceCheckEventObserver().OnNext(Unit.Default);
                    break;

                case CharacterEntityState.ATTACKING:
                    // 回転を元に戻す
                    gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    // Resets any leftover scale as well as rotation, e.g. after the power-stone
                    // shrink.
                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                    MokuMoku.SetActive(true);
                    animationRxProperty.OnNext("Attacking");
                    break;

                case CharacterEntityState.WIN:
                    animationRxProperty.OnNext("Win");
                    break;

                case CharacterEntityState.LEVELUP:
                    Debug.Log("levelup" + entityModel.GetEntity().Level);
                    animationRxProperty.OnNext("Win"); // レベルアップ用モーションがないのでWinを流用する
                    // Cleared so that a drag-battle coroutine ending during a level-up does not
                    // send the character back to DRAG.
                    IsMouseDown = false; // 行動中にレベルアップした場合、まれにドラック状態に移行してしまうので回避する
                    break;

                case CharacterEntityState.DEAD:
                    animationRxProperty.OnNext("Dead");
                    LoseAudioSource.Play();
                    break;

                case CharacterEntityState.STAY_POWER_STONE:
                    // Assigning the map index makes the map position subscription move the
                    // character to the power stone's position.
                    entityModel.MapPositionIndexSubject = MapType.POWER_STONE_MAP_POSITION_INDEX;
                    break;

                case CharacterEntityState.STAY_POWER_STONE_OPEN:
                    // Cleared here because the character is already in the stone, so the next
                    // release does not try to enter it again.
                    IsCollisionPowerStone = false;
                    if (entityModel.IsHungry())
                    {
                        animationRxProperty.OnNext("Hungry");
                    }
                    else
                    {
                        animationRxProperty.OnNext("Idle");
                    }
                    // Moves the character and its HP bar to the UIPopup layer; StateExitProcess
                    // restores Default when this state ends.
                    ChangeSortingLayer("UIPopup");
                    break;
            }
        }

        /// <summary>
        ///  Idle 状態時に起きるシーケンス１.
        /// </summary>
        void StateIdleProcess(CharacterEntityState state)
        {
            // SHOULD_MIDNIGHT の時は何もしない
            if (ApplicationModel.ShouldMidnight()
                && state != CharacterEntityState.DEAD
                && state != CharacterEntityState.STAY_POWER_STONE
                && state != CharacterEntityState.STAY_POWER_STONE_OPEN)
            {
                return;
            }

            switch (state)
            {
                case CharacterEntityState.IDLE:
                    //近くにいる敵と戦闘させる
                    var enemyModel = EntityModelRepository.GetMapEntityModel().GetEnemyModel(entityModel.MapPositionIndexSubject);
                    if (enemyModel != null)
                    {
                        // A tagged enemy object with the same id must exist, since First throws
                        // otherwise.
                        var enemy = GameObject.FindGameObjectsWithTag("Enemy")
                                               .First(x => x.GetComponent<RoomSceneEnemyController>().entityModel.GetId() == enemyModel.GetId());

                        // 敵が逃げていなければ戦闘させる
                        if (!enemy.GetComponent<RoomSceneEnemyController>().IsJumping())
                        {
                            Debug.Log("buttle enemy!" + enemyModel.GetId());
                            BattleModel.AttackEnemy(entityModel, enemyModel);
                            // A battle started from IDLE re-enables the 30-change HP pop-up
                            // stream.
                            _isDragBattle = false;
                        }
                    }
                    break;

                case CharacterEntityState.DRAG:
                    var position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The character has no parent while dragged, so the local position equals the
                    // mouse's world position; z is forced to 0.
                    gameObject.transform.localPosition = new Vector3(position.x, position.y, 0);
                    break;

                case CharacterEntityState.ATTACKING:
                    // One battle step per frame for as long as the character stays ATTACKING.
                    BattleModel.Battle(entityModel, 1, false);
                    break;

                case CharacterEntityState.WIN:
                    break;

                case CharacterEntityState.LEVELUP:
                    break;

                case CharacterEntityState.DEAD:
                    break;

                case CharacterEntityState.STAY_POWER_STONE:
                    break;

                case CharacterEntityState.STAY_POWER_STONE_OPEN:
                    break;
            }
        }

        /// <summary>
        /// 状態が変わった時の最後の処理.
        /// </summary>
        /// <param name="state">State.</param>
        void StateExitProcess(CharacterEntityState state)
        {
            // SHOULD_MIDNIGHT の時は何もしない
            if (ApplicationModel.ShouldMidnight()
                && state != CharacterEntityState.DEAD
                && state != CharacterEntityState.STAY_POWER_STONE
                && state != CharacterEntityState.STAY_POWER_STONE_OPEN)
            {
                return;
            }

            switch (state)
            {
                case CharacterEntityState.IDLE:
                    // キャラクターのボイスを全部とめる
                    RoomSceneCharacterVoiceModel.GetCharacterVoiceCloseObserver().OnNext(Unit.Default);
                    break;

                case CharacterEntityState.DRAG:
                    ChangeSortingLayer("Default");
                    // Snaps the dropped character to the nearest empty position; the current index
                    // is passed in along with the drop coordinates.
                    var mapPos = EntityModelRepository.GetMapEntityModel().GetNearEmptyPositionForCharacrer(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, entityModel.MapPositionIndexSubject);
                    // Assigning the index moves the object through the map position subscription,
                    // which also recomputes sorting orders.
                    entityModel.MapPositionIndexSubject = mapPos.index;
                    break;

                case CharacterEntityState.ATTACKING:
                    MokuMoku.SetActive(false);
                    break;

                case CharacterEntityState.WIN:
                    break;

                case CharacterEntityState.LEVELUP:
                    LevelUp.SetActive(false);
                    break;

                case CharacterEntityState.DEAD:
                    break;

                case CharacterEntityState.STAY_POWER_STONE:
                    break;

                case CharacterEntityState.STAY_POWER_STONE_OPEN:
                    ChangeSortingLayer("Default");
                    break;
            }
        }

        public void ChangeSortingLayer(string name)
        {
            // The root, the character sprite and the bubble share the given layer; the HP bar
            // stays on ForegroundHPBar unless the layer is UIPopup.
            gameObject.GetComponent<SpriteRenderer>().sortingLayerName=name;
            CharacterSprite.GetComponent<SpriteRenderer>().sortingLayerName = name;
            CharacterFukidashi.GetComponent<RoomSceneCharacterFukidashiController>().ChangeSortingLayer(name);
            var hpBarSortingLayer = "ForegroundHPBar";
            if (name == "UIPopup")
            {
                hpBarSortingLayer = "UIPopup";
            }
            SpriteRenderer[] spriteRenderers = HPBar.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                 spriteRenderer.sortingLayerName = hpBarSortingLayer;
            }
            // Maskの設定
            SpriteMask spriteMask = HPBar.GetComponentInChildren<SpriteMask>();
            // As in Start, the mask's range is only updated when custom range is active, so it
            // keeps covering the HP bar on its new layer.
            if (spriteMask.isCustomRangeActive)
            {
                spriteMask.frontSortingLayerID = SortingLayer.NameToID(hpBarSortingLayer);
                spriteMask.backSortingLayerID = SortingLayer.NameToID(hpBarSortingLayer);
            }
        }

        /// <summary>
        /// Stacks the parts in this order from a base value, e.g. 10 gives back smoke 10, character
        /// 12, effects and bubble 13, HP bar base 15 and HP bar 16.
        /// </summary>
        public void SetOrder(int orderCount)
        {
            var mokumokuSpriteRenderers = MokuMoku.GetComponentsInChildren<SpriteRenderer>();
            var hpbarSpriteRenderers = HPBar.GetComponentsInChildren<SpriteRenderer>();
            var spriteMask = HPBar.GetComponentInChildren<SpriteMask>();
            var LevelUpSpriteRenders=LevelUp.GetComponentInChildren<SpriteRenderer>();

            // Expects at least two SpriteRenderers under MokuMoku and under HPBar, indexed in
            // GetComponentsInChildren order.
            mokumokuSpriteRenderers[1].sortingOrder = orderCount;
            CharacterSprite.GetComponent<SpriteRenderer>().sortingOrder = orderCount+2;
            gameObject.GetComponent<SpriteRenderer>().sortingOrder= orderCount+2;
            ItemGetParticle.GetComponent<Renderer>().sortingOrder=orderCount+3;
            LevelUpSpriteRenders.sortingOrder = orderCount + 3;
            mokumokuSpriteRenderers[0].sortingOrder = orderCount+3;
            CharacterFukidashi.GetComponent<RoomSceneCharacterFukidashiController>().SetOrder(orderCount + 3);
            // 文字はHpバーの背景と数値の間にいれたい
            var hpBarOrder = orderCount + 6;
            var hpBaseOrder = orderCount + 5;
            hpbarSpriteRenderers[0].sortingOrder = hpBaseOrder;
            hpbarSpriteRenderers[1].sortingOrder = hpBarOrder;
            // Hpバーにかかっているマスクはバーの背景（黒い部分）と同じ数値にする
            if (spriteMask.isCustomRangeActive)
            {
                // With front 16 and back 15 for a base of 10, the mask covers only the HP bar
                // sprites between those orders.
                spriteMask.frontSortingOrder=hpBarOrder;
                spriteMask.backSortingOrder = hpBaseOrder;
            }
        }

        /// <summary>
        /// Exposes the load flag so callers can wait for the AnimatorController before relying on
        /// animations.
        /// </summary>
        public IObservable<bool> GetLoadedAnimatorControllerObservable()
        {
            return loadedAnimatorControllerEvent;
        }
    }
}
