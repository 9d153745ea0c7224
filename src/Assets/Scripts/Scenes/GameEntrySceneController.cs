/*
 * Entry scene that initialises app-wide singletons and then runs a retryable startup pipeline.
 * Each emission of InitialRequestEvent shows loading and checks the API version, skipping the
 * check once it has passed. On a valid version it fetches the user from the server. Server
 * characters, paid items, resolved photo quests and the coin balance are merged into the local
 * core entity and force-saved. The next scene is then chosen from the tutorial status. Both the
 * error alert and the update alert push a new event when dismissed, so the whole pipeline runs
 * again from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace Telrinia
{
    public class GameEntrySceneController : MonoBehaviour
    {
        /// <summary>
        /// One long-lived subscription listens to this subject, so each OnNext (the first in Start,
        /// later ones from alert buttons) starts a new attempt.
        /// </summary>
        private readonly UniRx.Subject<Unit> InitialRequestEvent = new UniRx.Subject<Unit>();
        /// <summary>
        /// Set after the first valid check, so a retry caused by a failed user fetch does not call
        /// the version API again.
        /// </summary>
        private bool alreadyVersionCheckSucceeded = false;
        // Start is called before the first frame update
        void Start()
        {
            ApplicationEventsController.Instance();
            AdSingletonModel.Instance();
            AdjustSingletonModel.Instance().ConfigureOnAppInit();

            this.InitialRequestEvent.Do(_ =>
                {
                    Debug.Log("Start InitialRequest Event");
                    GameEntrySceneUiOverlaysController.ShowLoading();
                })
                .SelectMany(_ => GetCheckApiVersionStream())
                .Do(apiVersionCheckResult =>
                {
                    // Side effects run in Do. The Where below lets only a valid result through, so
                    // the invalid and error branches end this attempt after their alert and
                    // overlay hide.
                    switch (apiVersionCheckResult)
                    {
                        case ApiVersionCheckResult.ValidApiVersion:
                            Debug.Log("ApiVersionCheck = [Valid]");
                            alreadyVersionCheckSucceeded = true;
                            // NOP
                            break;
                        case ApiVersionCheckResult.InvalidApiVersion:
                            Debug.Log("ApiVersionCheck = [Invalid]");
                            ShowVersionCheckInvalidAlert();
                            GameEntrySceneUiOverlaysController.Hide();
                            break;
                        case ApiVersionCheckResult.Error:
                        default:
                            Debug.Log("ApiVersionCheck = [Error]");
                            ShowErrorAlert();
                            GameEntrySceneUiOverlaysController.Hide();
                            break;
                    }
                })
                .Where(apiVersionCheckResult => apiVersionCheckResult == ApiVersionCheckResult.ValidApiVersion)
                .Subscribe(x =>
                {
                    Debug.Log("Start UserShowApi For Server Data Sync");
                    ApiRequestFacade.UserShowApiRequestStream()
                        .MapExceptionToResultOnMainThread()
                        .Subscribe(result =>
                        {
                            switch (result.ApiResponseResultType)
                            {
                                case ApiResponseResultType.Success:
                                    Debug.Log("UserShowApi For Server Data Sync = [Success]");
                                    // Local data is written before the scene move, so the next
                                    // scene reads the merged server state.
                                    var successResult = result.Success().ValidatedResult;
                                    SyncServerDataToLocalCoreData(successResult);
                                    CheckTutorialStatusAndMoveScene();
                                    break;
                                case ApiResponseResultType.Error:
                                case ApiResponseResultType.SystemError:
                                default:
                                    Debug.Log("UserShowApi For Server Data Sync = [Error]");
                                    ShowErrorAlert();
                                    break;
                            }
                            // Runs for success and error alike, after the scene change or the
                            // error alert has been started.
                            GameEntrySceneUiOverlaysController.Hide();
                        });
                })
                .AddTo(gameObject);
            this.InitialRequestEvent.OnNext(Unit.Default);
        }

        /// <summary>
        /// Returns a synchronous Valid result once a check has succeeded, otherwise the real
        /// version request.
        /// </summary>
        private IObservable<ApiVersionCheckResult> GetCheckApiVersionStream()
        {
            if (alreadyVersionCheckSucceeded)
            {
                return Observable.Return(ApiVersionCheckResult.ValidApiVersion);
            }
            else
            {
                return ApiRequestFacade.CheckApiVersionStream();
            }
        }

        /// <summary>
        /// On dismiss the initial request event is re-emitted, so a failed user fetch or version
        /// check is retried.
        /// </summary>
        private void ShowErrorAlert()
        {
            AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false)
                .Subscribe(_ =>
                {
                    InitialRequestEvent.OnNext(Unit.Default);
                })
                .AddTo(gameObject);
        }

        /// <summary>
        /// Re-emits too, so after the alert the version check runs again, since
        /// alreadyVersionCheckSucceeded is still false.
        /// </summary>
        private void ShowVersionCheckInvalidAlert()
        {
            AlertUtils.ShowYes("アプリを新しいバージョンに更新してください", false)
                .Subscribe(_ =>
                {
                    InitialRequestEvent.OnNext(Unit.Default);
                })
                .AddTo(gameObject);
        }

        /// <summary>
        /// NowCharacterGacha goes to the opening scene, and every later tutorial status and Finish
        /// go to the room. Any other status reports an assertion failure but still goes to the
        /// room.
        /// </summary>
        private static void CheckTutorialStatusAndMoveScene()
        {
            TutorialModel.EnterTutorialProcessOnGameEntryScene(status =>
            {
                switch (status)
                {
                    case TutorialStatus.NowCharacterGacha:
                        SceneUtils.GoOpeningScene();
                        break;
                    case TutorialStatus.NowCharacterGohan:
                    case TutorialStatus.NowCharacterFirstBattle:
                    case TutorialStatus.NowCharacterPhotoQuest:
                    case TutorialStatus.NowCharacterSecondBattle:
                    case TutorialStatus.NowCharacterBossBattle:
                    case TutorialStatus.Finish:
                        SceneUtils.GoRoomScene();
                        break;
                    default:
                        AssertUtils.Failure("TutorialModel.EnterTutorialProcess");
                        SceneUtils.GoRoomScene();
                        break;
                }
            });
        }

        /// <summary>
        /// Server data wins for membership and local data supplies identity. Characters and items
        /// absent from the server are dropped, because the writer receives only the rebuilt
        /// collections.
        /// </summary>
        private static void SyncServerDataToLocalCoreData(ValidatedUserShowApiResponseResult successResult)
        {
            var serverCharacters = successResult.Characters;
            var serverItems = successResult.Items;
            var serverQuests = successResult.PhotoQuests;

            var coreEntityWriter = EntityRepository.GetPlayerCoreEntityWriterIgnoreTutorial();
            var coreEntityReader = coreEntityWriter.AsReader();
            // キャラクター取得処理
            var copiedCoreEntityCharacters = coreEntityReader.GetCharactersShallowCopied();
            var validatedCoreEntityCharacters = new List<PlayerCoreCharacter>();
            // Each server character consumes at most one local match, which is removed from the
            // copy. Duplicate types therefore pair with distinct local entries in order. For
            // example, local [A(id1,Lv3), A(id2,Lv5)] and server [A, A, B] give A(id1,3),
            // A(id2,5), B(new GUID,1).
            serverCharacters.ForEach(type =>
            {
                var existingCharacterIndex = copiedCoreEntityCharacters.FindIndex(character =>
                {
                    return character.CharacterType == type;
                });
                if (existingCharacterIndex != -1)
                {
                    var existingCharacter =
                        copiedCoreEntityCharacters.ElementAt(existingCharacterIndex);
                    copiedCoreEntityCharacters.RemoveAt(existingCharacterIndex);
                    validatedCoreEntityCharacters.Add(PlayerCoreCharacter.NewInstance(existingCharacter.CharacterEntityId,
                        type, existingCharacter.Level));
                }
                else
                {
                    // A server character with no local match gets a fresh GUID entity id and
                    // starts at level 1.
                    validatedCoreEntityCharacters.Add(PlayerCoreCharacter.NewInstance(Guid.NewGuid().ToString(),
                        type, 1));
                }
            });
            // アイテム取得処理
            var copiedCoreEntityItemMap = coreEntityReader.GetPaidItemMapShallowCopied();
            var validatedCoreEntityItemMap = new Dictionary<int, PlayerCorePaidItem>();
            // Entries are keyed by UserItemId. Dictionary.Add throws if the server list repeats a
            // UserItemId.
            serverItems.ForEach(responseItem =>
            {
                var entityItem = copiedCoreEntityItemMap.GetObjectOrNull(responseItem.UserItemId);
                // A local entry is reused only when its ItemId also matches. Its entity id is
                // kept, and consumed is the OR of both sides, so an item consumed locally stays
                // consumed.
                if (entityItem != null && entityItem.ItemId == responseItem.ItemId)
                {
                    validatedCoreEntityItemMap.Add(responseItem.UserItemId,
                        PlayerCorePaidItem.NewInstance(responseItem.ItemId, responseItem.Consumed||entityItem.Consumed,
                            entityItem.ItemEntityId));
                }
                else
                {
                    validatedCoreEntityItemMap.Add(responseItem.UserItemId,
                        PlayerCorePaidItem.NewInstance(responseItem.ItemId, responseItem.Consumed,
                            Guid.NewGuid().ToString()));
                }
            });
            // クエリ取得処理
            coreEntityWriter.SetCharacters(validatedCoreEntityCharacters);
            coreEntityWriter.SetPaidItemMap(validatedCoreEntityItemMap);
            // Each server photo quest is added as resolved, with null as the second argument.
            serverQuests.ForEach((i, quest) =>
            {
                coreEntityWriter.AddResolvedQuestId(quest.PhotoQuestId, null);
            });
            // 課金ポイント
            coreEntityWriter.SetGachaPoint(successResult.TotalCurrency);
            // Save
            EntityRepository.ForceSavePlayerCoreEntityWithWriter(coreEntityWriter);
            ApplicationModel.Instance.NeedsReloadEntities = true;
        }
    }
}
