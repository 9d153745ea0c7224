/*
 * Holds the current category's item list and rebuilds the shop's scroll content from it. Start
 * loads GOHAN, and ChangeDataAndRefreshDisplay swaps in another kind's list before rebuilding.
 * Each rebuild destroys every existing node and instantiates one node per item. Each node's button
 * is wired to ShopItemClickEvent, which the scene controller subscribes to for purchases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;

namespace Telrinia
{
    public class ItemShopSceneScrollViewController : MonoBehaviour
    {
        private List<ItemType> _itemList;
        public Transform ContentPanel;
        
        /// <summary>
        /// Public subject carrying the tapped ItemType out of the list; it emits the same ItemType
        /// the node was built from.
        /// </summary>
        public UniRx.Subject<ItemType> ShopItemClickEvent = new UniRx.Subject<ItemType>();
        void Start()
        {
            _itemList = ItemType.GetGohanAll();
            RefreshDisplay();
        }

        public void ChangeDataAndRefreshDisplay(ItemKindType kind)
        {
            switch (kind)
            {
                case ItemKindType.GOHAN:
                    _itemList = ItemType.GetGohanAll();
                    break;
                case ItemKindType.OYATSU:
                    _itemList = ItemType.GetOyatsuAll();
                    break;
                case ItemKindType.FRUIT:
                    _itemList = ItemType.GetFruitAll();
                    break;
                case ItemKindType.DRINK:
                    _itemList = ItemType.GetDrinkAll();
                    break;
                case ItemKindType.DRUG:
                    // Drug and pose lists drop items whose ShopPriceType is NONE; the other four
                    // kinds are listed unfiltered.
                    _itemList = ItemType.GetDrugAll().Where(x => x.ShopPriceType != ShopPriceType.NONE).ToList();
                    break;
                case ItemKindType.POSE:
                    _itemList = ItemType.GetPoseAll().Where(x => x.ShopPriceType != ShopPriceType.NONE).ToList();
                    break;
                // An unhandled kind keeps the previous list but still rebuilds the display.
                default:
                    break;
            }
            RefreshDisplay();
        }

        void RefreshDisplay()
        {
            RemoveNodes();
            AddNodes();
        }

        private void RemoveNodes()
        {
            // Always takes child 0: SetParent(null) lowers childCount at once, whereas Destroy
            // only takes effect at frame end, so without the detach the loop would never finish.
            while (ContentPanel.childCount > 0)
            {
                var toRemove = ContentPanel.GetChild(0).gameObject;
                toRemove.SetActive(false);
                toRemove.transform.SetParent(null);
                Destroy(toRemove);
            }
        }
        
        private void AddNodes()
        {
            // Sorted by ShopPriceType's enum value, then by ascending price, so within each price
            // type cheaper items come first.
            _itemList
                .OrderBy(item => item.ShopPriceType)
                .ThenBy(item => item.ShopPrice)
                .ToList()
                .ForEach(type =>
                {
                    var scrollNode = Instantiate(PrefabFactory.ItemShopSceneScrollNodePrefab, ContentPanel);
                    scrollNode.SetActive(true);
                    var controller = scrollNode.GetComponent<ItemShopSceneScrollViewNodeController>();
                    controller.Setup(type, this);
                    
                    // The click subscription is tied to the node, so it ends when RemoveNodes
                    // destroys that node.
                    controller.BackgroundButton
                        .OnClickAsObservable()
                        .Subscribe(_ =>
                        {
                            ShopItemClickEvent.OnNext(type);
                        })
                        .AddTo(scrollNode);
                });
        }
    }
}
