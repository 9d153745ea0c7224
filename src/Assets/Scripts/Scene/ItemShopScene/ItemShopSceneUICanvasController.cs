/*
 * Keeps the header's point and money labels in step with the player model by subscribing to both
 * reactive properties. Each label is written once on subscribe with the current value and again on
 * every change. Both subscriptions end with this GameObject.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class ItemShopSceneUICanvasController : MonoBehaviour
    {
        public Text GachaPointText;
        public Text GodMoneyText;
        
        private void Start()
        {
            EntityModelRepository
                .GetPlayerEntityModel()
                .GachaPointRxProperty
                .Subscribe(x =>
                {
                    GachaPointText.text = x.ToString();
                }).AddTo(this.gameObject);
            
            EntityModelRepository
                .GetPlayerEntityModel()
                .GodMoneyRxProperty
                .Subscribe(x =>
                {
                    GodMoneyText.text = x.ToString();
                }).AddTo(this.gameObject);
        }
    }
}
