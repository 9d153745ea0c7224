/*
 * Fills one shop list node from an ItemType. It chooses the background by price type, shows the
 * lock overlay when the item's map is unopened, and writes the price label. It then loads the item
 * image asynchronously.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class ItemShopSceneScrollViewNodeController : MonoBehaviour
    {
        public Button BackgroundButton;
        public Text PriceText;
        public Image BackForPoint;
        public Image BackForGold;
        public Image LimitImage;
        
        public void Setup(ItemType itemType, ItemShopSceneScrollViewController scrollViewController)
        {
            // Any type other than MONEY, including Point, gets the point background.
            if (itemType.ShopPriceType == ShopPriceType.MONEY)
            {
                BackForPoint.enabled = false;
                BackForGold.enabled = true;
            }
            else
            {
                BackForPoint.enabled = true;
                BackForGold.enabled = false;
            }

            // Same map gate the purchase flow applies, so a node showing the lock image is one the
            // shop will refuse to sell.
            if (EntityModelRepository.GetPlayerCoreEntityModel().IsOpenedMap((MapMasterType) itemType.LimitMapTypeForBuyShop))
            {
                LimitImage.enabled = false;
            }
            else
            {
                LimitImage.enabled = true;
            }
            
            // Only Point prices get a suffix; e.g. a price of 300 shows as "300" for MONEY, and as
            // "300" followed by ShopPriceTypeText for Point.
            var priceTypeText = itemType.ShopPriceType == ShopPriceType.Point ? itemType.ShopPriceTypeText : string.Empty;
            PriceText.text = itemType.ShopPrice + priceTypeText;
            
            SetUpImage(itemType);
        }

        private void SetUpImage(ItemType itemType)
        {
            var itemImage = BackgroundButton.GetComponentInChildren<Image>();
            // Kept transparent until the sprite arrives, so no stale image is shown; the
            // subscription ends with the node.
            itemImage.color = Color.clear;
            ItemModel.GetItemSpriteObservable(itemType)
                .Subscribe(sprite =>
                {
                    itemImage.sprite = sprite;
                    itemImage.color = Color.white;
                })
                .AddTo(gameObject);
        }
    }
}
