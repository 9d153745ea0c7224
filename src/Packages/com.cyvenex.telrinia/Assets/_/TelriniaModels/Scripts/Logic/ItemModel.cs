/*
 * Loads item sprites and adds or removes items in both the in-memory models
 * (EntityModelRepository) and the stored entities (EntityRepository). When adding, paid items are
 * always stored. A free item marked immediate only adds money to the player and is never stored.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class ItemModel
    {
        public static readonly ItemModel Instance = new ItemModel();

        ItemModel()
        {
        }

        public static IObservable<Sprite> GetItemSpriteObservable(ItemType itemType)
        {
            return Observable.FromCoroutine<Sprite>(observer => LoadItemSprite(itemType, observer));
        }

        private static IEnumerator LoadItemSprite(ItemType itemType, IObserver<Sprite> observer)
        {
            // A null item type emits one null sprite and completes, so subscribers still get a
            // result.
            if (itemType == null)
            {
                observer.OnNext(default);
                observer.OnCompleted();
                yield break;
            }

            var req = itemType.GetItemSpriteAssetBundleRequest();
            yield return req;
            var assets = req.allAssets;

            // Picks the asset whose name equals itemType.Value as text, or null if none matches.
            var asset = Array.Find(assets, item => item.name == itemType.Value.ToString());

            observer.OnNext(asset as Sprite);
            observer.OnCompleted();
        }

        public static void RemoveItem(ItemEntity item)
        {
            // Removes the item from both layers, so neither keeps a copy the other lacks.
            EntityModelRepository.RemoveItemEntityModel(item);
            EntityRepository.RemoveItemEntity(item);
        }

        public static void AddItem(ItemEntity item)
        {
            if (item.IsPaiedItem()) AddPaidItem(item);
            else AddNoPaidItem(item);
        }

        private static void AddNoPaidItem(ItemEntity item)
        {
            // An immediate item is consumed on the spot. For example, GetMoney of 100 adds 100 to
            // GodMoney, and nothing is stored even when GetMoney is 0 or less.
            if (item.CachedItemType.IsImmediateItem)
            {
                if (item.CachedItemType.GetMoney > 0)
                    EntityModelRepository.GetPlayerEntityModel().GodMoney += item.CachedItemType.GetMoney;
                return;
            }

            // The id is added to the player only when the entity was newly stored, so the same
            // item added twice is not listed twice.
            if (EntityRepository.AddItemEntityIfNotExsist(item))
                EntityModelRepository.GetPlayerEntityModel().AddItem(item.Id);
        }

        private static void AddPaidItem(ItemEntity item)
        {
            // Paid items skip the immediate check and are always stored if not already present.
            if (EntityRepository.AddItemEntityIfNotExsist(item)) EntityModelRepository.GetPlayerEntityModel().AddItem(item.Id);
        }
    }
}
