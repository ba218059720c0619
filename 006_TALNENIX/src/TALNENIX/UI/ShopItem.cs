/*
 * Drives one shop entry. Awake fills its icons and texts from the assigned item data, and OnClick
 * opens a confirm popup. Accepting that popup runs PurchaseReq, which checks purchasability, buys
 * through the item data and then opens a success or failure notice. The confirm, success and
 * failure texts come from localization keys held in the UILocalization fields.
 */
using System;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria.Attributes;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    [Serializable]
    public class ShopItem : MonoBehaviour
    {
        public enum OfferType
        {
            Currency,
            Equipment,
            Material,
            Artifact,
        }

        public enum PriceType
        {
            Resource,
        }

        public ShopItemData shopItem;
        public OfferType offerType;
        public PriceType priceType;

        public Image shopItemIcon;
        public Image priceIcon;

        public Text offerText;
        public Text amountText;
        public Text priceText;

        public Welnoria.Localization.UILocalization purchaseConfirmTitle;
        public Welnoria.Localization.UILocalization purchaseConfirmDesc;
        public Welnoria.Localization.UILocalization purchaseFailTitle;
        public Welnoria.Localization.UILocalization purchaseFailDesc;

        public Welnoria.Localization.UILocalization noticeTitle;
        public Welnoria.Localization.UILocalization noticeDesc;


        /// <summary>
        /// Returns -1 as a marker when no item data is assigned.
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

        public int PaymentCost
        {
            get
            {
                if (!shopItem)
                    return -1;

                return shopItem.Cost.Amount;
            }
        }

        private void Awake()
        {
            if (shopItemIcon)
            {
                shopItemIcon.sprite = shopItem.icon;
            }

            if (offerText)
            {
                offerText.text = GetOfferTitleText();
            }

            if (amountText)
            {
                // N0 groups thousands and drops decimals in the current culture, so an amount of
                // 1500 reads x1,500 under en-US.
                amountText.text = "x" + AmountToOffer.ToString("N0");
            }

            if (priceIcon)
            {
                priceIcon.sprite = shopItem.Cost.Currency.icon;
            }

            if (priceText)
            {
                priceText.text = "x" + PaymentCost.ToString("N0");
            }
        }

        /// <summary>
        /// Defers to the item data's own check when data is assigned, and reports true when it is
        /// not.
        /// </summary>
        public bool IsPurchasable()
        {
            bool isPurchasable = true;
            if (shopItem != null)
            {
                return shopItem.IsPurchaseAble();
            }

            return isPurchasable;
        }

        /// <summary>
        /// Runs only when the confirm popup accepts. Purchase spends the cost before it grants the
        /// item, and a failed check spends nothing.
        /// </summary>
        void PurchaseReq()
        {
            // OnClick does not check purchasability, so the check happens here at accept time. A
            // change in state while the popup is open is caught here.
            if (!IsPurchasable())
            {
                OnPurchaseFailed();
                return;
            }

            shopItem.Purchase();
            OnPurchaseSucceed();
        }

        string GetOfferTitleText()
        {
            return shopItem.Title;
        }

        /// <summary>
        /// With PriceType's one value, Resource, this returns the cost amount formatted like the
        /// labels in Awake. Any other stored value gives ???.
        /// </summary>
        string GetPriceTitleText()
        {
            if (priceType == PriceType.Resource)
            {
                return shopItem.Cost.Amount.ToString("N0");
            }

            return "???";
        }

        public void OnClick()
        {
            string priceTitleText = GetPriceTitleText();
            int paymentCost = shopItem.Cost.Amount;
            string offerTitleText = GetOfferTitleText();
            int offerAmount = shopItem.Offer.Amount;

            // The localized confirm text is a format template: {0} receives the price text, {1}
            // the raw cost, {2} the offer title and {3} the offer amount. A template can show
            // either form of the cost.
            string message = string.Format(
                $"{TALNENIXLocalizationManager.Instance.GetLocalizedText(purchaseConfirmDesc.initialGuid)}",
                priceTitleText, paymentCost, offerTitleText, offerAmount);

            // PurchaseReq runs as the accept callback and the cancel callback does nothing, so
            // declining leaves everything unchanged.
            PopupManager.OpenCommonConfirmPopup(
                TALNENIXLocalizationManager.Instance.GetLocalizedText(purchaseConfirmTitle.initialGuid),
                message,
                "",
                "",
                PurchaseReq,
                () => { },
                true,
                false);
        }

        private void OnPurchaseSucceed()
        {
            string offerTitleText = GetOfferTitleText();
            int offerCount = shopItem.Offer.Amount;
            // The notice template takes the offer title as {0} and the offered amount as {1}.
            PopupManager.OpenCommonConfirmPopup(
                TALNENIXLocalizationManager.Instance.GetLocalizedText(noticeTitle.initialGuid),
                string.Format(TALNENIXLocalizationManager.Instance.GetLocalizedText(noticeDesc.initialGuid), offerTitleText,
                    offerCount));
        }

        private void OnPurchaseFailed()
        {
            // The failure notice uses fixed localized texts with no item details filled in.
            PopupManager.OpenCommonConfirmPopup(
                TALNENIXLocalizationManager.Instance.GetLocalizedText(purchaseFailTitle.initialGuid),
                TALNENIXLocalizationManager.Instance.GetLocalizedText(purchaseFailDesc.initialGuid));
        }
        

        /// <summary>
        /// Runs in the editor when values are validated, so the icon and the object name follow the
        /// assigned item data without entering play mode.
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
