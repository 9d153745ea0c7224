/*
 * Runs the purchase scene. Start shows a loading overlay and requests payment info. On success it
 * shows the terms dialog if needed and pushes the returned currency into the player's gacha
 * points. A thrown error or an unsuccessful response shows an alert and returns to the room scene.
 * It also alerts on purchase errors, mirrors the purchase system's interactive flag onto four
 * buttons, and maps each button to a coin product.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class PurchaseSceneController : MonoBehaviour
    {
        public PurchaseSceneUICanvasController UICanvasController;

        private readonly Subject<bool> _loadingEvent = new Subject<bool>();

        /// <summary>
        /// The room scene loads only when the alert emits, so the user sees the message first.
        /// </summary>
        private void ErrorAndExitToRoom()
        {
            AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false)
                .Subscribe(type =>
                {
                    SceneUtils.GoRoomScene();
                });
        }

        private void Start()
        {
            // ObserveOnMainThread makes the overlay change on the main thread whichever thread
            // calls OnNext.
            _loadingEvent.ObserveOnMainThread().Subscribe(b =>
            {
                PurchaseSceneUiLoadingOverlaysController.SetLoadingVisible(b, true, true, true);
            });

            AppPurchase.GetAppPurchaseErrorObservable()
                .ObserveOnMainThread()
                .Subscribe(type =>
                {
                    // Every error type ends in the same alert. The default branch also raises an
                    // assertion failure for unlisted types.
                    switch (type)
                    {
                        case AppPurchaseErrorType.NetworkError:
                            AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                            break;
                        case AppPurchaseErrorType.InitializeError:
                        case AppPurchaseErrorType.UnknownError:
                            AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                            break;
                        default:
                            AssertUtils.Failure("unexpected flow");
                            AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                            break;
                    }
                }).AddTo(gameObject);

            ApiRequestFacade.PaymentShowApiRequestStream()
                .ObserveOnMainThread()
                .CatchIgnore<PaymentShowApiResponse, System.Exception>(x =>
                {
                    _loadingEvent.OnNext(false);
                    Debug.LogError(x.Message);
                    ErrorAndExitToRoom();
                })
                .Subscribe(x =>
                {
                    _loadingEvent.OnNext(false);
                    // A response with success false is handled like a failed request: the system
                    // message is logged and the user goes back to the room.
                    if (x.success)
                    {
                        PurchaseSceneUiTermAgreementPopupsController.ShowTermAgreementDialogIfNeeds();
                        EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty.OnNext(x.result.currency);
                    }
                    else
                    {
                        Debug.LogError(x.system_message);
                        ErrorAndExitToRoom();
                    }
                }).AddTo(gameObject);

            AppPurchase.GetButtonInteractiveBehaviorObservable().Subscribe(b =>
            {
                UICanvasController.PurchaseButton1.interactable = b;
                UICanvasController.PurchaseButton2.interactable = b;
                UICanvasController.PurchaseButton3.interactable = b;
                UICanvasController.PurchaseButton4.interactable = b;
            }).AddTo(gameObject);

            UICanvasController.PurchaseButton1.OnClickAsObservable().ObserveOnMainThread()
                .Subscribe(_ => PurchaseClick(AppPurchaseProductType.Coin25Product)).AddTo(gameObject);
            UICanvasController.PurchaseButton2.OnClickAsObservable().ObserveOnMainThread()
                .Subscribe(_ => PurchaseClick(AppPurchaseProductType.Coin50Product)).AddTo(gameObject);
            UICanvasController.PurchaseButton3.OnClickAsObservable().ObserveOnMainThread()
                .Subscribe(_ => PurchaseClick(AppPurchaseProductType.Coin250Product)).AddTo(gameObject);
            UICanvasController.PurchaseButton4.OnClickAsObservable().ObserveOnMainThread()
                .Subscribe(_ => PurchaseClick(AppPurchaseProductType.Coin750Product)).AddTo(gameObject);

            // This is sent after the overlay subscription exists, because a plain Subject does not
            // replay earlier values.
            _loadingEvent.OnNext(true);
        }

        private void PurchaseClick(AppPurchaseProductType productType)
        {
            // Reachability is checked before the purchase system is involved, so an offline tap
            // only shows an alert.
            if (NetworkUtils.NotReachable())
            {
                AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                return;
            }

            // The hook reports whether a purchase started. Only PurchaseInProgress tells the user
            // anything; the other started states are just logged.
            var result = AppPurchase.HookOnClickBuyButton(productType);
            switch (result)
            {
                case AppPurchaseHookOnClickBuyButtonResult.Purchase:
                    Debug.Log("start purchase on button");
                    break;
                case AppPurchaseHookOnClickBuyButtonResult.PurchaseInProgressOnSystem:
                    Debug.Log("system purchasing");
                    break;
                case AppPurchaseHookOnClickBuyButtonResult.PurchaseInProgress:
                    AlertUtils.ShowYes("以前の購入情報の処理中です。", false).Subscribe();
                    break;
                default:
                    AssertUtils.Failure("unexpected flow");
                    AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                    break;
            }
        }
    }
}
