/*
 * Runs the gacha scene, with a tutorial path and a normal path. In tutorial, a free draw of the
 * initial character is wired to the gacha button. It then plays two guide messages and goes to the
 * room scene. Otherwise the buy button leads to purchase, and the gacha button asks for
 * confirmation and calls the payment API. A success result plays the capsule animation. The scene
 * first syncs photo quest status and then fetches the coin balance, with the loading overlay up
 * throughout. Loading and screen lock go through two subjects that both drive the same overlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;
using System;

namespace Telrinia
{
    public class GachaSceneController : MonoBehaviour
    {

        [SerializeField] public Canvas UICanvas;
        [SerializeField] public GachaSceneGachaBoxController GachaBoxController;
        
        
        /// <summary>
        /// Both subjects end in the same loading overlay, so a false on either one hides the
        /// overlay even if the other is still true.
        /// </summary>
        private readonly UniRx.Subject<bool> _loadingEvent = new UniRx.Subject<bool>();
        private readonly UniRx.Subject<bool> _screenLockEvent = new UniRx.Subject<bool>();
        private GachaSceneModel _sceneModel = new GachaSceneModel();


        /// <summary>
        /// Shows a communication failure alert and returns to the room scene on any button of that
        /// alert.
        /// </summary>
        private void ErrorAndExitToRoom()
        {
            AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe(type =>
            {
                SceneUtils.GoRoomScene();
            });
        }

        void Start()
        {
            var uiCanvasController = UICanvas.GetComponent<GachaSceneUICanvasController>();
            // ObserveOnMainThread lets OnNext be called from API callbacks while the overlay is
            // still only touched on the main thread. AddTo ties the subscription to this
            // GameObject's lifetime.
            _loadingEvent.ObserveOnMainThread().Subscribe(x =>
            {
                if (x)
                {
                    GachaSceneUiOverlaysController.ShowLoading();
                }
                else
                {
                    GachaSceneUiOverlaysController.HideLoading();
                }
            }).AddTo(gameObject);
            _screenLockEvent.ObserveOnMainThread().Subscribe(x =>
            {
                if (x)
                {
                    // Screen lock blocks input without dimming or an indicator, so the capsule
                    // animation stays visible.
                    GachaSceneUiOverlaysController.ShowLoading(true, false, false);
                }
                else
                {
                    GachaSceneUiOverlaysController.HideLoading();
                }
            }).AddTo(gameObject);
            // Returns early when the tutorial applies, so the purchase button, the paid gacha
            // handler and the initial requests are never set up in that case.
            if (TutorialModel.EnterTutorialProcessOnGachaScene())
            {
                // Tutorial draw: no confirmation and no payment request, just the initial
                // character from the tutorial repository.
                uiCanvasController.GachaButton.OnClickAsObservable().Subscribe(_ =>
                {
                    var characterEntity = TutorialEntityRepository.GetInitialCharacterEntity();
                    StartGachaAnimation(characterEntity.CharactertTypeValue, () =>
                    {
                        // Tutorial progress is hooked before the messages, so it is recorded even
                        // if the scene is left before they finish.
                        TutorialModel.HookFinishGacha();

                        var textList = new List<string>
                        {
                            "お主の騎士となるわんにゃいとがきまったぞ！\nいまは駆け出しのぺーぺーじゃが立派な騎士になればお主のついてない出来事も減っていくじゃろう！\n頑張って育てるのじゃ！",
                            "今回はわしがわんにゃいとを部屋につれていっておいたのじゃ！\n次回からは[メニュー]の[キャラ追加]から部屋に追加するんじゃぞ！",
                        };
                        GachaSceneUiOverlaysController.ShowGodImageForTutorial(textList, 2f, 2f).Subscribe(_ =>
                        {
                            SceneUtils.GoRoomScene();
                        });
                    });
                }).AddTo(gameObject);
    
                GachaSceneUiOverlaysController.ShowGodImageForTutorial("お主の騎士となる最初の”わんにゃいと”を決めるぞ！\nわしの作ったゴッドガチャを引くのじゃ！\n最初のわんにゃいとは無料なのじゃ！次からはゴッドコインが必要になるんじゃ！", 0f, 2f).Subscribe();
                return;
            }
            uiCanvasController.BuyGachaPointButton.OnClickAsObservable().Subscribe(_ =>
            {
                SceneUtils.GoPurchaseScene();
            }).AddTo(gameObject);
            // SelectMany turns each click into the yes/no dialog, and only a YES reaches the
            // purchase logic below.
            uiCanvasController.GachaButton.OnClickAsObservable()
                .SelectMany(_ => AlertUtils.ShowYesNo("ガチャをしますか？\n一回50ゴッドコインです。", false))
                .Where(x => x == AlertYesNoClickType.YES)
                .Subscribe(_ =>
                {
                    // Pre-check against the locally cached balance. The server can still refuse
                    // with PAYMENT_NOT_ENOUGH_MONEY_ERROR, which is handled in the Error case.
                    if (PlayerEntityModel.Instance.GachaPoint < 50)
                    {
                        AlertUtils.ShowYes("ゴッドコインが不足しています。", false).Subscribe();
                        return;
                    }
                    _loadingEvent.OnNext(true);
                    ApiRequestFacade.PaymentCharacterRandomPaymentCreateApiRequestStream()
                        .MapExceptionToResultOnMainThread()
                        .Subscribe(response =>
                        {
                            // Loading is hidden before any branch, so the following alert or
                            // animation lock is not stacked under it.
                            _loadingEvent.OnNext(false);
                            switch (response.ApiResponseResultType)
                            {
                                case ApiResponseResultType.Success:
                                    var success = response.Success();
                                    // The drawn character is stored locally, and the balance shown
                                    // comes from the server's total_currency rather than from a
                                    // local subtraction of 50.
                                    var latestCharacter = success.result.GetLatestCharacterMasterType();
                                    CharacterModel.AddNewCharacter(latestCharacter);
                                    var totalPoint = success.result.total_currency;
                                    uiCanvasController.GachaPointText.text = totalPoint.ToString();
                                    EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty.OnNext(totalPoint);
                                    StartGachaAnimation(latestCharacter, () => { });
                                    break;
                                case ApiResponseResultType.Error:
                                    var error = response.Error();
                                    Debug.LogError(response.SystemMessage);
                                    // Not enough coins keeps the player in the scene. Every other
                                    // API error goes back to the room.
                                    if (error.result_type == ResponseTypeEnumUtils.GetResultType(ResponseTypeEnum.PAYMENT_NOT_ENOUGH_MONEY_ERROR))
                                    {
                                        AlertUtils.ShowYes("ゴッドコインが不足しています。", false).Subscribe();
                                        break;
                                    }
                                    ErrorAndExitToRoom();
                                    break;
                                case ApiResponseResultType.SystemError:
                                    Debug.LogError(response.SystemMessage);
                                    ErrorAndExitToRoom();
                                    break;
                            }
                        });
                }).AddTo(gameObject);

            // Loading is turned on here and turned off by StartInitialRequest on error or by
            // StartGachaPointFetchRequest on any result.
            _loadingEvent.OnNext(true);
            StartInitialRequest();
        }

        /// <summary>
        /// Step one of the startup chain: the balance fetch starts only after the photo quest
        /// status sync reports no error.
        /// </summary>
        private void StartInitialRequest()
        {
            UserPhotoQuestStatusSyncSingletonModel.Request().Subscribe(status =>
            {
                if (status == UserPhotoQuestStatusSyncStatus.Error)
                {
                    ErrorAndExitToRoom();
                    _loadingEvent.OnNext(false);
                    return;
                }
                StartGachaPointFetchRequest();
            });
        }

        /// <summary>
        /// Pushes the server balance into the shared player property, which
        /// GachaSceneUICanvasController mirrors into the point text, and then shows the welcome
        /// guide.
        /// </summary>
        private void StartGachaPointFetchRequest()
        {
            ApiRequestFacade.PaymentShowApiRequestStream()
                .MapExceptionToResultOnMainThread()
                .Subscribe(x =>
                {
                    switch (x.ApiResponseResultType)
                    {
                        case ApiResponseResultType.Success:
                            var success = x.Success();
                            EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty.OnNext(success.result.currency);
                            GachaSceneUiOverlaysController.ShowGodImage("新しいわんにゃいとを募集するぞ！\nワシの作ったゴッドガチャを引くのじゃ！\n神に祈るのが吉なのじゃ！", 1f, 0f).Subscribe();
                            break;
                        case ApiResponseResultType.Error:
                        case ApiResponseResultType.SystemError:
                            Debug.LogError(x.SystemMessage);
                            ErrorAndExitToRoom();
                            break;
                    }
                    // Runs after every branch, including the error path, so loading never stays on
                    // behind the error alert.
                    _loadingEvent.OnNext(false);
                });
        }

        /// <summary>
        /// Locks the screen for the whole box animation and dialog. completion runs while the lock
        /// is still on, and the lock is released afterwards.
        /// </summary>
        private void StartGachaAnimation(CharacterMasterType character, Action completion)
        {
            _screenLockEvent.OnNext(true);
            GachaBoxController.StartAnimation(character, () =>
            {
                completion.Invoke();
                _screenLockEvent.OnNext(false);
            });
        }
    }
}
