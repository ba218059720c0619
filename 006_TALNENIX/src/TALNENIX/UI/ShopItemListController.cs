/*
 * Holds the shop item data for one list and is the root that each spawned ShopItemController calls
 * back into. Initialization only stores the list, and Draw links the view to this controller and
 * rebuilds every item, so Draw must follow Initialization.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(ShopItemListView))]
    public class ShopItemListController : MonoBehaviour
    {
        public ShopItemListView shopItemListView;
            
        protected List<AdventureModeShopItem> _shopItems;

        public virtual void Initialization(List<AdventureModeShopItem> shopItems)
        {
            _shopItems = shopItems;
        }

        public void SetEnableAllItems(bool enable)
        {
            // Reaches only the items the view has spawned so far.
            foreach (var shopItemController in shopItemListView.shopItems)
            {
                shopItemController.SetEnable(enable);
            }
        }
        
        public virtual void Draw()
        {
            // Must be set before UpdateView because DrawShopItem copies view.controller into each
            // new item's rootController.
            shopItemListView.controller = this;
            shopItemListView.UpdateView(_shopItems);
        }
    }
}
