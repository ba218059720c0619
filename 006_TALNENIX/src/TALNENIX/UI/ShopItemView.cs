/*
 * Fills a shop entry with its icon, localized title and description, and one ShopItemPrice per
 * configured price. Each UI reference is optional and skipped when unassigned.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class ShopItemView : MonoBehaviour
    {
        public Image icon;
        public Text itemTitle;
        public Text itemDesc;
        public ShopItemPrice itemPricePrefab;
        public Transform priceContainer;
        
        public Sprite moneyPriceIcon;
        public Sprite healthPriceIcon;
        public Sprite addCursePriceIcon;

        public virtual void Draw(AdventureModeShopItem item)
        {
            if (icon)
            {
                icon.sprite = item.icon;
            }

            if (itemTitle)
            {
                itemTitle.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(item.shopItemTitle.initialGuid);
            }

            if (itemDesc)
            {
                itemDesc.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(item.shopItemDesc.initialGuid);
            }

            if (priceContainer)
            {
                DrawPrices(item.prices);
            }
        }

        /// <summary>
        /// Entries are appended without clearing priceContainer, so calling Draw again adds a
        /// second set.
        /// </summary>
        private void DrawPrices(AdventureModeShopItem.Price[] prices)
        {
            foreach (var price in prices)
            {
                // The prefab is instantiated before the switch, so a type without a case, such as
                // MaxHealth, still gets an entry that is never drawn.
                var shopItemPrice = Instantiate(itemPricePrefab, priceContainer);
                switch (price.type)
                {
                    case AdventureModeShopItem.PriceType.Resource:
                    {
                        // N0 groups digits with no decimals, so 1500 gives "1,500" under a culture
                        // with comma grouping.
                        shopItemPrice.Draw(moneyPriceIcon, $"{price.integerValue:N0}");
                        break;
                    }

                    case AdventureModeShopItem.PriceType.Health:
                    {
                        // P2 scales by 100 with two decimals. Under a dot-decimal culture, 0.25
                        // gives "25.00 %" and the Replace trims it to "25 %", while 0.125 stays
                        // "12.50 %".
                        shopItemPrice.Draw(healthPriceIcon, $"{price.floatValue:P2}".Replace(".00",""));
                        break;
                    }

                    case AdventureModeShopItem.PriceType.AddCurse:
                    {
                        shopItemPrice.Draw(addCursePriceIcon, "");
                        break;
                    }
                }

            }
        }
    }
}
