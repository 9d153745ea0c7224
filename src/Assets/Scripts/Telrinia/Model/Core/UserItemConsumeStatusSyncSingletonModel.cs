/*
 * Reports consumed paid items to the server in batches and lets callers wait for the outcome.
 * Request finds or creates a persistent singleton. _Request returns None at once during the
 * tutorial, without user auth, or when no consumed item ids are left to send. Otherwise it starts
 * the update API call unless one is already running, marking the status Syncing. On any result it
 * records a success and sets the status to None. Every caller receives the first non-Syncing
 * status, so concurrent callers share one request.
 */
using System;
using UniRx;
using UnityEngine;
using System.Linq;

namespace Telrinia
{
    /// <summary>
    /// 消費した有料アイテムのSyncをとるためのModel
    /// </summary>
    public class UserItemConsumeStatusSyncSingletonModel : MonoBehaviour
    {
        private static UserItemConsumeStatusSyncSingletonModel _instance;

        private readonly BehaviorSubject<UserItemConsumeStatusSyncStatus> _currentSyncStatus
            = new BehaviorSubject<UserItemConsumeStatusSyncStatus>(UserItemConsumeStatusSyncStatus.Initial);

        public static UserItemConsumeStatusSyncSingletonModel Instance()
        {
            if (_instance == null)
            {
                // An instance already in the scene is reused; a new GameObject is created and kept
                // across scene loads only when none is found.
                _instance = FindObjectOfType(typeof(UserItemConsumeStatusSyncSingletonModel)) as UserItemConsumeStatusSyncSingletonModel;
                if (_instance == null)
                {
                    _instance = new GameObject("UserItemConsumeStatusSyncSingletonModel").AddComponent<UserItemConsumeStatusSyncSingletonModel>();
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }

        private void Awake()
        {
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// PlayerCoreEntityの消費済み未同期の有料アイテムを同期するリクエストストリームを発行する
        /// </summary>
        /// <returns>二重起動を防ぐためにすでにリクエストを投げているとSyncingStatusを返す</returns>
        public static IObservable<UserItemConsumeStatusSyncStatus> Request()
        {
            return Instance()._Request();
        }

        private IObservable<UserItemConsumeStatusSyncStatus> _Request()
        {
            var useTutorial = TutorialModel.IsInTutorial();
            var haveUserAuth = AuthManager.UserAuthExists();

            // このAPIを通信する必要ないならば通信しない
            if (useTutorial || !haveUserAuth)
            {
                return Observable.Return(UserItemConsumeStatusSyncStatus.None);
            }

            var playerCoreEntityAccessor = PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());
            // Collects the ids of paid items marked Consumed into a set, so ids already synced can
            // be removed from it.
            var userItemIds = playerCoreEntityAccessor.GetPaidItemMapShallowCopied()
                .Where(pair => pair.Value.Consumed).Select(pair => pair.Key).ToHashSet();
            // すでに通信していて同期していないAPI結果にアクセスする場合はControllerで多重送信を考慮していいのでPlayerCoreEntityの最新を使って良い
            if (_currentSyncStatus.Value != default(UserItemConsumeStatusSyncStatus))
            {
                // Already-synced ids are removed only when the status differs from the enum's
                // default value; otherwise every consumed id is kept.
                userItemIds.ExceptWith(EntityModelRepository.GetPlayerEntityModel().GetSyncedConsumedPaidItemIdSet());
            }

            // 通信させたい対象の有料アイテムがない場合は即時終了
            if (userItemIds.Count == 0)
            {
                return Observable.Return(UserItemConsumeStatusSyncStatus.None);
            }
            
            // もしAPIを呼ぶ必要があって、すでに呼んでいなければ叩いて状態も更新する。
            if (_currentSyncStatus.Value != UserItemConsumeStatusSyncStatus.Syncing)
            {
                // Reaching this point while Syncing starts no second call; the caller just waits
                // on the running one.
                _currentSyncStatus.OnNext(UserItemConsumeStatusSyncStatus.Syncing);
                ApiRequestFacade.UserItemConsumeUpdateApiRequestStream(userItemIds)
                    .MapExceptionToResultOnMainThread()
                    .Subscribe(result =>
                    {
                        switch (result.ApiResponseResultType)
                        {
                            case ApiResponseResultType.Success:
                                // Only a success records the ids as synced. Errors leave them
                                // unsynced, so a later Request sends them again.
                                EntityModelRepository.GetPlayerEntityModel().AddSyncedConsumedPaidItemIdSet(userItemIds);
                                break;
                            case ApiResponseResultType.Error:
                            case ApiResponseResultType.SystemError:
                                break;
                        }
                        
                        // Setting None releases every caller waiting on the returned stream.
                        // Because the subject replays its current value, a caller arriving when
                        // nothing is syncing gets None at once.
                        _currentSyncStatus.OnNext(UserItemConsumeStatusSyncStatus.None);
                    });
            }

            // Currentを見て状態変更を待つ
            // 例) 連打対策としてAPIリクエストを叩く処理と、クリアするためのAPIを同時に実行されるかもしれないため
            return _currentSyncStatus.Where(x => x != UserItemConsumeStatusSyncStatus.Syncing).First();
        }
    }
}
