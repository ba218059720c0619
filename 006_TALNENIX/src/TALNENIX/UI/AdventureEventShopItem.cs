/*
 * Shows one event-shop entry. At Awake it copies the icon, the offer title with its amount, and
 * the formatted cost from the assigned ShopItemData into whichever UI widgets are set. A click
 * builds a localized confirm popup whose description template is filled with the price text, price
 * number, offer title and offer amount, and passes PurchaseReq and an empty lambda as the popup's
 * two callbacks. The success and failure notices are built the same way from their own title and
 * description entries. Every popup text is looked up in TALNENIXLocalizationManager by the
 * initialGuid of the matching UILocalization field.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using Welnoria.Localization;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class AdventureEventShopItem : MonoBehaviour
    {
        public DataLibrary inventoryLibrary;
        public ShopItemData shopItem;
        
        public OfferType offerType;
        public PriceType priceType;
        
        public Image shopItemIcon;
        public Text offerText;
        public Text priceText;

        public UILocalization purchaseConfirmTitle;
        public UILocalization purchaseConfirmDesc;
        public UILocalization purchaseFailTitle;
        public UILocalization purchaseFailDesc;
        public UILocalization noticeTitle;
        public UILocalization noticeDesc;
        
        public enum OfferType
        {
            Currency,
            Equipment,
            Material
        }

        public enum PriceType
        {
            Resource,
        }

        /// <summary>
        /// Returns -1 when no shop item is assigned, so callers can tell a missing item from a real
        /// amount.
        /// </summary>
        public int AmountToOffer
        {
            get
            {
                if (!shopItem)
                    return -1;
                
                return shopItem.Offer.Amount;
            }
        }
        
        /// <summary>
        /// Uses the same -1 result as AmountToOffer when shopItem is unassigned.
        /// </summary>
        public int PaymentCost
        {
            get
            {
                if (!shopItem)
                    return -1;

                return shopItem.Cost.Amount;
            }
        }

        /// <summary>
        /// Each widget is optional, but shopItem itself is not checked here, so it must be assigned
        /// before the component wakes whenever any widget is set.
        /// </summary>
        private void Awake()
        {
            if (shopItemIcon)
            {
                shopItemIcon.sprite = shopItem.icon;
            }

            if (offerText)
            {
                // Example: title "Gem" with amount 100 gives "Gemx100", with no space before the
                // x.
                offerText.text = $"{GetOfferTitleText()}x{AmountToOffer}";
            }

            if (priceText)
            {
                // N0 adds group separators and drops decimals, so a cost of 12500 reads "x12,500"
                // under an English culture.
                priceText.text = "x" + PaymentCost.ToString("N0");
            }
        }

        private void PurchaseReq()
        {
        }

        private string GetOfferTitleText()
        {
            return shopItem.Title;
        }
        
        /// <summary>
        /// Only PriceType.Resource maps to text, which is the cost amount formatted with N0. Any
        /// other value yields "???".
        /// </summary>
        private string GetPriceTitleText()
        {
            switch (priceType)
            {
                case PriceType.Resource:
                {
                    return shopItem.Cost.Amount.ToString("N0");
                }
                default:
                    return "???";
            }
        }

        public void OnClick()
        {
            var priceText = GetPriceTitleText();
            var priceNum = shopItem.Cost.Amount;

            var offerText = GetOfferTitleText();
            var offerNum = shopItem.Offer.Amount;
            
            // The localized description is a composite format string. Placeholders {0} to {3}
            // receive the price text, price number, offer title and offer amount, in that order.
            var desc = string.Format(
                TALNENIXLocalizationManager.Instance.GetLocalizedText(purchaseConfirmDesc.initialGuid),
                priceText,
                priceNum,
                offerText,
                offerNum);
            
            // Empty strings fill the two text parameters after the description. PurchaseReq and an
            // empty lambda are the two callbacks handed to the popup.
            PopupManager.OpenCommonConfirmPopup(
                TALNENIXLocalizationManager.Instance.GetLocalizedText(purchaseConfirmTitle.initialGuid),
                desc,
                "",
                "",
                PurchaseReq,
                () => { },
                true,
                false);
        }

        private void OnPurchaseSucceed()
        {
            var offerText = GetOfferTitleText();
            var offerNum = shopItem.Offer.Amount;
            
            // The notice description template takes the offer title as {0} and the offered amount
            // as {1}.
            PopupManager.OpenCommonConfirmPopup(
                TALNENIXLocalizationManager.Instance.GetLocalizedText(noticeTitle.initialGuid),
                string.Format(TALNENIXLocalizationManager.Instance.GetLocalizedText(noticeDesc.initialGuid), offerText, offerNum),
                "",
                "",
                null,
                null,
                true,
                false);
        }
        
        private void OnPurchaseFailed()
        {
            // Both texts are fixed localized entries with no format arguments.
            PopupManager.OpenCommonConfirmPopup(
                TALNENIXLocalizationManager.Instance.GetLocalizedText(purchaseFailTitle.initialGuid),
                TALNENIXLocalizationManager.Instance.GetLocalizedText(purchaseFailDesc.initialGuid),
                "",
                "",
                null,
                null,
                true,
                false);
        }

        /// <summary>
        /// Runs in the editor when values are validated, so the icon and the GameObject name follow
        /// the assigned shopItem.
        /// </summary>
        private void OnValidate()
        {
            if (shopItemIcon && shopItem)
            {
                shopItemIcon.sprite = shopItem.icon;
            }

            if (shopItem)
            {
                transform.name = shopItem.name;
            }
        }
    }
}
