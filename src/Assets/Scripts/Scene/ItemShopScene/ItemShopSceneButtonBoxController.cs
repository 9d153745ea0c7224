/*
 * Turns six category buttons into one stream of category values, and for each value shows that
 * category's shop description and has the scene's scroll view reload its item list. Start resolves
 * the shared components and shows the GOHAN description as the initial state, which matches the
 * scroll view's own Start loading the GOHAN list. It then wires each Button to push its fixed
 * ButtonType into the private subject, and subscribes once to that subject with the switch that
 * maps ButtonType to ItemKindType. Every subscription is tied to this GameObject, so all of them
 * end when it is destroyed.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Telrinia
{
    public class ItemShopSceneButtonBoxController : MonoBehaviour
    {
        /// <summary>
        /// Local category identifiers, one per button; the subscriber in Start maps each to the
        /// ItemKindType of the same name.
        /// </summary>
        enum ButtonType
        {
            Gohan,
            Oyatsu,
            Fruit,
            Drink,
            Drug,
            Pose
        }
        
        public Button Button1;
        public Button Button2;
        public Button Button3;
        public Button Button4;
        public Button Button5;
        public Button Button6;
        public Text shopInfoText;
        
        /// <summary>
        /// Resolved at the top of Start, before any subscription exists, so the click handler can
        /// always reach the scroll view through it.
        /// </summary>
        private ItemShopSceneComponentsController Components;
        /// <summary>
        /// Funnels all six button clicks into one stream so the category switch is written only
        /// once.
        /// </summary>
        private readonly Subject<ButtonType> _buttonClickEvent = new Subject<ButtonType>();
        void Start()
        {
            Components = ItemShopSceneComponentsController.Find();

            shopInfoText.text = ItemKindMasterTypeMethods.GetShopDescription(ItemKindType.GOHAN);
            
            Button1.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    _buttonClickEvent.OnNext(ButtonType.Gohan);
                })
                .AddTo(this.gameObject);
            
            Button2.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    _buttonClickEvent.OnNext(ButtonType.Oyatsu);
                })
                .AddTo(this.gameObject);
            
            Button3.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    _buttonClickEvent.OnNext(ButtonType.Fruit);
                })
                .AddTo(this.gameObject);
            
            Button4.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    _buttonClickEvent.OnNext(ButtonType.Drink);
                })
                .AddTo(this.gameObject);
            
            Button5.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    _buttonClickEvent.OnNext(ButtonType.Drug);
                })
                .AddTo(this.gameObject);
            
            Button6.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    _buttonClickEvent.OnNext(ButtonType.Pose);
                })
                .AddTo(this.gameObject);
            
            _buttonClickEvent.Subscribe(type =>
            {

                // Each case sets the description and reloads the list with the same ItemKindType;
                // e.g. Button3 emits Fruit, which shows the FRUIT description and lists
                // ItemType.GetFruitAll().
                switch (type)
                {
                    case ButtonType.Gohan:
                        shopInfoText.text = ItemKindMasterTypeMethods.GetShopDescription(ItemKindType.GOHAN);
                        Components.ItemShopSceneScrollViewController.ChangeDataAndRefreshDisplay(ItemKindType.GOHAN);
                        break;
                    case ButtonType.Oyatsu:
                        shopInfoText.text = ItemKindMasterTypeMethods.GetShopDescription(ItemKindType.OYATSU);
                        Components.ItemShopSceneScrollViewController.ChangeDataAndRefreshDisplay(ItemKindType.OYATSU);
                        break;
                    case ButtonType.Fruit:
                        shopInfoText.text = ItemKindMasterTypeMethods.GetShopDescription(ItemKindType.FRUIT);
                        Components.ItemShopSceneScrollViewController.ChangeDataAndRefreshDisplay(ItemKindType.FRUIT);
                        break;
                    case ButtonType.Drink:
                        shopInfoText.text = ItemKindMasterTypeMethods.GetShopDescription(ItemKindType.DRINK);
                        Components.ItemShopSceneScrollViewController.ChangeDataAndRefreshDisplay(ItemKindType.DRINK);
                        break;
                    case ButtonType.Drug:
                        shopInfoText.text = ItemKindMasterTypeMethods.GetShopDescription(ItemKindType.DRUG);
                        Components.ItemShopSceneScrollViewController.ChangeDataAndRefreshDisplay(ItemKindType.DRUG);
                        break;
                    case ButtonType.Pose:
                        shopInfoText.text = ItemKindMasterTypeMethods.GetShopDescription(ItemKindType.POSE);
                        Components.ItemShopSceneScrollViewController.ChangeDataAndRefreshDisplay(ItemKindType.POSE);
                        break;
                    // The subject is private and only the six handlers above emit into it, so this
                    // branch is never taken.
                    default:
                        break;
                }
                
            }).AddTo(this.gameObject);
        }
    }
}
