/*
 * Shows a detail dialog for one character placed on the room map. Show closes other dialogs,
 * renews the subscription bag, fills the status texts through ConfigureData, activates the object,
 * passes the character's two item lists to the scroll controllers, and starts a coroutine that
 * loads the animator. Start wires the buttons once: the pose button opens the pose box for the
 * character's unlocked poses, the ad button plays a rewarded video and heals the character, and
 * the back-home button removes the character from the map. CharacterEntity and MapValue are set by
 * ConfigureData and read later by the button handlers, so those handlers rely on Show having run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    /// <summary>
    /// The serialized fields must be assigned in the scene. Start subscribes with
    /// AddTo(gameObject), so those subscriptions end when the GameObject is destroyed, not when it
    /// is hidden.
    /// </summary>
    public class RoomSceneCharacterDetailBoxController : MonoBehaviour
    {
        /// <summary>
        /// Copied from the model in ConfigureData and null until the first Show. The pose handler
        /// checks it before use.
        /// </summary>
        public CharacterEntity CharacterEntity;
        /// <summary>
        /// Nullable so the pose handler can tell whether Show has run. ConfigureData sets it, and
        /// nothing here clears it again.
        /// </summary>
        public MapMasterType? MapValue;
        public Text CharacterNameText;
        public Animator CharacterImageAnimator;

        public Button PoseButton;

        public RoomSceneCharacterDetailScrollController GohanScrollController;
        public RoomSceneCharacterDetailScrollController OthersScrollController;

        public Button CloseButton;
        public Button BackHomeButton;

        public Text LvText;
        public Text HpText;
        public Button AdButton;
        public Text PowerText;
        public Text DefenceText;
        public Text SearchText;
        public Text ExpText;

        public Text ContaierText2;
        public Text ContaierText3;

        /// <summary>
        /// Holds the subscriptions that belong to one Show call, namely the HP subscription.
        /// RenewDisposableBag replaces it at the start of every Show, so the previous character's
        /// HP stream stops writing to HpText.
        /// </summary>
        private CompositeDisposable _disposableBag = new CompositeDisposable();

        private void Start()
        {
            // Any dialog opening publishes this event, so this box hides whenever another dialog
            // appears. Show publishes the event before its own SetActive(true), so the box still
            // ends up visible.
            ApplicationEventsController.DialogCloseEvent.Subscribe(_ => { Hide(); }).AddTo(gameObject);

            // チュートリアル中でなければ true
            IObservable<bool> tutorialObservable = TutorialModel.GetIsInTutorialBehaviorObservable().Select(isInTutorial => !isInTutorial);

            // true => OK, false => 制限中
            IObservable<bool> videoRewardReadyObservable = AdSingletonModel.Instance().VideoRewardReadyRxProperty;

            // 戻すボタンの制御
            tutorialObservable
                .Subscribe(interactable => BackHomeButton.interactable = interactable)
                .AddTo(gameObject);

            // 動画視聴ボタンの制御
            tutorialObservable
                .CombineLatest(videoRewardReadyObservable, (isOutOfTutorial, isVideoRewardReady) => isOutOfTutorial && isVideoRewardReady)
                .Subscribe(interactable => AdButton.interactable = interactable)
                .AddTo(gameObject);

            // Acts only after a Show has set both CharacterEntity and MapValue. GetPoses(Level)
            // gives the poses unlocked at the current level, and the pose box marks every other
            // pose of the character as locked.
            PoseButton.OnClickAsObservable().Subscribe(
                _ =>
                {
                    if (this.CharacterEntity != null && MapValue.HasValue)
                    {
                        var characterEntity = this.CharacterEntity;
                        var characterMasterData = CharacterMaster.Find(characterEntity.CharactertTypeValue);
                        var availablePoseList = characterMasterData.GetPoses(characterEntity.Level);

                        RoomSceneComponentsController.FindCharacterPoseBoxController().Show(
                            CharacterMaster.Find(characterEntity.CharactertTypeValue),
                            availablePoseList);
                    }
                }
            ).AddTo(gameObject);

            // 動画広告を見て回復をする
            AdButton.OnClickAsObservable().Subscribe(
                _ =>
                {
                    // The allowance check lives in the player model. When it fails, only an alert
                    // is shown and no ad is played.
                    if (!EntityModelRepository.GetPlayerEntityModel().CanUseCharacterRecoveryByVideoReward())
                    {
                        AlertUtils.ShowYes("動画視聴による回復は1日 " + 6 + "回までなのじゃ！", false).Subscribe();
                    }
                    else
                    {
                        // Only VideoRewardResult.Success changes state; every other result passes
                        // through the switch with no effect.
                        AdSingletonModel.Instance().ShowVideoReward().Subscribe(result =>
                        {
                            switch (result)
                            {
                                case VideoRewardResult.Success:
                                {
                                    var playerEntityModel = EntityModelRepository.GetPlayerEntityModel();
                                    // Increments the player's recovery counter, then heals the
                                    // currently shown character through its entity model and
                                    // confirms with an alert.
                                    playerEntityModel.CharacterRecoveryCountByVideoReward++;
                                    var model = EntityModelRepository.GetCharacterEntityModel(this.CharacterEntity);
                                    model.RecoverHalf();
                                    var alert =
                                        AlertUtils.ShowYes("わんにゃいとの体力が回復しました！", true);
                                    alert.Subscribe(x => { });
                                }
                                break;
                            }
                        });
                    }
                }
            ).AddTo(gameObject);

            // 閉じるボタンをクリックしたら、閉じる
            CloseButton.OnClickAsObservable().Subscribe(_ => Hide())
                .AddTo(gameObject);

            // ThrottleFirst keeps only the first click in each 0.2 second window, so a double tap
            // does not try to remove the character twice.
            BackHomeButton.OnClickAsObservable()
                .ThrottleFirst(TimeSpan.FromSeconds(0.2))
                .Subscribe(
                    _ =>
                    {
                        // A false result means the character was not taken off the map. The box
                        // hides in either case, and the alert explains the refusal.
                        var isSuccessful = EntityModelRepository.RemoveCharacterFromMap(this.CharacterEntity.Id);
                        Hide();

                        if (!isSuccessful)
                        {
                            AlertUtils.ShowYes("全員は、しまえないのじゃ", false).Subscribe();
                        }
                    })
                .AddTo(gameObject);
        }

        // ステータス情報を設定する
        private void ConfigureData(CharacterEntityModel characterEntityModel, MapMasterType mapValue)
        {
            // Stores the entity and the map value that the button handlers read later.
            CharacterEntity = characterEntityModel.GetEntity();

            CharacterNameText.text = CharacterMasterTypeMethods.GetName(CharacterEntity.CharactertTypeValue);
            MapValue = mapValue;
            LvText.text = characterEntityModel.Level.ToString();

            // Rewrites HpText on every HP change, truncating both values by the int cast; for
            // example, hp 12.7 of max 30.0 shows "12 / 30". The subscription is in both the
            // GameObject and _disposableBag, so the next Show ends it.
            characterEntityModel.HpRxProperty.Subscribe(hp =>
                {
                    var maxHpInt = (int) characterEntityModel.MaxHP();
                    var hpCurrentInt = (int) hp;

                    HpText.text = hpCurrentInt + " / " + maxHpInt;
                })
                .AddTo(gameObject)
                .AddTo(_disposableBag);

            var attackPower = (int) characterEntityModel.AttackPower;
            var itemsAttackPower = (int) characterEntityModel.GetItemsAttackPower();
            // The item bonus appears separately only when its truncated value is nonzero: attack
            // 15 with bonus 0 shows "15", and attack 15 with bonus 3 shows "15 + 3".
            PowerText.text = itemsAttackPower == 0
                ? attackPower.ToString()
                : attackPower + " + " + itemsAttackPower;

            // Turns the item search bonus fraction into a whole percent; for example, 0.25 becomes
            // "+ 25%".
            var searchPower = (int) (characterEntityModel.GetItemsSearchPower() * 100);
            SearchText.text = searchPower == 0
                ? "+ 0%"
                : "+ " + searchPower + "%";

            var exp = characterEntityModel.Exp;
            var nextLevelExp = characterEntityModel.GetRemainingExpForNextLevel();
            ExpText.text = exp + " (次のLvまで " + nextLevelExp + ")";

            // For most ability types the value is a multiplier and is turned into a percent bonus,
            // so 1.15 becomes about 15 after float rounding. The two recovering types keep the raw
            // value.
            var percentage = CharacterAbilityModel.CalcAbilityValue(characterEntityModel.CharacterMasterData,
                characterEntityModel.Level);

            // NOTE: 回復系は % で表示しない
            if (characterEntityModel.CharacterMasterData.AbilityType !=
                CharacterAbilityMasterType.AllRecovering &&
                characterEntityModel.CharacterMasterData.AbilityType !=
                CharacterAbilityMasterType.SelfRecovering
            )
            {
                percentage = (percentage - 1) * 100;
            }

            // During the tutorial, the ability line is replaced by a notice that abilities are
            // disabled.
            if (TutorialModel.IsInTutorial())
            {
                ContaierText2.text = "チュートリアル中の特技は無効です。";
            }
            else
            {
                // The ability text is a format string in which {0} receives the computed
                // percentage and {1} receives AbilityLevelUpValue.
                ContaierText2.text = string.Format(
                    CharacterMasterTypeMethods.GetAbilityText(characterEntityModel.CharacterType),
                    percentage,
                    characterEntityModel.CharacterMasterData.AbilityLevelUpValue);
            }

            ContaierText3.text =
                CharacterMasterTypeMethods.GetDescriptionText(characterEntityModel.CharacterType);
        }

        /// <summary>
        /// Loads the character's animator controller from an asset bundle. Show starts it only
        /// after SetActive(true), because Unity cannot start coroutines on an inactive GameObject.
        /// If the loaded asset is not a RuntimeAnimatorController, the previous controller stays in
        /// place.
        /// </summary>
        private IEnumerator ConfigureDataAfterActive(CharacterEntityModel characterEntityModel)
        {
            AssetBundleRequest req =
                TelriniaCommonsAssetsLoader.LoadAsyncCharacterAnimatorController(
                    characterEntityModel.GetEntity().CharactertTypeValue);
            yield return req;

            var animatorController = req.asset as RuntimeAnimatorController;
            if (animatorController != null)
            {
                CharacterImageAnimator.runtimeAnimatorController = animatorController;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Disposing a CompositeDisposable disposes its members and leaves the bag unusable, so a
        /// fresh one is created each time.
        /// </summary>
        private void RenewDisposableBag()
        {
            // 一度手放してから、再作成する
            if (!_disposableBag.IsDisposed)
            {
                _disposableBag.Dispose();
            }

            _disposableBag = new CompositeDisposable();
        }

        public void Show(CharacterEntityModel characterEntityModel, MapMasterType mapValue)
        {
            // HomeBoxやChangeWeaponBoxなどを閉じる
            ApplicationEventsController.PublishDialogCloseEvent();

            // The bag is renewed before ConfigureData because adding to a disposed
            // CompositeDisposable disposes the new HP subscription at once.
            RenewDisposableBag();
            ConfigureData(characterEntityModel, mapValue);
            gameObject.SetActive(true);

            // 装備情報を反映する
            GohanScrollController.ChangeDataAndRefreshDisplay(characterEntityModel.GetGohanItems());
            // Each scroll controller trims its list to six entries.
            OthersScrollController.ChangeDataAndRefreshDisplay(characterEntityModel.GetLightGohanItems());

            StartCoroutine(ConfigureDataAfterActive(characterEntityModel));
        }
    }
}
