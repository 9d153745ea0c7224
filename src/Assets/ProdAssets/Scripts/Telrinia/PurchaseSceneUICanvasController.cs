/*
 * Sets up the purchase scene's display and links. Each of the four purchase buttons gets its
 * product's display title. The gacha point text follows the player's gacha point property. Three
 * buttons each open their own scene. PurchaseSceneController reads the public purchase buttons to
 * wire purchases and their interactable state.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class PurchaseSceneUICanvasController : MonoBehaviour
    {
        public Button PurchaseButton1;
        public Button PurchaseButton2;
        public Button PurchaseButton3;
        public Button PurchaseButton4;
        public Button KiyakuButton;
        public Button TokuteiButton;
        public Button ShikinButton;
        public Text GachaPointText;
        public Text GachaPointNoticeText;

        private void Start()
        {
            // The button order matches the product order PurchaseSceneController uses on click, so
            // each button's title agrees with the product it buys.
            PurchaseButton1.GetComponentInChildren<Text>().text =
                AppPurchaseProductType.Coin25Product.ProductDisplayTitle;
            PurchaseButton2.GetComponentInChildren<Text>().text =
                AppPurchaseProductType.Coin50Product.ProductDisplayTitle;
            PurchaseButton3.GetComponentInChildren<Text>().text =
                AppPurchaseProductType.Coin250Product.ProductDisplayTitle;
            PurchaseButton4.GetComponentInChildren<Text>().text =
                AppPurchaseProductType.Coin750Product.ProductDisplayTitle;

            // ObserveOnMainThread keeps the Text update on the main thread. The text shows each
            // gacha point value the property emits, including the currency pushed from the payment
            // response.
            EntityModelRepository.GetPlayerEntityModel()
                .GachaPointRxProperty
                .ObserveOnMainThread()
                .Subscribe(point => { GachaPointText.text = point.ToString(); })
                .AddTo(gameObject);

            KiyakuButton.OnClickAsObservable().Subscribe(_ => { SceneUtils.GoKiyakuScene(); }).AddTo(gameObject);
            TokuteiButton.OnClickAsObservable().Subscribe(_ => { SceneUtils.GoTokuteiTorihikiScene(); })
                .AddTo(gameObject);
            ShikinButton.OnClickAsObservable().Subscribe(_ => { SceneUtils.GoShikinKessaiScene(); }).AddTo(gameObject);
        }
    }
}
