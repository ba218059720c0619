/*
 * Fills one inventory item card from an IInventoryItemData and a level, and rebuilds it when an
 * equipment enhance event names the same item. SetUp stores the data, then refreshes the icon and
 * title before calling three virtual steps in order: the "new" badge, then the type-specific texts
 * and upgrade icon, then the rarity sprites. Subclasses can override each step. The card listens
 * to EquipmentEvent only while it is enabled. Data reads as null whenever the GameObject itself is
 * inactive.
 */
using System.Linq;
using Unity.Serialization;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TALNENIX.Model.InventoryItemDataExtensions;

namespace TALNENIX.UI
{
    public class InventoryBaseItemInfo : MonoBehaviour
    {
        public Image ItemIcon { get => itemIcon; }
        public TMP_Text ItemTitle { get => itemTitle; }
        public Button Button { get => button; }

        public Image RarityIcon { get => rarityIcon; }

        public Image RarityBG { get => rarityBG; }

        public GameObject NewItemIcon { get => newItemIcon; }

        public Image UpgradeIcon { get => upgradeIcon; }

        public TMP_Text LevelText { get => levelText; }

        public TMP_Text ItemTypeText { get => itemTypeText; }
        
        public TMP_Text ItemDesc { get => itemDesc; }

        public IInventoryItemData Data 
        { 
            get 
            {
                // The card reports no data while its own GameObject is inactive, even though _data
                // is still stored.
                if (!gameObject.activeSelf)
                {
                    return null;
                }
                return _data; 
            } 
        }

        public int Level {  get => _level; }

        [SerializeField]
        protected System.Collections.Generic.List<Sprite> rarityIconList;
        [SerializeField]
        protected System.Collections.Generic.List<Sprite> rarityBGList;
        [SerializeField]
        protected Image itemIcon;
        [SerializeField]
        protected TMP_Text itemTitle;
        [SerializeField]
        protected Button button;
        [SerializeField]
        protected Image rarityIcon;
        [SerializeField]
        protected Image rarityBG;
        [SerializeField]
        protected GameObject newItemIcon;
        [SerializeField]
        protected Image upgradeIcon;
        [SerializeField]
        protected TMP_Text levelText;
        [SerializeField]
        protected TMP_Text itemTypeText;
        [SerializeField]
        protected TMP_Text itemDesc;

        [SerializeField]
        protected IInventoryItemData _data;

        protected int _level;

        /// <summary>
        /// Registering here and unregistering in OnDisable means hidden cards get no equipment
        /// events.
        /// </summary>
        protected virtual void OnEnable()
        {
            EquipmentEvent.Register(OnEquipmentEvent);
        }

        protected virtual void OnDisable()
        {
            EquipmentEvent.Unregister(OnEquipmentEvent);
        }

        public virtual void SetUp(IInventoryItemData data, int level, Sprite icon = null)
        {
            // Data and level are stored before the null check, so a null call still clears what
            // Data and Level return.
            _data = data;
            _level = level;

            // With null data only the "new" badge is hidden; the icon, title, texts and rarity
            // sprites keep their previous values.
            if (_data == null)
            {
                if (newItemIcon != null)
                {
                    newItemIcon.SetActive(false);
                }
                return;
            }
            // A card whose data has an empty initial GUID keeps its stored data, but none of its
            // visuals are refreshed.
            if (!string.IsNullOrEmpty(_data.GetInitialGuid()))
            {
                if (itemIcon != null)
                {
                    // An explicit icon wins; otherwise the data's equip icon is used.
                    if (icon != null)
                    {
                        itemIcon.sprite = icon;
                    }
                    else
                    {
                        itemIcon.sprite = _data.GetEquipIcon();
                    }
                        
                    // The image is resized to the sprite's own pixel size, so the card's layout
                    // follows each sprite's dimensions.
                    itemIcon.SetNativeSize();
                }

                if (itemTitle != null)
                {
                    itemTitle.text = _data.GetTitleText();
                }

                // These three steps run in this order, and each one returns at once if the data is
                // null.
                UpdateNewStateData();
                SetUpSpecificData();
                UpdateRarityAsset();
            } 
        }

        public virtual void UpdateNewStateData()
        {
            if(_data == null)
            {
                return;
            }
            if(NewItemIcon != null)
            {
                // The manager receives both the item's GUID and the item's own new flag and
                // decides from the two whether the badge shows.
                bool isNew = MMSingleton<NewItemStateManager>.Instance.IsEquipmentNew(_data.GetGuid(), _data.IsNewItem());
                NewItemIcon.SetActive(isNew);
            }
        }

        protected virtual void SetUpSpecificData()
        {
            if(_data == null)
            {
                return;
            }
            if(LevelText != null)
            {
                // Only runtime instances show "Lv. N"; a template item shows an empty level. Data
                // that is neither equipment nor artifact leaves the level text unchanged.
                if(_data is EquipmentData equip)
                {
                    if (equip.isRuntimeInstance)
                    {
                        LevelText.text = string.Format("Lv. {0}", _level);
                    }
                    else
                    {
                        LevelText.text = "";
                    }
                }
                else if(_data is ArtifactData artifactData)
                {
                    if (artifactData.isRuntimeInstance)
                    {
                        LevelText.text = string.Format("Lv. {0}", _level);
                    }
                    else
                    {
                        LevelText.text = "";
                    }
                }
            }

            if(ItemTypeText != null)
            {
                if (_data is EquipmentData equip)
                {
                    // The text is built from two localization keys: the enum name of the target
                    // equip slot, and the rarity enum name in lower case, joined by " / ".
                    ItemTypeText.text = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(System.Enum.GetName(typeof(EquipmentTypeTarget), equip.targetEquipID)) + " / " +
                                          MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(System.Enum.GetName(typeof(RarityType), equip.rarity).ToLower());
                }
                else if(_data is ArtifactData artifactData)
                {
                    ItemTypeText.text = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(nameof(InventoryTabType.Artifact) ) ?? "";
                }
            }

            if (ItemDesc != null)
            {
                // The description is hidden for equipment and shown only for artifacts.
                if (_data is EquipmentData)
                {
                    ItemDesc.gameObject.SetActive(false);
                    ItemDesc.text = "";
                }
                else if(_data is ArtifactData artifactData)
                {
                    ItemDesc.gameObject.SetActive(true);
                    System.Collections.Generic.List<string> descStringList = new System.Collections.Generic.List<string>();
                    // Each stat modifier gives a localized description scaled by the artifact's
                    // level boost for the card's level, and the descriptions are joined with
                    // commas. The list holds a single entry, so the newline join returns that
                    // string unchanged.
                    string[] desc = artifactData.baseStatMeta.Modifiers.Select(x => 
                    {
                        return x.GetLocalizedStatDesc(artifactData.GetLevelBoost(_level));
                    }).ToArray();
                    string descString = string.Join(", ", desc);
                    descStringList.Add(
                        descString
                    );
                    ItemDesc.text = string.Join("\n", descStringList);
                }
            }

            if(UpgradeIcon != null)
            {
                // The upgrade arrow is shown whenever the data says it can be enhanced at its
                // current rarity.
                UpgradeIcon.gameObject.SetActive(_data.CheckCanEnhance(_data.GetRarity()));
            }
        }
        protected virtual void UpdateRarityAsset() 
        {
            if(_data == null)
            {
                return;
            }
            // None and Normal share slot 0, and Magic, Rare and Legendary use slots 1 to 3, so
            // both sprite lists need at least four entries. A rarity not listed here leaves both
            // sprites as they are.
            switch (_data.GetRarity())
            {
                case RarityType.None:
                case RarityType.Normal:
                    if (rarityIcon)
                        rarityIcon.sprite = rarityIconList[0];
                    if (rarityBG)
                        rarityBG.sprite = rarityBGList[0];
                    break;
                case RarityType.Magic:
                    if (rarityIcon)
                        rarityIcon.sprite = rarityIconList[1];
                    if (rarityBG)
                        rarityBG.sprite = rarityBGList[1];
                    break;
                case RarityType.Rare:
                    if (rarityIcon)
                        rarityIcon.sprite = rarityIconList[2];
                    if (rarityBG)
                        rarityBG.sprite = rarityBGList[2];
                    break;
                case RarityType.Legendary:
                    if (rarityIcon)
                        rarityIcon.sprite = rarityIconList[3];
                    if (rarityBG)
                        rarityBG.sprite = rarityBGList[3];
                    break;
            }
        }

        protected virtual void OnEnhance(EquipmentData newEquip, EquipmentData oldEquip)
        {
            // Rebuilds the card only when rarity is unchanged; a rarity change is left to other
            // handlers. EquipmentData.Enhance sends no old item: the rarity stays the same then.
            if(oldEquip == null || newEquip.rarity == oldEquip.rarity)
            {
                // No icon is passed, so the rebuilt card takes its icon from the equipment data,
                // and the level comes from the new equipment.
                SetUp(newEquip, newEquip.level);
            }
        }

        protected virtual void OnEquipmentEvent(EquipmentEventTypes type, EquipmentData newEquip, EquipmentData oldEquip)
        {
            // The event is ignored unless this card holds data, the event carries new equipment,
            // and that equipment matches this card's item. Only Enhance events are acted on.
            if (_data == null)
                return;

            if (newEquip == null)
                return;

            if (!newEquip.IsSameAs(_data))
                return;

            if (type == EquipmentEventTypes.Enhance)
            {
                OnEnhance(newEquip, oldEquip);
            }
        }
    }
}
