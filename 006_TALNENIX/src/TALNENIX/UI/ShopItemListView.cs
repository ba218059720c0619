/*
 * Spawns one ShopItemController per shop item under container, wiring it to the list controller
 * before initializing it. UpdateView destroys the previous items and clears the list first, so
 * each call fully replaces the displayed set.
 */
using System.Collections.Generic;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.UI
{
    public class ShopItemListView : MonoBehaviour
    {
        public ShopItemListController controller;
        
        public Transform container;
        public ShopItemController shopItemPrefab;

        /// <summary>
        /// Read by ShopItemListController.SetEnableAllItems, so it must always mirror the live
        /// spawned items.
        /// </summary>
        protected List<ShopItemController> _shopItems = new List<ShopItemController>();
        public List<ShopItemController> shopItems => _shopItems;

        public virtual void UpdateView(List<AdventureModeShopItem> shopItems)
        {
            foreach (var shopItemController in _shopItems)
            {
                // Unity defers Destroy to the end of the frame, but clearing the list right away
                // makes the old items unreachable at once.
                Destroy(shopItemController.gameObject);
            }
            _shopItems.Clear();

            foreach (var shopItemData in shopItems)
            {
                DrawShopItem(shopItemData);
            }
        }

        protected virtual void DrawShopItem(AdventureModeShopItem shopItemData)
        {
            var shopItem = Instantiate(shopItemPrefab, container);
            // Set before Initialization so the item is linked to its list controller as soon as it
            // is drawn.
            shopItem.rootController = controller;
            shopItem.Initialization(shopItemData);
            
            _shopItems.Add(shopItem);
        }
    }
}
