/*
 * Drives one enemy in the room scene from its EnemyEntityModel: sprite, position, HP bars,
 * animations, state reactions, jump attacks, bullet shots and damage popups. Start builds the
 * UniRx subscriptions, most of them bound to this GameObject's lifetime. State changes run an exit
 * step for the old state and then an enter step for the new one, while the per-frame loop runs the
 * ongoing step only once the new state has been taken in. The jump fields and the damageBuffer
 * list are shared between several streams and the per-frame step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Telrinia
{
    /**
     * モブの挙動、エフェクト等を制御する
     */

    public class RoomSceneEnemyController : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before Start runs; the static Instantiate helper does this.
        /// </summary>
        public EnemyEntityModel entityModel;
        /// <summary>
        /// The last state handled by the state subscription. The Update loop compares it with the
        /// model's current state to avoid running per-frame logic for a state whose enter step has
        /// not yet run.
        /// </summary>
        private EnemyEntityState prevState;

        public GameObject EnemySprite;
        public GameObject HPBar;
        public GameObject BossHPBar;
        public AudioSource LoseAudioSource;

        private Animator animator;
        private UniRx.BehaviorSubject<string> animationRxProperty;
        public PointerEventTrigger PointerEventTrigger;

        /// <summary>
        /// Holds every distinct HP value seen since the last popup or the last end of a drag
        /// battle. Damage is computed as the first entry minus the last.
        /// </summary>
        private List<float> damageBuffer = new List<float>();

        /// <summary>
        /// A single channel for damage popups, so both the regular path and the drag-battle path
        /// end in one popup call.
        /// </summary>
        private Subject<int> damagePopUpEvent = new Subject<int>();

        // カスタムドラッグを使用中か否か
        private bool _isDragBattle;

        // ジャンプ攻撃中か否か
        private bool _isJumping = false;
        private MapPosition _jumpTargetMapPosition;
        private int _jumpingFrameCnt = 0;

        private Vector2 _jumpOriginalPosition = Vector2.zero;
        private Vector2 _jumpTopPosition = Vector2.zero;

        /// <summary>
        /// Starts as a do-nothing generator so the field is never null. It is replaced in Start.
        /// </summary>
        [NotNull] private RoomDamagePopUpTextGeneratable _damagePopUpTextGenerator =
            new RoomDamagePopUpTextGeneratorNullable();

        /// <summary>
        /// Sets entityModel immediately after creation. Unity runs Start later, so Start always
        /// sees the model.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays,
            EnemyEntityModel enemyEntityModel)
        {
            var obj = UnityEngine.Object.Instantiate(original, parent, worldPositionStays);
            obj.GetComponent<RoomSceneEnemyController>().entityModel = enemyEntityModel;
            return obj;
        }

        void Start()
        {
            // The popup subscription below must exist before any HP stream can fire a popup.
            _damagePopUpTextGenerator = RoomSceneComponentsController.GetRoomDamagePopUpTextGenerator();

            damagePopUpEvent.Subscribe(damage =>
            {
                _damagePopUpTextGenerator.Popup(damage, gameObject.transform.localPosition,
                    RoomDamagePopupTextType.Enemy);
            });

            // HPバーの Binding
            EnemyModel.GetHpBehaviorObservableOf(entityModel)
                .Subscribe(hp =>
                {
                    HPBar.GetComponent<RoomSceneHPBarController>().HpDisplayObserver.OnNext(hp);
                    BossHPBar.GetComponent<RoomSceneBossHPBarController>().HpDisplayObserver.OnNext(hp);
                })
                .AddTo(this.gameObject);
            // The bar controllers divide by maxHP when they draw, so it is set here alongside the
            // HP binding.
            HPBar.GetComponent<RoomSceneHPBarController>().maxHP = entityModel.MaxHP();
            BossHPBar.GetComponent<RoomSceneBossHPBarController>().maxHP = entityModel.MaxHP();

            // The boss bar is used only when this enemy's type matches the map's boss type and the
            // map type is at least Spa. Otherwise the normal bar is shown.
            if (EntityModelRepository.GetMapEntityModel().BossTypeRxProperty.Value == entityModel.GetEnemyType().Value
                && EntityModelRepository.GetMapEntityModel().GetMapType().Value >= MapMasterType.Spa)
            {
                HPBar.SetActive(false);
                BossHPBar.SetActive(true);
            }
            else
            {
                HPBar.SetActive(true);
                BossHPBar.SetActive(false);
            }

            // 画像の Binding
            EnemyModel.GetEnemySpriteObservable(entityModel.GetEnemyType())
                .Subscribe(sprite =>
                {
                    // 画像を変えるだけで、Animationは使用しない
                    EnemySprite.GetComponent<SpriteRenderer>().sprite = sprite;
                }).AddTo(this.gameObject);
            // The sprite subscription only swaps the image; the Animator is still driven by
            // animationRxProperty below.
            animator = EnemySprite.GetComponent<Animator>();

            // 座標の Binding
            EnemyModel.GetMapPositionIndexBehaviorObservableOf(entityModel)
                .ObserveOnMainThread()
                .Subscribe(x =>
                {
                    // Turns the model's map position index into scene coordinates. The jump attack
                    // changes the index on landing, which snaps the enemy onto that cell.
                    var mapPosition = EntityModelRepository.GetPlayerEntityModel().GetMapType()
                        .GetPostionOrDefaultAt(x);
                    this.gameObject.transform.localPosition = new Vector3(mapPosition.X, mapPosition.Y);
                }).AddTo(this.gameObject);

            // The initial "IsIdle" value lets the first real change be paired with a previous
            // name.
            animationRxProperty = new BehaviorSubject<string>("IsIdle");
            // AnimationPropertyに変更があるたび真偽値を切り替える
            animationRxProperty.ObserveOnMainThread()
                .Zip(animationRxProperty.Skip(1), (x, y) => new {OldValue = x, NewValue = y})
                .Subscribe(t =>
                {
                    // Zip with Skip(1) pairs each value with the one before it. For example,
                    // "IsIdle" followed by "IsDead" clears the IsIdle bool and then sets IsDead.
                    animator.SetBool(t.OldValue, false);
                    animator.SetBool(t.NewValue, true);
                }).AddTo(this.gameObject);

            // 状態が変わるたびに処理
            EnemyModel.GetStateBehaviorObservableOf(entityModel)
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Subscribe(x =>
                {
                    // The order is exit before enter. On the first emission prevState still holds
                    // the enum's default value.
                    StateExitProcess(prevState);
                    StateEnterProcess(x); // Enter Process
                    prevState = x;
                }).AddTo(this.gameObject);

            // 更新時に状態に合わせた処理
            this.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    // The model's state can change before the main-thread subscription has run the
                    // enter step. Skipping the frame keeps per-frame logic from running against
                    // stale state.
                    if (prevState != entityModel.State)
                    {
                        // 新しく更新された状態の場合、前回処理を行わないようにする
                        return;
                    }

                    StateIdleProcess(entityModel.State); // in IDLE
                });

            if (entityModel.GetEnemyType().EnemyAbilityMasterData.CanJumpAttack)
            {
                // ジャンプ攻撃対応
                // N秒間隔で一人のキャラクターを目指してジャンプ攻撃
                var seconds = UnityEngine.Random.Range(
                    entityModel.GetEnemyType().EnemyAbilityMasterData.JumpAttackIntervalSeconds / 2.0f,
                    entityModel.GetEnemyType().EnemyAbilityMasterData.JumpAttackIntervalSeconds);

                // The interval is drawn once, between half and all of the configured seconds.
                // Buffering Update by time fires once per interval, and a tick only counts when
                // the enemy is idle and not already jumping.
                this.UpdateAsObservable()
                    .Buffer(TimeSpan.FromSeconds(seconds))
                    .Where(x => _isJumping == false)
                    .Where(x => entityModel.State == EnemyEntityState.IDLE)
                    .Subscribe(_ =>
                    {
                        // ランダムな場所を取得
                        var targetMapPositionIndexList = EntityModelRepository.GetMapEntityModel()
                            .GetRandomCharacterPositions(1);

                        // Only one random character position is asked for. An empty list means no
                        // jump starts this tick.
                        targetMapPositionIndexList.ForEach(pos =>
                        {
                            // 状態を変更して、Updateで移動させる
                            animationRxProperty.OnNext("IsIdle");
                            // Setting the flag here is what makes StateIdleProcess move the enemy
                            // on later frames.
                            _isJumping = true;
                            _jumpTargetMapPosition = EntityModelRepository.GetMapEntityModel().GetMapType()
                                .GetPostionOrDefaultAt(pos);

                            // ジャンプ始めの座標
                            _jumpOriginalPosition = new Vector2(gameObject.transform.position.x,
                                gameObject.transform.position.y);

                            // ジャンプ頂点の座標
                            _jumpTopPosition = new Vector2(_jumpOriginalPosition.x - _jumpTargetMapPosition.X / 2,
                                Mathf.Max(_jumpTargetMapPosition.Y, _jumpOriginalPosition.y) + 1.0f);
                        });
                    });
            }

            // Every ShutIntervalSeconds, while idle, fires one bullet at each of ShutCount random
            // character positions. The stream ends when this GameObject is destroyed.
            if (entityModel.GetEnemyType().EnemyAbilityMasterData.CanShotBullet)
            {
                // 弾発射の対応
                // N秒間隔でランダムにキャラクターを狙い、弾を撃つ
                this.UpdateAsObservable()
                    .Buffer(TimeSpan.FromSeconds(entityModel.GetEnemyType().EnemyAbilityMasterData.ShutIntervalSeconds))
                    .Where(x => entityModel.State == EnemyEntityState.IDLE)
                    .TakeUntilDestroy(gameObject)
                    .Subscribe(x =>
                    {
                        // 狙うキャラクター数を取得
                        var targetMapPositionIndexList = EntityModelRepository.GetMapEntityModel()
                            .GetRandomCharacterPositions(entityModel.GetEnemyType().EnemyAbilityMasterData.ShutCount);

                        // Each bullet is created under this enemy's parent and starts at the
                        // enemy's world position. Setup then starts its own flight.
                        targetMapPositionIndexList.ForEach(pos =>
                        {
                            // Objectを生成
                            var bulletObj = Instantiate(
                                PrefabFactory.EnemyBulletPrefab,
                                transform.parent,
                                false);
                            bulletObj.GetComponent<RoomSceneEnemyBulletController>().Setup(
                                EntityModelRepository.GetMapEntityModel().GetMapType().GetPostionOrDefaultAt(pos),
                                transform.position,
                                entityModel.GetEnemyType().EnemyAbilityMasterData.ShutSpriteName,
                                entityModel.GetEnemyType().EnemyAbilityMasterData.ShutPower);
                        });
                    });
            }

            // Hpダメージを集めるBufferを作る
            EnemyModel.GetHpBehaviorObservableOf(entityModel)
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Subscribe(
                    x =>
                    {
                        // Runs on every distinct HP value, including during drag battles, so the
                        // drag-battle end handler below can total the damage.
                        damageBuffer.Add(x);
                    }
                ).AddTo(this.gameObject);

            // 1/2 seconds間にHPが減っていたら、ダメージのPopupを生成する
            EnemyModel.GetHpBehaviorObservableOf(entityModel)
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Where(x => _isDragBattle == false)
                .Buffer(30)
                .Where(list => damageBuffer[0] - damageBuffer[damageBuffer.Count - 1] >= 1)
                .Subscribe(x =>
                {
                    // Damage is the drop from the oldest to the newest buffered HP. For example, a
                    // buffer of [100, 90, 75] gives 25. The buffer is cleared only after a popup,
                    // so later values keep the same starting HP.
                    int damage = (int) (damageBuffer[0] - damageBuffer[damageBuffer.Count - 1]);
                    if (damage >= 1)
                    {
                        // ダメージを、通知する
                        damagePopUpEvent.OnNext(damage);
                        damageBuffer.Clear();
                    }
                }).AddTo(this.gameObject);

            // ドラッグ戦闘状態が終わったときのガードしていないダメージを生成する
            EnemyModel.GetStateBehaviorObservableOf(entityModel)
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Buffer(2, 1)
                .Where(list => list[0] == EnemyEntityState.ACCEPT_ATTACKING &&
                               list[1] != EnemyEntityState.ACCEPT_ATTACKING)
                .Subscribe(x =>
                {
                    // With fewer than two values there is no drop to report. The buffer is still
                    // cleared below.
                    if (damageBuffer.Count >= 2)
                    {
                        int damage = (int) (damageBuffer[0] - damageBuffer[damageBuffer.Count - 1]);

                        // The damage is computed before the buffer is cleared. The popup is
                        // delayed by 30 minus the count frames, so five buffered values delay it
                        // by 25 frames.
                        Observable.TimerFrame(30 - damageBuffer.Count).Subscribe(_ =>
                        {
                            // ダメージを、通知する
                            damagePopUpEvent.OnNext(damage);
                        });
                    }

                    // Clearing here starts the next damage window at the first HP value seen after
                    // the drag battle.
                    damageBuffer.Clear();
                }).AddTo(this.gameObject);

            PointerEventTrigger.PointerEvent
                .Subscribe(state =>
                {
                    // Only a single tap opens the enemy detail dialog; other pointer states are
                    // ignored.
                    if (state != PointerEventTrigger.PointerEventState.OnSingleTap) return;
                    DialogPresentFacade.ShowRoomSceneEnemyDetailDialog(entityModel, true)
                        .Subscribe();
                }).AddTo(this.gameObject);

            // Both masks are moved to the ForegroundHPBar layer when they use a custom range.
            // SetOrder later fills in the order bounds within that layer.
            var spriteMask = HPBar.GetComponentInChildren<SpriteMask>();
            if (spriteMask.isCustomRangeActive)
            {
                spriteMask.frontSortingLayerID = SortingLayer.NameToID("ForegroundHPBar");
                spriteMask.backSortingLayerID = SortingLayer.NameToID("ForegroundHPBar");
            }

            var bossSpriteMask = BossHPBar.GetComponentInChildren<SpriteMask>();
            if (bossSpriteMask.isCustomRangeActive)
            {
                bossSpriteMask.frontSortingLayerID = SortingLayer.NameToID("ForegroundHPBar");
                bossSpriteMask.backSortingLayerID = SortingLayer.NameToID("ForegroundHPBar");
            }

            // オブジェクト作り直してたらガード中モンスターが永遠にガードしてるかもしれないのでもう一度確認する
            if (entityModel.State == EnemyEntityState.ACCEPT_ATTACKING)
            {
                // An enemy recreated while guarding would otherwise stay in ACCEPT_ATTACKING. If
                // no character is attacking, the enemy is told to stop.
                var attackCharaCount = EntityModelRepository.GetCharacterEntityModels()
                    .Where(charaModel => charaModel.State == CharacterEntityState.ATTACKING).Count();
                if (attackCharaCount == 0)
                {
                    Debug.Log("not found attacking character, enemy stop attacking");
                    entityModel.StopAttacking();
                }
            }
        }

        /// <summary>
        /// Runs once per state change, after StateExitProcess has run for the previous state.
        /// </summary>
        private void StateEnterProcess(EnemyEntityState state)
        {
            switch (state)
            {
                case EnemyEntityState.IDLE:
                    // Enemy types with their own animation name use it when idle; all others use
                    // "IsIdle".
                    if (entityModel.GetEnemyType().AnimationName != String.Empty)
                    {
                        // アニメーション設定のあるモンスター
                        animationRxProperty.OnNext(entityModel.GetEnemyType().AnimationName);
                    }
                    else
                    {
                        animationRxProperty.OnNext("IsIdle");
                    }

                    break;
                case EnemyEntityState.ESCAPE:
                    // 逃げて、勝手に削除
                    animationRxProperty.OnNext("IsEscape");
                    // Escape and death remove the object after a delay (4 s and 2 s).
                    // TakeUntilDestroy drops the timer if the object is already gone.
                    Observable.Timer(TimeSpan.FromSeconds(4))
                        .TakeUntilDestroy(gameObject)
                        .Subscribe(x => { GlobalCoroutine.DoDestroy(this.gameObject); });
                    break;
                case EnemyEntityState.ACCEPT_ATTACKING:
                    // Both bars drop by 0.2 while guarding. StateExitProcess puts them back at the
                    // origin.
                    HPBar.transform.localPosition = new Vector3(
                        HPBar.transform.localPosition.x,
                        HPBar.transform.localPosition.y - 0.2f,
                        HPBar.transform.localPosition.z);

                    BossHPBar.transform.localPosition = new Vector3(
                        BossHPBar.transform.localPosition.x,
                        BossHPBar.transform.localPosition.y - 0.2f,
                        BossHPBar.transform.localPosition.z);

                    animationRxProperty.OnNext("IsAcceptAttacking");

                    break;
                case EnemyEntityState.DEAD:
                    // 削除後、コンポーネントを削除する
                    animationRxProperty.OnNext("IsDead");
                    // The lose sound starts when the DEAD state is entered, before the two-second
                    // removal.
                    LoseAudioSource.Play();

                    Observable.Timer(TimeSpan.FromSeconds(2))
                        .TakeUntilDestroy(gameObject)
                        .Subscribe(x => { GlobalCoroutine.DoDestroy(this.gameObject); });
                    break;
            }
        }

        /// <summary>
        /// Called every frame while prevState matches the model's state. Only IDLE does work: it
        /// moves an active jump forward one frame along the same 120-frame sine arc the bullet
        /// uses.
        /// </summary>
        private void StateIdleProcess(EnemyEntityState state)
        {
            switch (state)
            {
                case EnemyEntityState.IDLE:
                    // IDLE 中に他のマップにジャンプする場合の処理
                    if (_isJumping)
                    {
                        _jumpingFrameCnt++;
                        // From frame 60 the enemy descends from the apex toward the target height.
                        // At frame 120 the sine is zero, so y equals the target Y.
                        if (_jumpingFrameCnt >= 60)
                        {
                            // 3rd phase
                            var t = (float) System.Math.Sin(System.Math.PI * _jumpingFrameCnt / 120);
                            transform.position = new Vector3(
                                transform.position.x + (_jumpTargetMapPosition.X - _jumpOriginalPosition.x) / 120,
                                _jumpTopPosition.y - (_jumpTopPosition.y - _jumpTargetMapPosition.Y) * (1.0f - t),
                                transform.position.z);
                            if (_jumpingFrameCnt >= 120)
                            {
                                // END
                                _jumpingFrameCnt = 0;
                                // Writing the index fires the position binding, which sets the
                                // final position from the map cell.
                                entityModel.MapPositionIndex = _jumpTargetMapPosition.index;

                                animationRxProperty.OnNext(entityModel.GetEnemyType().AnimationName != String.Empty
                                    ? entityModel.GetEnemyType().AnimationName
                                    : "IsIdle");

                                _isJumping = false;
                                // Landing in a new cell can change what overlaps, so the draw
                                // order of all room objects is recalculated.
                                RoomSceneUtils.CalcAndFittingObjectsOrder();
                            }
                        }
                        else
                        {
                            // 2nd phase
                            var t = (float) System.Math.Sin(System.Math.PI * _jumpingFrameCnt / 120);
                            // Rising phase, frames 1 to 59. y moves from the start toward the apex
                            // height as sin(pi*n/120) approaches 1.
                            transform.position = new Vector3(
                                transform.position.x + (_jumpTargetMapPosition.X - _jumpOriginalPosition.x) / 120,
                                _jumpOriginalPosition.y + (_jumpTopPosition.y - _jumpOriginalPosition.y) * t,
                                transform.position.z);
                        }
                    }

                    break;
                case EnemyEntityState.ACCEPT_ATTACKING:
                    break;
            }
        }

        /// <summary>
        /// Leaving ACCEPT_ATTACKING ends the drag battle, so regular damage popups resume, and
        /// resets both bars to local (0, 0, 0).
        /// </summary>
        private void StateExitProcess(EnemyEntityState state)
        {
            switch (state)
            {
                case EnemyEntityState.IDLE:
                    break;
                case EnemyEntityState.ACCEPT_ATTACKING:
                    SetDragBattle(false);
                    HPBar.transform.localPosition = new Vector3(0, 0, 0);
                    BossHPBar.transform.localPosition = new Vector3(0, 0, 0);
                    break;
            }
        }

        public void SetDragBattle(bool isDragBattle)
        {
            _isDragBattle = isDragBattle;
        }

        public bool IsJumping()
        {
            return _isJumping;
        }

        /// <summary>
        /// Offsets above the given base keep the body at +1 and the HP bars at +6 (base) and +7
        /// (anchor) within one enemy's slot. Only the active bar is updated.
        /// </summary>
        public void SetOrder(int orderCount)
        {
            var hpArchorOrder = orderCount + 7;
            var hpBaseOrder = orderCount + 6;

            EnemySprite.GetComponent<SpriteRenderer>().sortingOrder = orderCount + 1;

            if (HPBar.activeSelf)
            {
                // Expects at least two SpriteRenderers under the normal bar, in hierarchy order:
                // background first, then the fill.
                var srs = HPBar.GetComponentsInChildren<SpriteRenderer>();
                srs[0].sortingOrder = hpBaseOrder;
                srs[1].sortingOrder = hpArchorOrder;
                var spriteMask = HPBar.GetComponentInChildren<SpriteMask>();
                if (spriteMask.isCustomRangeActive)
                {
                    spriteMask.frontSortingOrder = hpArchorOrder;
                    spriteMask.backSortingOrder = hpBaseOrder;
                }
            }

            if (BossHPBar.activeSelf)
            {
                var srs = BossHPBar.GetComponentsInChildren<SpriteRenderer>();
                srs[0].sortingOrder = hpBaseOrder;
                srs[1].sortingOrder = hpArchorOrder;
                // The boss bar expects at least four renderers. All after the first share the
                // anchor order above the background.
                srs[2].sortingOrder = hpArchorOrder;
                srs[3].sortingOrder = hpArchorOrder;
                
                var spriteMask = BossHPBar.GetComponentInChildren<SpriteMask>();
                if (spriteMask.isCustomRangeActive)
                {
                    spriteMask.frontSortingOrder = hpArchorOrder;
                    spriteMask.backSortingOrder = hpBaseOrder;
                }
            }
        }
    }
}
