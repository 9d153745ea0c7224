/*
 * Drives one item alert panel. Configure finds its text, image and button children by path.
 * UpdateWith chooses which buttons are usable and how they are labelled for the alert type, then
 * fills in the item's name, description, price and icon. Button clicks are forwarded as
 * ItemAlertYesNoClickType values. Most lookups that fail leave the field null, and the update
 * methods skip those fields. The icon loads asynchronously through an internal subject that
 * UpdateItemInfo feeds and Configure subscribes to, so Configure must run before the first update.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using JetBrains.Annotations;
using Telrinia;

namespace  Telrinia {
    public class ItemAlertCanvasPanelController : MonoBehaviour
    {
        // YesボタンGameObject
        [HideInInspector]
        [CanBeNull]
        public Button YesButton;

        // チャージボタンGameObject
        [HideInInspector]
        [CanBeNull]
        public Button ChargeButton;

        // Noボタン
        [HideInInspector]
        [CanBeNull]
        public Button NoButton;

        // Yesボタン 表示文字
        [HideInInspector]
        [CanBeNull]
        public Text YesButtonText;

        // チャージボタン 表示文字
        [HideInInspector]
        [CanBeNull]
        public Text ChargeButtonText;

        // Noボタン 表示文字
        [HideInInspector]
        [CanBeNull]
        public Text NoButtonText;

        // アイテム名
        [HideInInspector]
        [CanBeNull]
        public Text ItemTitleText;

        // アイテム詳細
        [HideInInspector]
        [CanBeNull]
        public Text ItemDetailText;
        /// <summary>
        /// Found at ItemDetailTextImage/ItemTextValues and refreshed by SetUp for every alert type
        /// except Done.
        /// </summary>
        [HideInInspector]
        [CanBeNull]
        public ItemShopSceneTextValuesController ItemDetailTextValuesController;

        // アイテム料金
        [HideInInspector]
        [CanBeNull]
        public Text PriceNumberText;

        // アイテムの画像
        [HideInInspector]
        [CanBeNull]
        public Image ItemIconImage;

        // ポイント画像
        [HideInInspector]
        [CanBeNull]
        public Image PriceKindImagePoint;

        // ゴールド画像
        [HideInInspector]
        [CanBeNull]
        public Image PriceKindImageGold;

        
        // ボタンYesNo押しイベントを吐く
        [NotNull]
        public readonly Subject<ItemAlertYesNoClickType> ButtonYesNoClickEvent = new Subject<ItemAlertYesNoClickType>();

        /// <summary>
        /// Carries ItemType.Value from UpdateItemInfo to the icon loader set up in Configure; a
        /// Subject does not replay, so values pushed before Configure are lost.
        /// </summary>
        private Subject<int> itemTypeValueRxSubject = new Subject<int>();

        /// <summary>
        /// 設定
        /// </summary>
        public void Configure()
        {
            // シーン上の内容から設定する必ず使うGameObjectを取得する
            var itemTitleTextFinder = gameObject.transform.Find("TitleBackgroundImage/ItemTitleText");
            // Paths are relative to this panel, and Transform.Find returns null if any segment is
            // missing.
            var iconFinder = gameObject.transform.Find("ItemIconImage");
            var priceFinder = gameObject.transform.Find("PriceBox/NumberImage/ItemPriceNumberText");
            var priceKindTextFinder = gameObject.transform.Find("PriceBox/KindImage/ItemPriceKindText");
            var itemDetailTextFinder = gameObject.transform.Find("ItemDetailTextImage/ItemDetailText");
            var itemDetailTextValuesFinder = gameObject.transform.Find("ItemDetailTextImage/ItemTextValues");
            var yesButtonObjectFinder = gameObject.transform.Find("YesButton");
            var chargeButtonObjectFinder = gameObject.transform.Find("ChargeButton");
            var noButtonObjectFinder = gameObject.transform.Find("NoButton");
            var priceKindBoxObjectFinder = gameObject.transform.Find("PriceBox");
            

            // 必ず使うUIを設定する
            if (itemTitleTextFinder != null)
            {
                ItemTitleText = itemTitleTextFinder.GetComponent<Text>();
            }
            if (iconFinder != null)
            {
                ItemIconImage = iconFinder.GetComponent<Image>();
            }
            if (priceFinder != null)
            {
                PriceNumberText = priceFinder.GetComponent<Text>();
            }
            if (itemDetailTextFinder != null)
            {
                ItemDetailText = itemDetailTextFinder.GetComponent<Text>();
            }
            if (itemDetailTextValuesFinder != null)
            {
                ItemDetailTextValuesController = itemDetailTextValuesFinder.GetComponent<ItemShopSceneTextValuesController>();
            }      

            // 必ずしも必要としないUI（無くてもバグらない）
            if (yesButtonObjectFinder != null)
            {
                // A panel without a given button never emits that click type.
                YesButton = yesButtonObjectFinder.GetComponent<Button>();
            }
            if (chargeButtonObjectFinder != null)
            {
                ChargeButton = chargeButtonObjectFinder.GetComponent<Button>();
            }
            if (noButtonObjectFinder != null)
            {
                NoButton = noButtonObjectFinder.GetComponent<Button>();
            }
            // Each label is the first Text found under its button, so a button without one leaves
            // its label null.
            if (YesButton != null)
            {
                YesButtonText = YesButton.GetComponentInChildren<Text>();
            }
            if (ChargeButton != null)
            {
                ChargeButtonText = ChargeButton.GetComponentInChildren<Text>();
            }
            if (NoButton != null)
            {
                NoButtonText = NoButton.GetComponentInChildren<Text>();
            }
            // If PriceBox exists, PointImage and GoldImage must exist under it, because their Find
            // results are used without a null check.
            if (priceKindBoxObjectFinder != null)
            {
                PriceKindImagePoint = priceKindBoxObjectFinder.Find("PointImage").GetComponent<Image>();
            }
            if (priceKindBoxObjectFinder != null)
            {
                PriceKindImageGold = priceKindBoxObjectFinder.Find("GoldImage").GetComponent<Image>();
            }

            // Each value is turned back into an ItemType and its sprite is requested; the icon
            // takes each sprite as it arrives.
            itemTypeValueRxSubject.ObserveOnMainThread().Subscribe(x => {
                ItemModel.GetItemSpriteObservable(ItemType.GetItemType(x)).Subscribe(sprite =>
                {
                    if(ItemIconImage != null)
                    {
                        ItemIconImage.sprite = sprite;
                    }
                });
            }).AddTo(gameObject);
        }

        // Use this for initialization
        void Start()
        {
            // Buttons are wired only if Configure assigned them before this Start, which runs on
            // the panel's first active frame; a later Configure leaves them unwired.
            if (YesButton != null)
            {
                YesButton.OnClickAsObservable().Subscribe(_ =>
                {
                    ButtonYesNoClickEvent.OnNext(ItemAlertYesNoClickType.YES);
                }).AddTo(this.gameObject);
            }

            if (ChargeButton != null)
            {
                ChargeButton.OnClickAsObservable().Subscribe(_ =>
                {
                    ButtonYesNoClickEvent.OnNext(ItemAlertYesNoClickType.Charge);
                }).AddTo(this.gameObject);
            }

            if (NoButton != null)
            {
                NoButton.OnClickAsObservable().Subscribe(_ =>
                {
                    ButtonYesNoClickEvent.OnNext(ItemAlertYesNoClickType.NO);
                }).AddTo(this.gameObject);
            }
        }

        public void UpdateWith(ItemAlertType alertType, ItemType itemType)
        {

            // Alert types not listed keep their current buttons and labels, but the item info
            // below is still refreshed.
            switch (alertType)
            {
                case ItemAlertType.MoneyNormal:
                case ItemAlertType.PointNormal:
                    // Both purchasable cases enable only Yes, labelled 買う, and No, labelled やめる.
                    UpdateButtonState(true, false, false, true);
                    UpdateButtonText("買う", string.Empty, string.Empty, "やめる");
                    break;
                case ItemAlertType.NotEnoughMoney://お金不足
                    // Yes stays disabled, but its label carries the shortage message.
                    UpdateButtonState(false, false, false, true);
                    UpdateButtonText("お金が足りません", string.Empty, string.Empty, "やめる");
                    break;
                case ItemAlertType.NeedsCharge://ポイント不足
                    // Example: NeedsCharge disables Yes with an empty label, and enables Charge
                    // labelled チャージ and No labelled やめる.
                    UpdateButtonState(false, true, true, true);
                    UpdateButtonText(string.Empty, "チャージ", "動画みてチャージ", "やめる");
                    break;
                case ItemAlertType.Done:
                    // After a purchase, only the close button stays usable.
                    UpdateButtonState(false, false, false, true);
                    UpdateButtonText(string.Empty, string.Empty, string.Empty, "とじる");
                    break;
            }
            UpdateItemInfo(alertType, itemType);
        }

        /// <summary>
        /// Labels that Configure could not find are skipped, and an empty string clears a label.
        /// </summary>
        public void UpdateButtonText(string yesText, string chargeButtonText, string chargeWithVideoButtonText, string noText)
        {

            if (YesButtonText != null)
            {
                YesButtonText.text = yesText;
            }
            if (ChargeButtonText != null)
            {
                ChargeButtonText.text = chargeButtonText;
            }
            if (NoButtonText != null)
            {
                NoButtonText.text = noText;
            }
        }

        /// <summary>
        /// Setting interactable to false leaves a button visible but unclickable.
        /// </summary>
        public void UpdateButtonState(bool yesButton, bool chargeButton, bool chargeWithVideoButton, bool noButton)
        {
            if (YesButton != null)
            {
                YesButton.interactable = yesButton;
            }
            if (ChargeButton != null)
            {
                ChargeButton.interactable = chargeButton;
            }
            if (NoButton != null)
            {
                NoButton.interactable = noButton;
            }
        }

        public void UpdateItemInfo(ItemAlertType alertType, ItemType itemType)
        {
            if (ItemTitleText != null)
            {
                ItemTitleText.text = itemType.Name;
            }
            if(ItemDetailText != null)
            {
                //購入したアイテムの説明を表示するときのみテキストを上書き
                if(alertType == ItemAlertType.Done) {
                    // For Done, the text becomes the item name followed by a purchase note; for
                    // example, Potion gives Potionを買いました。
                    ItemDetailText.text = itemType.Name + "を買いました。";
                } else {
                    ItemDetailText.text = itemType.Info;
                    // The values panel is refreshed only on this branch, so after a Done alert it
                    // keeps whatever it showed before.
                    ItemDetailTextValuesController.SetUp(itemType);
                }
            }
            if (PriceKindImageGold != null && PriceKindImagePoint != null)
            {
                // Point-priced items show the point icon and every other price type shows the gold
                // icon; both images must exist for either to change.
                if (itemType.ShopPriceType == ShopPriceType.Point)
                {
                    PriceKindImageGold.enabled = false;
                    PriceKindImagePoint.enabled = true;
                }
                else
                {
                    PriceKindImageGold.enabled = true;
                    PriceKindImagePoint.enabled = false;
                }
            }
            if (PriceNumberText != null)
            {
                // Written with the default ToString, with no formatting.
                PriceNumberText.text = itemType.ShopPrice.ToString();
            }
            
            // Sent last, after the text fields are filled; the sprite itself may arrive later.
            itemTypeValueRxSubject.OnNext(itemType.Value);
        }

        public void Show()
        {
            // Only this panel's GameObject is activated; if the parent canvas is inactive, the
            // panel stays invisible.
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
