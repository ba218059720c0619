/*
 * Lists the shop items of one menu type as pooled cards and buys the clicked one. OnShow and a
 * successful purchase both rebuild the list from the save manager's initial data, filtered by
 * selectedType. SelectType only stores the type, so the change shows on the next draw.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Item list of the shop page for the selected menu type. Clicking a card buys the item when
    /// the player can pay, then redraws the list.
    /// </summary>
    public class ShopSubPage : BaseSubPage
    {
        [SerializeField] private ShopItemInfo itemTemplate;
        [SerializeField] private Transform itemRoot;
        [SerializeField] private GameShopMenuType selectedType;

        private readonly List<ShopItemInfo> items = new List<ShopItemInfo>();

        public override SubPageType Type => SubPageType.Shop;

        public void SelectType(GameShopMenuType type)
        {
            selectedType = type;
        }

        public override void OnShow()
        {
            base.OnShow();
            Draw();
        }

        private void Draw()
        {
            // The template stays hidden, so only its copies appear as cards.
            itemTemplate.gameObject.SetActive(false);
            var shopItems = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX)
                .GetAllInitialDataObjectsByType(typeof(ShopItemData)).OfType<ShopItemData>()
                .Where(x => x.MenuType == selectedType).ToList();

            // The click listener is added once, when a card is created, and reads card.Data at
            // click time, so a reused card buys whatever item it shows now.
            PooledCards.Draw(items, itemTemplate, itemRoot, shopItems, (card, item) => card.SetUp(item),
                card => card.Button.onClick.AddListener(() => OnItemClicked(card.Data)));
        }

        private void OnItemClicked(ShopItemData data)
        {
            if (data != null && data.Purchase())
            {
                Draw();
            }
        }
    }
}
