/*
 * Runs the purchase flow when an item in the shop list is tapped. Start subscribes to the scroll
 * view's click stream. A tap first checks that the map the item is gated on is open, then
 * GetItemAlertType picks a confirmation alert from the price type and balance, and
 * HandleItemAlertResult acts on the button pressed in that alert. Money purchases settle locally
 * by deducting GodMoney and adding an item. Point purchases go through BuyPointItem, which shows a
 * loading overlay, syncs status, compares the server's currency with the local points and asks the
 * server to create the item before adding it.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Telrinia
{
    public class ItemShopSceneController : MonoBehaviour
    {
        /// <summary>
        /// Played as soon as the player confirms a purchase, before the purchase itself is checked
        /// or completed.
        /// </summary>
        public AudioSource BuyAudioSource;
        
        void Start()
        {
            var controller = ItemShopSceneComponentsController.Find();
            controller
                .ItemShopSceneScrollViewController
                .ShopItemClickEvent
                .Subscribe(type =>
                {
                    // Items gated behind an unopened map get a one-button notice instead of a
                    // purchase alert; this is the same test the list node uses to show its lock
                    // image.
                    if (!EntityModelRepository.GetPlayerCoreEntityModel().IsOpenedMap((MapMasterType) type.LimitMapTypeForBuyShop))
                    {
                        AlertUtils.ShowYes("まだこのアイテムは売れんのじゃ！マップを進めてわんにゃいとを育てるのじゃ！", false).Subscribe(_ =>
                        {
                        }).AddTo(gameObject);
                        return;
                    }
                    
                    var requestAlertType = GetItemAlertType(type);
                    // Null only for a ShopPriceType that GetItemAlertType does not handle; the tap
                    // is then dropped silently.
                    if (requestAlertType == null)
                    {
                        return;
                    }
                    
                    // The alert kind is passed on with the pressed button so the handler knows
                    // which choices that alert offered.
                    ItemAlertUtils.Show(requestAlertType.Value, type, false)
                        .Subscribe(clickType =>
                        {
                            HandleItemAlertResult(requestAlertType.Value, clickType, type);
                        });
                })
                .AddTo(gameObject);
        }

        /// <summary>
        /// MONEY prices are checked against GodMoney and Point prices against GachaPoint, each
        /// giving a buyable or a short variant; e.g. a Point item the player cannot afford gets
        /// NeedsCharge, which offers the purchase scene instead of buying.
        /// </summary>
        private static ItemAlertType? GetItemAlertType(ItemType itemType)
        {
            switch (itemType.ShopPriceType)
            {
                case ShopPriceType.MONEY:
                    var moneyEnough = EntityModelRepository.GetPlayerEntityModel().CanBuyWithGodMoney(itemType.ShopPrice);
                    return moneyEnough ? ItemAlertType.MoneyNormal : ItemAlertType.NotEnoughMoney;
                case ShopPriceType.Point:
                    var pointEnough = EntityModelRepository.GetPlayerEntityModel().CanBuyWithGachaPoint(itemType.ShopPrice);
                    return pointEnough ? ItemAlertType.PointNormal : ItemAlertType.NeedsCharge;
            }
            
            // Reached by any other price type, such as NONE; the caller treats the null result as
            // "show nothing".
            AssertUtils.Failure("ItemShopSceneController GetItemAlertType unexpected flow!!!");
            return null;
        }
        
        /// <summary>
        /// Only YES on MoneyNormal or PointNormal buys, and only Charge on NeedsCharge leaves the
        /// scene; Done and NotEnoughMoney have no follow-up.
        /// </summary>
        private void HandleItemAlertResult(ItemAlertType requestAlertType, ItemAlertYesNoClickType clickType, ItemType itemType)
        {
            switch (requestAlertType)
            {
                case ItemAlertType.MoneyNormal:
                    if (clickType == ItemAlertYesNoClickType.YES)
                    {
                        BuyAudioSource.Play();
                        var playerEntityModel = EntityModelRepository.GetPlayerEntityModel();
                        // Affordability is checked again at confirm time, so the deduction and
                        // item grant run only if the price is still covered when YES is pressed;
                        // otherwise only the sound plays.
                        if (playerEntityModel.CanBuyWithGodMoney(itemType.ShopPrice))
                        {
                            // Deduct first, then grant one item; the Done alert that follows is
                            // informational and its result is ignored.
                            playerEntityModel.GodMoney -= itemType.ShopPrice;
                            ItemModel.AddItem(ItemEntity.NewInstance(itemType.Value));
                            
                            ItemAlertUtils.Show(ItemAlertType.Done, itemType, false)
                                .Subscribe(_ => { });
                        }
                    }

                    break;
                case ItemAlertType.PointNormal:
                    if (clickType == ItemAlertYesNoClickType.YES)
                    {
                        BuyAudioSource.Play();
                        BuyPointItem(itemType);
                    }

                    break;
                case ItemAlertType.NeedsCharge:
                    if (clickType == ItemAlertYesNoClickType.Charge)
                    {
                        SceneUtils.GoPurchaseScene();
                    }
                    break;
                case ItemAlertType.Done:
                case ItemAlertType.NotEnoughMoney:
                    break;
                default:
                    AssertUtils.Failure("ItemShopSceneController HandleItemAlertResult unexpected flow!!!");
                    break;
            }
        }

        /// <summary>
        /// Buys a point-priced item through three chained server steps: status sync, currency read,
        /// payment creation. The local point balance is replaced by the server's total rather than
        /// decremented here.
        /// </summary>
        private void BuyPointItem(ItemType itemType)
        {
            // Default arguments request a screen lock with an indicator and no dimming; each
            // result branch below ends by calling HideLoading.
            ItemShopSceneUiOverlaysController.ShowLoading();

            UserPhotoQuestStatusSyncSingletonModel.Request()
                .Subscribe(status =>
                {
                    // A failed sync stops the purchase before any payment call is made.
                    if (status == UserPhotoQuestStatusSyncStatus.Error)
                    {
                        AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                        ItemShopSceneUiOverlaysController.HideLoading();
                        return;
                    }
                    
                    TelriniaObservable.MapExceptionToResultOnMainThread(ApiRequestFacade.PaymentShowApiRequestStream())
                    .Subscribe(result =>
                    {
                        switch (result.ApiResponseResultType)
                        {
                            case ApiResponseResultType.Success:
                                var paymentShowResult = result.Success().result;
                                // The payment is created only when the local GachaPoint equals the
                                // server's currency; otherwise the else branch adopts the server
                                // value and aborts with an error alert.
                                if (EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty.Value == paymentShowResult.currency)
                                {
                                    TelriniaObservable.MapExceptionToResultOnMainThread(ApiRequestFacade.PaymentItemPaymentCreateApiRequestStream(itemType.Value))
                                    .Subscribe(response =>
                                    {
                                        switch (response.ApiResponseResultType)
                                        {
                                            case ApiResponseResultType.Success:
                                                var validatedResult = response.Success().ValidatedResult;
                                                var validatedItems = validatedResult.Items;
                                                // The server total overwrites the local balance
                                                // before the item entry is checked.
                                                EntityModelRepository.GetPlayerEntityModel().GachaPoint = validatedResult.TotalCurrency;
                                                
                                                // FindLast takes the newest entry with this item id.
                                                // If that entry is missing or already consumed, no
                                                // item is added, but the balance set above still
                                                // stands.
                                                var validatedItem = validatedItems.FindLast(item => item.ItemId == itemType.Value);
                                                if (validatedItem == null || validatedItem.Consumed)
                                                {
                                                    AssertUtils.Failure("ApplyPaidItemBuyingResult");
                                                }
                                                else
                                                {
                                                    // Paid items carry the server-issued UserItemId
                                                    // alongside the item id.
                                                    var item = ItemEntity.NewPaidInstance(validatedItem.ItemId, validatedItem.UserItemId);
                                                    ItemModel.AddItem(item);

                                                    ItemAlertUtils.Show(ItemAlertType.Done, itemType, false)
                                                        .Subscribe(_ => { });
                                                }
                                                
                                                ItemShopSceneUiOverlaysController.HideLoading();
                                                break;
                                            case ApiResponseResultType.Error:
                                            case ApiResponseResultType.SystemError:
                                            default:
                                                AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                                                ItemShopSceneUiOverlaysController.HideLoading();
                                                break;
                                        }

                                    });
                                }
                                else
                                {
                                    // Pushing the server value updates the header label, which
                                    // observes this property, before the error alert appears.
                                    EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty.OnNext(paymentShowResult.currency);
                                    AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                                    ItemShopSceneUiOverlaysController.HideLoading();
                                }
                                break;
                            case ApiResponseResultType.Error:
                            case ApiResponseResultType.SystemError:
                            default:
                                AlertUtils.ShowYes("通信に失敗しました。\n通信環境をご確認ください。", false).Subscribe();
                                ItemShopSceneUiOverlaysController.HideLoading();
                                break;
                        }
                    });
                });
        }
    }
}
