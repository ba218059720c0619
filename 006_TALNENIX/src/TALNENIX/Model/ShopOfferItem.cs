/*
 * Describes one shop offer that points to a single item asset, a rarity and an amount, and applies
 * it when bought. The item is whichever of five serialized references is set first, and settlement
 * adds to a resource's runtime clone, creates equipment or an artifact, or switches on a UI flag.
 * Titles and descriptions are read from the item's initial data object, preferring localized text.
 * SerializedShopOfferItem stores the same offer for save data with the item replaced by its
 * initial guid.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Creators;
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class ShopOfferItem
    {
        /// <summary>
        /// Selects the text helper in GetOfferTitle and GetOfferDesc; settlement instead goes by
        /// the item's actual type.
        /// </summary>
        public GameShopOfferType OfferType;
        /// <summary>
        /// Only passed on when equipment is created.
        /// </summary>
        public RarityType Rarity;

        /// <summary>
        /// If several of these are set, GetItem takes the first non-null in its fixed order and
        /// ignores the rest.
        /// </summary>
        [SerializeField] private EquipmentData _equipment;
        [SerializeField] private ArtifactData _artifact;
        [SerializeField] private TechtreeResources _currency;
        [SerializeField] private UIOnOffVariable _uiOnOffVariable;
        [SerializeField] private AutoRecoveryResources _autoRecovery;

        /// <summary>
        /// 获取实际使用的Item
        /// </summary>
        public DataObject Item => GetItem();

        /// <summary>
        /// Added to resource balances; equipment, artifacts and UI flags ignore it and grant one.
        /// </summary>
        public int Amount = 1;

        /// <summary>
        /// 结算商品
        /// </summary>
        public void ProcessOffer<T>() where T : DataObject
        {
            // Fetched before the type check; only the equipment and artifact creators use it.
            DataLibrary talnenixDataLibrary =
                MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);

            // T filters what may be settled: ProcessOffer<EquipmentData>() on a currency offer
            // does nothing, while ProcessOffer<DataObject>() accepts any item.
            if (Item is not T item)
            {
                return;
            }

            switch (Item)
            {
                // Balances are raised on the runtime clone rather than on the referenced asset.
                case AutoRecoveryResources resources:
                    ((AutoRecoveryResources)resources.runtimeClone).value += Amount;
                    break;
                case TechtreeResources techtreeResources:
                    ((TechtreeResources)techtreeResources.runtimeClone).value += Amount;
                    break;
                case EquipmentData data:
                    // Equipment is created at the offer's Rarity in the TALNENIX data library.
                    EquipmentCreator.Create(data, Rarity, talnenixDataLibrary);
                    break;
                case ArtifactData artifactData:
                    ArtifactCreator.Create(artifactData, talnenixDataLibrary);
                    break;
                case UIOnOffVariable variable:
                    ((UIOnOffVariable)variable.runtimeClone).IsEnable = true;
                    break;
            }
        }

        /// <summary>
        /// Returns null when no item is set.
        /// </summary>
        public Sprite GetOfferIcon()
        {
            Sprite icon = null;
            if (Item != null)
            {
                icon = Item.icon;
            }

            return icon;
        }

        public string GetOfferTitle()
        {
            if (Item == null)
            {
                // Placeholder shown when no item is set.
                return "???";
            }

            // Example: OfferType Equipment with only _currency set runs the EquipmentData helper,
            // whose type test fails, so the title is ???.
            switch (OfferType)
            {
                case GameShopOfferType.Currency:
                    return GetOfferLocalizedTitle<TechtreeResources>();

                case GameShopOfferType.AutoRecovery:
                    return GetOfferLocalizedTitle<AutoRecoveryResources>();

                case GameShopOfferType.Equipment:
                    return GetOfferLocalizedTitle<EquipmentData>();

                case GameShopOfferType.Artifact:
                    return GetOfferLocalizedTitle<ArtifactData>();

                case GameShopOfferType.UIOnOffVariable:
                    return GetOfferLocalizedTitle<UIOnOffVariable>();

                default:
                    return "???";
            }
        }

        /// <summary>
        /// Unlike GetOfferTitle there is no null check on Item first, so an item must be set before
        /// calling this.
        /// </summary>
        public string GetOfferDesc()
        {
            switch (OfferType)
            {
                case GameShopOfferType.Currency:
                    return GetOfferLocalizedDesc<TechtreeResources>();

                case GameShopOfferType.AutoRecovery:
                    return GetOfferLocalizedDesc<AutoRecoveryResources>();

                case GameShopOfferType.Equipment:
                    return GetOfferLocalizedDesc<EquipmentData>();

                case GameShopOfferType.Artifact:
                    return GetOfferLocalizedDesc<ArtifactData>();

                case GameShopOfferType.UIOnOffVariable:
                    return GetOfferLocalizedDesc<UIOnOffVariable>();

                default:
                    return "???";
            }
        }

        /// <summary>
        /// Priority order is equipment, artifact, currency, UI variable, then auto recovery; none
        /// set returns null.
        /// </summary>
        private DataObject GetItem()
        {
            DataObject item = null;
            if (_equipment != null)
            {
                item = _equipment;
            }
            else if (_artifact != null)
            {
                item = _artifact;
            }
            else if (_currency != null)
            {
                item = _currency;
            }
            else if (_uiOnOffVariable != null)
            {
                item = _uiOnOffVariable;
            }
            else if (_autoRecovery != null)
            {
                item = _autoRecovery;
            }

            return item;
        }

        private string GetOfferLocalizedTitle<T>() where T : DataObject
        {
            // Looks the item up by initial guid in its own library, so text comes from the initial
            // asset; a missing or differently typed object gives ???.
            if (Item.relatedLibraryObject.GetInitialDataObjectByGuid(Item.initialGuid) is not T data)
            {
                return "???";
            }

            // Always true, so localized text is used whenever its key is not empty and the plain
            // title otherwise.
            bool useLocalization = true; // 本地化开关

            switch (data)
            {
                case AutoRecoveryResources autoRecoveryResources:
                    return (useLocalization && !autoRecoveryResources.Title.IsEmpty
                        ? autoRecoveryResources.Title.GetLocalizedString()
                        : autoRecoveryResources.title);
                case TechtreeResources techtreeResources:
                    return (useLocalization && !techtreeResources.Title.IsEmpty
                        ? techtreeResources.Title.GetLocalizedString()
                        : techtreeResources.title);
                case EquipmentData equipmentData:
                    return (useLocalization && !equipmentData.Title.IsEmpty
                        ? equipmentData.Title.GetLocalizedString()
                        : equipmentData.title);
                case ArtifactData artifactData:
                    return (useLocalization && !artifactData.Title.IsEmpty
                        ? artifactData.Title.GetLocalizedString()
                        : artifactData.title);
                case UIOnOffVariable variable:
                    return (useLocalization && !variable.Title.IsEmpty
                        ? variable.Title.GetLocalizedString()
                        : variable.title);
                default:
                    // Other DataObject types use their plain title.
                    return data.title;
            }
        }

        private string GetOfferLocalizedDesc<T>() where T : DataObject
        {
            if (Item.relatedLibraryObject.GetInitialDataObjectByGuid(Item.initialGuid) is not T data)
            {
                return "???";
            }

            bool useLocalization = true; // 本地化开关

            switch (data)
            {
                case AutoRecoveryResources autoRecoveryResources:
                    return (useLocalization && !autoRecoveryResources.Desc.IsEmpty
                        ? autoRecoveryResources.Desc.GetLocalizedString()
                        : autoRecoveryResources.description);
                case TechtreeResources techtreeResources:
                    return (useLocalization && !techtreeResources.Desc.IsEmpty
                        ? techtreeResources.Desc.GetLocalizedString()
                        : techtreeResources.description);
                case EquipmentData equipmentData:
                    return (useLocalization && !equipmentData.Desc.IsEmpty
                        ? equipmentData.Desc.GetLocalizedString()
                        : equipmentData.description);
                case ArtifactData artifactData:
                    return (useLocalization && !artifactData.Desc.IsEmpty
                        ? artifactData.Desc.GetLocalizedString()
                        : artifactData.description);
                case UIOnOffVariable variable:
                    // UI variables always use the plain description, with no localized check.
                    return variable.description;
                default:
                    return data.description;
            }
        }
    }

    /// <summary>
    /// 序列化商店商品数据（用于存档保存）
    /// </summary>
    public sealed class SerializedShopOfferItem : SerializableDataObject
    {
        public GameShopOfferType OfferType;
        public RarityType Rarity;
        /// <summary>
        /// Holds the item's initial guid instead of a reference; empty when the offer has no item.
        /// </summary>
        public string ItemInitialGuid = string.Empty;
        public int Amount = 1;

        public SerializedShopOfferItem()
        {
        }

        public SerializedShopOfferItem(ShopOfferItem data)
        {
            OfferType = data.OfferType;

            // Item re-runs GetItem on each read, and both reads pick the same field.
            if (data.Item != null)
            {
                ItemInitialGuid = data.Item.initialGuid;
            }
            else
            {
                ItemInitialGuid = string.Empty;
            }

            Rarity = data.Rarity;
            // Amount and Rarity are copied as they are, so a restored offer keeps its quantity and
            // rarity.
            Amount = data.Amount;
        }
    }
}
