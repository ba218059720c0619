/*
 * Shop entry data: what is offered, where and in which menu it appears, and what it costs.
 * Purchase checks the balance of the cost currency and subtracts the amount from that currency's
 * runtime clone. It then hands the offer to ProcessOffer with a type chosen by the offer type,
 * repeating the call Offer.Amount times for equipment and artifacts. Both the check and the charge
 * find the currency by its initialGuid in the save manager's data library, Selected fills the
 * display icon, title and description, and SerializedShopItemData saves the type, offer and cost.
 */
using TALNENIX;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Serialization;

namespace TALNENIX.Model
{
    public class ShopItemData : DataObject
    {
        public GameShopItemType Type;
        public GameShopPlaceType PlaceType;
        public GameShopMenuType MenuType;
        public ShopOfferItem Offer;
        public ShopCost Cost;
        /// <summary>
        /// Title and Desc are computed from the offer on each read and are not stored.
        /// </summary>
        public string Title => Offer.GetOfferTitle();
        public string Desc => Offer.GetOfferDesc();
        
        public override SerializableDataObject GetSerializedData()
        {
            return new SerializedShopItemData(this);
        }

        public bool IsPurchaseAble()
        {
            // Resolves the currency through the library's initial object instead of Cost.Currency
            // itself, then reads the balance from that object's runtime clone.
            var currency = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetInitialDataObjectByGuid(Cost.Currency.initialGuid) as TechtreeResources;
            if (currency == null)
            {
                return false;
            }

            // A balance equal to the cost is enough; 500 against a cost of 500 passes, while 499
            // fails.
            if ((currency.runtimeClone as TechtreeResources).value < Cost.Amount)
            {
                return false;
            }
                    
            return true;
        }

        public void ConsumeCost()
        {
            // Finds the currency the same way as IsPurchaseAble but does not check the balance, so
            // it relies on a passing IsPurchaseAble call first, as Purchase makes.
            var currency = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetInitialDataObjectByGuid(Cost.Currency.initialGuid) as TechtreeResources;
            if (currency == null)
            {
                return;
            }
            
            (currency.runtimeClone as TechtreeResources).value -= Cost.Amount;
        }
        
        public bool Purchase()
        {
            // The charge happens only after the balance check passes; a failed check returns false
            // with nothing spent.
            if (IsPurchaseAble())
            {
                ConsumeCost();
            }
            else
            {
                return false;
            }

            switch (Offer.OfferType)
            {
                // Currency, AutoRecovery and UIOnOffVariable offers are processed with a single
                // call each.
                case GameShopOfferType.Currency :
                {
                    Offer.ProcessOffer<TechtreeResources>();
                    break;
                }
                case GameShopOfferType.AutoRecovery:
                {
                    Offer.ProcessOffer<AutoRecoveryResources>();
                    break;
                }
                case GameShopOfferType.Equipment:
                {
                    // One call per unit: an Amount of 3 makes three calls, and an Amount of 0 or
                    // less makes none.
                    for (var i = 0; i < Offer.Amount; ++i)
                    {
                        Offer.ProcessOffer<EquipmentData>();
                    }
                    break;
                }
                case GameShopOfferType.Artifact:
                {
                    for (var i = 0; i < Offer.Amount; ++i)
                    {
                        Offer.ProcessOffer<ArtifactData>();
                    }
                    break;
                }
                case GameShopOfferType.UIOnOffVariable:
                {
                    Offer.ProcessOffer<UIOnOffVariable>();
                    break;
                }
                // Any offer type without a case here makes Purchase return false.
                default:
                {
                    return false;
                }
            }

            return true;
        } 
        
        public override void Selected()
        {
            // An artifact offer takes its rarity from the artifact, overwriting Offer.Rarity.
            if(Offer.Item is ArtifactData artifactData)
            {
                Offer.Rarity = artifactData.rarity;
            }
            if(Offer.Item is EquipmentData equipmentData)
            {
                // An equipment offer sets the menu by casting targetEquipID to GameShopMenuType,
                // so the two numberings have to line up.
                MenuType = (GameShopMenuType)equipmentData.targetEquipID;
            }
            
            icon = Offer.GetOfferIcon();
            // Built after the rarity and menu updates above so it shows their new values, in the
            // form "[Place] [Menu] [Rarity] Name [Currency]: 500".
            title = $"[{PlaceType}] [{MenuType}] [{Offer.Rarity}] {Offer.GetOfferTitle()} [{Cost.Currency.title}]: {Cost.Amount}";
            description = Offer.GetOfferDesc();
        }
	}

// ShopItemData 직렬화를 위한 래퍼 클래스
    public sealed class SerializedShopItemData : SerializableDataObject
    {
        public GameShopItemType Type;
        /// <summary>
        /// The field initializers are always replaced by the only constructor; PlaceType and
        /// MenuType are not part of this wrapper, so they are not saved.
        /// </summary>
        public SerializedShopOfferItem offer = new SerializedShopOfferItem();
        public SerializedShopCost cost = new SerializedShopCost();

        public SerializedShopItemData(ShopItemData data)
        {
            Type = data.Type;
            offer = new SerializedShopOfferItem(data.Offer);
            cost = new SerializedShopCost(data.Cost);
        }
    }
}
