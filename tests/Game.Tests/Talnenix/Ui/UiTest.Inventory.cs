/*
 * Builds the inventory fixtures for UiTest: gold resources, gear and artifact data assets with
 * fixed costs and level curves, and UI components whose empty serialized references are filled by
 * reflection. Gold, Gear and Relic all go through Asset, so each asset's title is set before its
 * setup runs. Grid assembles a scroller whose row prefab carries one wired card per column. Cards
 * reads those cards back by walking the scroller's cell views row by row until a row index yields
 * no slot.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria.Techtree;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>The inventory screens' parts: gear and artifact assets, item cards and grids, as the prefabs hold them.</summary>
    public abstract partial class UiTest
    {
        /// <summary>The gold that enhancing costs and shredding gives back.</summary>
        protected static TechtreeResources Gold(int amount) => Asset<TechtreeResources>("Gold", g => g._value = amount);

        /// <summary>A piece of gear (+10 attack): enhancing costs 10 gold a level, shredding gives 10 gold (+50% a level),
        /// level boost 1 + 0.1 a level. Stat texts come from the game's config ("ATK {0}").</summary>
        protected static EquipmentData Gear(string title, EquipmentTypeTarget slot, RarityType rarity, TechtreeResources gold, int level = 1, int maxLevel = 5, int slots = 0)
        {
            // The stat text config is created and registered on every Gear call. It maps
            // AttackPower to the "stat.atk" entry, whose text in the "UI" table is set to "ATK
            // {0}".
            var statTexts = ScriptableObject.CreateInstance<StatTypeDescConfigSO>();
            ((SerializableDictionary<StatTypes, UnityEngine.Localization.LocalizedString>)Get(statTexts, "dictionary"))[StatTypes.AttackPower] = new UnityEngine.Localization.LocalizedString("UI", "stat.atk");
            UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.SetEntry("UI", "stat.atk", "ATK {0}");
            Resources.Register("Configs/StatTypeLocalizedStringConfig", statTexts);
            return Asset<EquipmentData>(title, e =>
            {
                (e.targetEquipID, e.rarity, e.level, e.slotCount) = (slot, rarity, level, slots);
                e.Title = new UnityEngine.Localization.LocalizedString("UI", title);
                // One entry per rarity goes into each list, so the gear finds a level and action
                // entry whatever its rarity. Base stats therefore hold four identical +10 attack
                // entries.
                foreach (RarityType r in new[] { RarityType.Normal, RarityType.Magic, RarityType.Rare, RarityType.Legendary })
                {
                    e.baseStatMetas.Add(new StatMeta { Modifiers = { new StatModifierData { TargetStatType = StatTypes.AttackPower, Value = 10 } } });
                    // Both keys have tangent 0.1, equal to the slope (2 - 1) / 10, so the curve is
                    // a straight line. For example, level 3 gives a boost of 1.3.
                    e.levelDatas.Add(new EquipmentLevelData { rarity = r, maxLevel = maxLevel, levelBoostCurve = new AnimationCurve(new Keyframe(0, 1, 0.1f, 0.1f), new Keyframe(10, 2, 0.1f, 0.1f)) });
                    e.actionMetas.Add(new EquipmentEventActionMeta
                    {
                        rarity = r,
                        enhanceRequire = new EnhanceRequire { resource = gold, baseValue = 10 },
                        shredReward = new ShredReward { resource = gold, baseValue = 10 },
                        shredLevelBonus = 0.5f,
                    });
                }
            });
        }

        /// <summary>An artifact whose detaching costs 5 gold.</summary>
        protected static ArtifactData Relic(string title, RarityType rarity, TechtreeResources gold) => Asset<ArtifactData>(title, a =>
        {
            a.rarity = rarity;
            a.Title = new UnityEngine.Localization.LocalizedString("UI", title);
            a.actionMeta = new ArtifactEventActionMeta { detachRequire = new DetachRequire { resource = gold, baseValue = 5 }, enhanceRequire = new EnhanceRequire { resource = gold, baseValue = 10 }, shredReward = new ShredReward { resource = gold, baseValue = 3 } };
            // The level data is written by reflection. Its curve is flat at 1 from 0 to 3, so the
            // boost stays 1 at every level up to the max of 3.
            Set(a, "levelData", new ArtifactLevelData { maxLevel = 3, levelBoostCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(3, 1)) });
        });

        /// <summary>
        /// These are the only field types Wired fills; a field of any other type is left as it is.
        /// </summary>
        static readonly Type[] WiredTypes =
        {
            typeof(GameObject), typeof(Transform), typeof(TMPro.TMP_Text), typeof(Text), typeof(Image), typeof(Button), typeof(CanvasGroup),
            typeof(LocalizeStringEvent), typeof(InventoryBaseItemInfo), typeof(EquipmentInfo), typeof(ArtifactInfo), typeof(StatInfoHUD), typeof(ArtifactStatInfoHUD), typeof(EquipmentInfoHUD),
            typeof(ArtifactInfoHUD), typeof(InventoryBaseItemInfoHUD), typeof(EquipmentCategoryHolder), typeof(TALNENIXSelectable),
        };

        /// <summary>
        /// Gives every empty serialized part of a UI component (objects, texts, images, buttons, item cards, HUDs, each
        /// wired the same way) a child of its own, as its prefab holds them; sprite lists get one sprite per rarity.
        /// </summary>
        protected static T Wired<T>(T component) where T : Component
        {
            // Walks from the concrete type up its base types and stops at the first one outside
            // the assembly holding BasePage, so Unity's own component fields are never touched.
            // DeclaredOnly keeps each field from being seen again on the subclass.
            for (var type = component.GetType(); type != null && type.Assembly == typeof(BasePage).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This follows Unity's serialization rule: a field counts if it is public, or
                    // private with SerializeField, and not marked NonSerialized.
                    if (field.IsNotSerialized || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)) continue;
                    var value = field.GetValue(component);
                    if (field.FieldType == typeof(List<Sprite>) && (value == null || ((List<Sprite>)value).Count == 0))
                    {
                        // Four sprites, matching the four rarities Gear iterates; an already
                        // filled list is kept.
                        field.SetValue(component, new List<Sprite> { Sprite.Create(null, default, default), Sprite.Create(null, default, default), Sprite.Create(null, default, default), Sprite.Create(null, default, default) });
                        continue;
                    }
                    // The UnityEngine.Object comparison also treats a destroyed object as empty,
                    // so such a field gets a new part.
                    if (Array.IndexOf(WiredTypes, field.FieldType) < 0 || (value is UnityEngine.Object o && o != null)) continue;
                    var child = new GameObject(field.Name);
                    // The child stays inactive while its component is added and wired, so the part
                    // doesn't wake with empty fields. It is activated only after the field is set.
                    child.SetActive(false);
                    child.transform.SetParent(component.transform, false);
                    // Field types that name a base class get a concrete component. TMP_Text
                    // becomes TextMeshProUGUI, InventoryBaseItemInfo becomes EquipmentInfo, and
                    // InventoryBaseItemInfoHUD becomes EquipmentInfoHUD.
                    object part = field.FieldType == typeof(GameObject) ? child
                        : field.FieldType == typeof(Transform) ? child.transform
                        : child.AddComponent(field.FieldType == typeof(TMPro.TMP_Text) ? typeof(TMPro.TextMeshProUGUI)
                            : field.FieldType == typeof(InventoryBaseItemInfo) ? typeof(EquipmentInfo)
                            : field.FieldType == typeof(InventoryBaseItemInfoHUD) ? typeof(EquipmentInfoHUD) : field.FieldType);
                    // Recursion wires the new part's own serialized fields when it is a game
                    // component; for example, an EquipmentInfoHUD gets its texts and images.
                    if (part is Component c && !(part is Transform) && c.GetType().Assembly == typeof(BasePage).Assembly) Wired(c);
                    field.SetValue(component, part);
                    child.SetActive(true);
                }
            return component;
        }

        /// <summary>An item grid of the given columns: a scroller tall enough for every row, its row prefab with one card
        /// (T, with a button) per column.</summary>
        protected static EnhancedGridScrollController Grid<T>(Component parent, int columns) where T : InventoryBaseItemInfo
        {
            // Rows are 500×100 and the grid is 500×1000, so ten rows fit without scrolling.
            var row = Engine.NewPrefab("Row", typeof(RectTransform), typeof(EnhancedHorizontalSlot)).GetComponent<EnhancedHorizontalSlot>();
            ((RectTransform)row.transform).sizeDelta = new Vector2(500, 100);
            // Each card carries a wired T for the item and a Button for selection.
            var card = Child<EnhancedScrollerSlot>(row, "Card", c => { Wired(c.gameObject.AddComponent<T>()); c.gameObject.AddComponent<Button>(); });
            Set(row, "columnTemplate", card);
            Set(row, "columnRoot", row.transform);
            return Child<EnhancedGridScrollController>(parent, "Grid", g =>
            {
                var go = g.gameObject;
                go.AddComponent<RectTransform>();
                ((RectTransform)go.transform).sizeDelta = new Vector2(500, 1000);
                go.AddComponent<ScrollRect>();
                Set(g, "scroller", go.AddComponent<EnhancedScroller>());
                Set(g, "canvasGroup", go.AddComponent<CanvasGroup>());
                Set(g, "slotPrefab", row);
                // These fields are private and set by reflection, in the way the prefab's
                // inspector would set them.
                Set(g, "_columnCount", columns);
            });
        }

        /// <summary>A tab button of an inventory page prefab, with its on/off toggle.</summary>
        protected static EquipmentMenuTabButton InventoryTab(Component page, InventoryTabType type) =>
            Child<EquipmentMenuTabButton>(page, type + " tab", b =>
            {
                // The toggle tints the tab's own Image on and off.
                var toggle = b.gameObject.AddComponent<OnOffColorToggle>();
                toggle.TargetImage = b.gameObject.AddComponent<Image>();
                Set(b, "toggle", toggle);
                Set(b, "_type", type);
                Set(b, "title", new UnityEngine.Localization.LocalizedString("UI", type.ToString()));
            });

        /// <summary>A price text's value (the local variable "0" of its localized string).</summary>
        protected static UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable Price(LocalizeStringEvent text)
        {
            var value = new UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable();
            // Replaces the string's local variables with a dictionary holding only "0". Setting
            // the returned variable's Value then changes the {0} shown in the price text.
            Set(text.StringReference, "m_LocalVariables", new Dictionary<string, UnityEngine.Localization.SmartFormat.PersistentVariables.IVariable> { ["0"] = value });
            return value;
        }

        /// <summary>The cards a grid shows, in order.</summary>
        protected static List<T> Cards<T>(EnhancedGridScrollController grid) where T : InventoryBaseItemInfo
        {
            var cards = new List<T>();
            // Rows are read by data index from 0 and stop at the first index with no slot. Cards
            // are added column by column, giving left-to-right, top-to-bottom order.
            for (int row = 0; grid.Scroller.GetCellViewAtDataIndex(row) is EnhancedHorizontalSlot slot; row++)
                foreach (var column in slot.Columns) cards.Add(column.GetComponent<T>());
            return cards;
        }
    }
}
