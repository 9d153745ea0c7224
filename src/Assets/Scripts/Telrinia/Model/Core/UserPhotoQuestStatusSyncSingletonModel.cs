/*
 * Reports resolved photo quests to the server in batches and lets callers wait for the outcome.
 * Request finds or creates a persistent singleton. _Request returns None at once during the
 * tutorial, without user auth, or when there are no ids to send. Otherwise it starts the update
 * API call unless one is already running, setting Syncing. On any result it records a success and
 * returns to None. Callers receive the first non-Syncing status, so overlapping requests share one
 * call.
 */
using System;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// Resolveした写真クエストのSyncをとるためのModel
    /// </summary>
    public class UserPhotoQuestStatusSyncSingletonModel : MonoBehaviour
    {
        private static UserPhotoQuestStatusSyncSingletonModel _instance;

        private readonly BehaviorSubject<UserPhotoQuestStatusSyncStatus> _currentSyncStatus = new BehaviorSubject<UserPhotoQuestStatusSyncStatus>(UserPhotoQuestStatusSyncStatus.None);

        public static UserPhotoQuestStatusSyncSingletonModel Instance()
        {
            if (_instance == null)
            {
                // An existing instance in the scene is reused first; only when none is found is a
                // new GameObject created and kept across loads.
                _instance = FindObjectOfType(typeof(UserPhotoQuestStatusSyncSingletonModel)) as UserPhotoQuestStatusSyncSingletonModel;
                if (_instance == null)
                {
                    _instance = new GameObject("UserPhotoQuestStatusSyncSingletonModel").AddComponent<UserPhotoQuestStatusSyncSingletonModel>();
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
        /// PlayerEntityの同期未対象写真クエスト或いはAPIが古い写真クエストのSyncリクエストを行うストリームを発行する
        /// </summary>
        /// <returns>二重起動を防ぐためにすでにリクエストを投げているとSyncingStatusを返す</returns>
        public static IObservable<UserPhotoQuestStatusSyncStatus> Request()
        {
            return Instance()._Request();
        }

        private IObservable<UserPhotoQuestStatusSyncStatus> _Request()
        {
            var useTutorial = TutorialModel.IsInTutorial();
            var haveUserAuth = AuthManager.UserAuthExists();

            // このAPIを通信する必要ないならば通信しない
            if (useTutorial || !haveUserAuth)
            {
                return Observable.Return(UserPhotoQuestStatusSyncStatus.None);
            }
            
            // Starts from the player's resolved quest ids that are not yet synced.
            var requestPhotoIdSet = EntityModelRepository.GetPlayerEntityModel().GetNotSyncResolveQuestIdList();

            // 前のAPIを叩いた最新値までをパージしておくことで、すでにsyncしてステータスが更新されている候補を除く
            if (_currentSyncStatus.Value != UserPhotoQuestStatusSyncStatus.None)
            {
                // The status only leaves None while a call is running, so already-synced ids are
                // removed only when a request arrives during a sync.
                requestPhotoIdSet.ExceptWith(EntityModelRepository.GetPlayerEntityModel().GetSyncedResolveQuestIdSet());
            }

            // 通信させたい対象の写真クエストがない場合は即時終了
            if (requestPhotoIdSet.Count == 0)
            {
                // With nothing to send, callers get None without any API call.
                return Observable.Return(UserPhotoQuestStatusSyncStatus.None);
            }

            // もしAPIを呼ぶ必要があって、すでに呼んでいなければ叩いて状態も更新する。
            if (_currentSyncStatus.Value != UserPhotoQuestStatusSyncStatus.Syncing)
            {
                // Status becomes Syncing before the call starts, so requests arriving meanwhile
                // join it instead of starting another.
                _currentSyncStatus.OnNext(UserPhotoQuestStatusSyncStatus.Syncing);
                ApiRequestFacade.UserPhotoQuestUpdateApiRequestStream(requestPhotoIdSet)
                    .MapExceptionToResultOnMainThread()
                    .Subscribe(result => 
                    {
                        switch (result.ApiResponseResultType)
                        {
                            case ApiResponseResultType.Success:
                                // Only a success records the ids as synced. Errors leave them
                                // pending for the next Request.
                                EntityModelRepository.GetPlayerEntityModel().AddSyncedResolveQuestIds(requestPhotoIdSet);
                                break;
                            case ApiResponseResultType.Error:
                            case ApiResponseResultType.SystemError:
                                break;
                        }
                        
                        // Either result returns the status to None, which completes every waiting
                        // caller's stream.
                        _currentSyncStatus.OnNext(UserPhotoQuestStatusSyncStatus.None);
                    });
            }

            // Currentを見て状態変更を待つ
            // 例) 連打対策としてAPIリクエストを叩く処理と、クリアするためのAPIを同時に実行されるかもしれないため
            return _currentSyncStatus.Where(x => x != UserPhotoQuestStatusSyncStatus.Syncing).First(); 
        }
    }
}
