/*
 * Tests for the equipment screens: equipping and detaching gear, inserting and removing artifacts,
 * the artifact list, enhancing, mixing, shredding, and item cards and panels. SubPage,
 * EquipmentTab and InventoryPage build page hierarchies the way the prefabs hold them. Each
 * sub-page's library fields and scroll grid are set before the page is hidden or shown. Each test
 * creates gear, relics and gold, loads a save, advances the engine and calls button handlers
 * directly. Results are checked on the library's runtime clones, on resource values, on drawer
 * data and on which button containers are active.
 */
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Components;
using UnityEngine.StandIn;
using Welnoria;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>The equipment tab: equipping, artifacts, enhancing, mixing, shredding, item cards.</summary>
    public class InventoryTests : UiTest
    {
        /// <summary>A village sub-page under the parent, its parts wired as the prefab holds them, hidden until shown.</summary>
        static T SubPage<T>(Component parent, System.Action<T> setup) where T : BaseSubPage
        {
            // Wiring and test setup run before the page is deactivated, so every field is set
            // while the page is still being built.
            var page = Child<T>(parent, typeof(T).Name, p => { Wired(p); setup(p); });
            // Pages start hidden, so the handler or container decides which one is shown.
            page.gameObject.SetActive(false);
            return page;
        }

        /// <summary>The village menu's equipment tab with its stats, inventory and artifact pages.</summary>
        static (EquipmentStatSubPage, EquipmentInventorySubPage, ArtifactEquipSubPage) EquipmentTab(DataLibrary library)
        {
            EquipmentStatSubPage stats = null;
            EquipmentInventorySubPage inventory = null;
            ArtifactEquipSubPage artifacts = null;
            // The sub-pages are created inside the scene setup as children of the handler, and the
            // captured locals return them.
            Scene<EquipmentTabHandler>("Equipment", t =>
            {
                stats = SubPage<EquipmentStatSubPage>(t, s => Set(s, "equipmentInventory", library));
                inventory = SubPage<EquipmentInventorySubPage>(t, s =>
                {
                    Set(s, "equipmentInventory", library);
                    Set(s, "artifactInventory", library);
                    Set(s, "scrollController", Grid<EquipmentInfo>(s, 5));
                });
                artifacts = SubPage<ArtifactEquipSubPage>(t, s =>
                {
                    Set(s, "equipmentInventory", library);
                    Set(s, "artifactInventory", library);
                    Set(s, "scrollController", Grid<ArtifactInfo>(s, 5));
                });
            });
            return (stats, inventory, artifacts);
        }

        /// <summary>An inventory page (prefab: title, the sub-page with its library and grid, tabs) shown by the container;
        /// returns the sub-page.</summary>
        static TSub InventoryPage<TPage, TSub>(PageType type, string libraryField, DataLibrary library, params InventoryTabType[] tabs)
            where TPage : BasePage where TSub : BaseSubPage
        {
            // The prefab's subPage field points at its own sub-page child, and tabs are added
            // before the container shows the page.
            var prefab = Wired(Prefab<TPage>());
            Set(prefab, "subPage", SubPage<TSub>(prefab, s =>
            {
                Set(s, libraryField, library);
                Set(s, "scrollController", Grid<EquipmentInfo>(s, 4));
            }));
            foreach (var tab in tabs) InventoryTab(prefab, tab);
            // The sub-page is read from the page that ShowPage returns, so the caller gets the
            // shown page's sub-page rather than the prefab's.
            return (TSub)Get(Pages(prefab).ShowPage(type), "subPage");
        }

        /// <summary>
        /// activeInHierarchy means a page under a hidden parent counts as hidden.
        /// </summary>
        static bool Shown(Component c) => c.gameObject.activeInHierarchy;

        /// <summary>
        /// Returns null when the HUD holds no item.
        /// </summary>
        static string Title(InventoryBaseItemInfoHUD hud) => hud.Data?.GetTitleText();

        [Fact]
        public void TheEquipmentTabHandsOffBetweenStatsAndInventoryWhileGearIsEquippedAndDetached()
        {
            var gold = Gold(100);
            var flame = Gear("Flame sword", EquipmentTypeTarget.Weapon, RarityType.Rare, gold, level: 3);
            var stick = Gear("Stick", EquipmentTypeTarget.Weapon, RarityType.Normal, gold);
            var library = Library(gold, flame, stick, Gear("Helm", EquipmentTypeTarget.Helmet, RarityType.Normal, gold));
            var events = Events();
            Popups();
            LoadedSave(library);
            // The tab starts with stats shown and inventory hidden, and no weapon is equipped, so
            // the stat drawer is empty.
            var (stats, inventory, _) = EquipmentTab(library);
            var statDrawer = (EquipmentInfoHUD)Get(stats, "selectedEquipmentInfoDrawer");
            var selectedDrawer = (EquipmentInfoHUD)Get(inventory, "selectedEquipmentInfoDrawer");
            var grid = (EnhancedGridScrollController)Get(inventory, "scrollController");
            GameObject Buttons(string name) => (GameObject)Get(inventory, name);
            Engine.Step();
            Assert.True(Shown(stats) && !Shown(inventory));
            Assert.Null(statDrawer.Data);

            // Change: the weapon list, best first, padded to 30 cells, the first one focused.
            stats.OnChangeButtonClicked();
            Assert.True(!Shown(stats) && Shown(inventory));
            Engine.Run(4);
            var cards = Cards<EquipmentInfo>(grid);
            // Only the two weapons are listed; the helmet is left out and the remaining cells up
            // to 30 are empty.
            Assert.Equal(30, cards.Count);
            // Flame sword comes first, since it is rare and level 3 while Stick is normal.
            Assert.Equal(new[] { "Flame sword", "Stick", null }, cards.Take(3).Select(c => c.Data?.GetTitleText()));
            Assert.Equal("Flame sword", Title(selectedDrawer));
            Assert.True(Buttons("equipButtonContainer").activeSelf && !Buttons("detachButtonContainer").activeSelf);

            // Focusing the second card moves the selected drawer to Stick.
            events.SetSelectedGameObject(cards[1].gameObject);
            Engine.Run(2);
            Assert.Equal("Stick", Title(selectedDrawer));
            // Equipping returns to the stats page, marks Stick as the equipped weapon on its
            // runtime clone and shows the equipped tag.
            inventory.OnEquipButtonClicked();
            Assert.True(Shown(stats) && !Shown(inventory));
            Assert.Equal(EquipmentTypeTarget.Weapon, ((EquipmentData)stick.runtimeClone).currentEquipped);
            Assert.Equal("Stick", Title(statDrawer));
            Assert.True(((GameObject)Get(statDrawer, "equippedTag")).activeSelf);

            // The equipped stick comes first; detaching it empties the slot.
            stats.OnChangeButtonClicked();
            Engine.Run(4);
            // Stick now comes before the rare Flame sword because it is equipped.
            Assert.Equal(new[] { "Stick", "Flame sword" }, Cards<EquipmentInfo>(grid).Take(2).Select(c => c.Data?.GetTitleText()));
            Assert.True(Buttons("detachButtonContainer").activeSelf);
            // Detaching returns to stats, sets Stick back to None and clears the stat drawer.
            inventory.OnDetachButtonClicked();
            Assert.True(Shown(stats));
            Assert.Equal(EquipmentTypeTarget.None, ((EquipmentData)stick.runtimeClone).currentEquipped);
            Assert.Null(statDrawer.Data);
        }
    
        [Fact]
        public void AnArtifactGoesIntoAGearSlotAndComesOutForItsPrice()
        {
            var gold = Gold(100);
            // The ring has two artifact slots, so artifact mode becomes available.
            var ring = Gear("Ring", EquipmentTypeTarget.Ring, RarityType.Rare, gold, slots: 2);
            var ruby = Relic("Ruby", RarityType.Rare, gold);
            var library = Library(gold, ring, ruby, Relic("Shard", RarityType.Normal, gold));
            var events = Events();
            Popups();
            LoadedSave(library);
            var (stats, inventory, artifacts) = EquipmentTab(library);
            // priceValue exposes the number shown by the detach price text.
            var priceValue = Price((LocalizeStringEvent)Get(inventory, "artifactDetachPriceTextEvent"));
            var drawer = (EquipmentInfoHUD)Get(inventory, "selectedEquipmentInfoDrawer");
            GameObject Buttons(string name) => (GameObject)Get(inventory, name);
            Engine.Step();
            ((EquipmentData)ring.runtimeClone).Equip();
            stats.SelectType(InventoryTabType.Ring);
            stats.OnChangeButtonClicked();
            Engine.Run(4);
            Assert.True(Buttons("artifactEquipModeButtonContainer").activeSelf);

            // Artifact mode focuses the first slot, which is empty.
            inventory.OnArtifactEquipModeButtonClicked();
            Engine.Run(2);
            // Slot 0 is focused when artifact mode opens, and because it is empty the insert
            // button is shown.
            var slot = drawer.GetOrCreateArtifactStatInfo(0);
            Assert.Same(slot.gameObject, events.currentSelectedGameObject);
            Assert.True(Buttons("artifactEquipButtonContainer").activeSelf);

            // The insert button opens the artifact page, and confirming returns to the inventory
            // page with Ruby in the ring's list.
            inventory.OnArtifactEquipButtonClicked();
            Assert.True(Shown(artifacts));
            Engine.Run(4);
            Assert.True(((GameObject)Get(artifacts, "equipButton")).activeSelf);
            artifacts.OnEquipButtonClicked();
            Assert.True(Shown(inventory));
            Assert.Equal(new[] { ruby.runtimeClone }, ((EquipmentData)ring.runtimeClone).EquippedArtifacts);

            // Refocusing the slot now shows Ruby and offers detaching for a price of 5.
            events.SetSelectedGameObject(slot.gameObject);
            Engine.Run(4);
            Assert.Same(ruby.runtimeClone, slot.Data);
            Assert.True(Buttons("artifactDetachButtonContainer").activeSelf);
            Assert.Equal(5, priceValue.Value);
            // Detaching empties the list and takes the price from gold, 100 − 5 = 95, and the
            // emptied slot offers inserting again.
            inventory.OnArtifactDetachButtonClicked();
            Assert.Empty(((EquipmentData)ring.runtimeClone).EquippedArtifacts);
            Assert.Equal(95, ((TechtreeResources)gold.runtimeClone).value);
            Assert.True(Buttons("artifactEquipButtonContainer").activeSelf);
        }
    
        [Fact]
        public void TheArtifactListShowsWhatIsNotEquippedBestFirstAndTheFocusedOnesDetails()
        {
            var gold = Gold(0);
            var ruby = Relic("Ruby", RarityType.Rare, gold);
            var shard = Relic("Shard", RarityType.Normal, gold);
            var opal = Relic("Opal", RarityType.Legendary, gold);
            var ring = Gear("Ring", EquipmentTypeTarget.Ring, RarityType.Rare, gold, slots: 1);
            var library = Library(gold, shard, ruby, opal, ring);
            var events = Events();
            Popups();
            LoadedSave(library);
            ((ArtifactData)opal.runtimeClone).Equip((EquipmentData)ring.runtimeClone, 0);
            TALNENIX.Manager.NewItemStateManager.Instance.UpdateAllArtifactCounts();
            var page = SubPage<ArtifactInventorySubPage>(new GameObject("Artifact tab").transform, s =>
            {
                Set(s, "artifactInventory", library);
                Set(s, "scrollController", Grid<ArtifactInfo>(s, 5));
            });
            var drawer = (ArtifactInfoHUD)Get(page, "selectedArtifactInfoDrawer");
            var newTab = (GameObject)Get(page, "newTabIcon");

            page.Show();
            Engine.Run(4);
            var cards = Cards<ArtifactInfo>((EnhancedGridScrollController)Get(page, "scrollController"));
            // Equipped Opal is left out, leaving Rare Ruby before Normal Shard, followed by empty
            // cells up to 45.
            Assert.Equal(45, cards.Count);
            Assert.Equal(new[] { "Ruby", "Shard", null }, cards.Take(3).Select(c => c.Data?.GetTitleText()));
            Assert.Equal("Ruby", Title(drawer));
            // Focusing Ruby on show clears its isNew flag, while the tab's new icon stays on.
            Assert.False(((ArtifactData)ruby.runtimeClone).isNew);
            Assert.True(newTab.activeSelf);

            events.SetSelectedGameObject(cards[1].gameObject);
            Engine.Run(2);
            Assert.Equal("Shard", Title(drawer));
            // Focusing an empty cell clears the drawer.
            events.SetSelectedGameObject(cards[2].gameObject);
            Engine.Run(2);
            Assert.Null(drawer.Data);
        }
    
        [Fact]
        public void EnhancingRaisesTheLevelForItsPriceAndShowsTheResult()
        {
            // The Blade starts with 25 gold; Club is already level 5 and does not appear in the
            // enhance list.
            var gold = Gold(25);
            var blade = Gear("Blade", EquipmentTypeTarget.Weapon, RarityType.Rare, gold);
            var library = Library(gold, blade, Gear("Club", EquipmentTypeTarget.Weapon, RarityType.Normal, gold, level: 5), Gear("Cap", EquipmentTypeTarget.Helmet, RarityType.Normal, gold));
            Events();
            var result = PopupPrefab<EquipmentEnhanceResultPopup>(PopupType.EquipmentEnhanceResultPopup);
            Wired(result);
            Popups(result);
            LoadedSave(library);
            var enhance = InventoryPage<EquipmentEnhancePage, EquipmentEnhanceSubPage>(PageType.EquipmentEnhancePage, "equipmentInventory", library, InventoryTabType.Weapon, InventoryTabType.Helmet);
            var page = enhance.GetComponentInParent<EquipmentEnhancePage>();
            var price = Price((LocalizeStringEvent)Get(enhance, "enhancePriceStringEvent"));
            var toMaxPrice = Price((LocalizeStringEvent)Get(enhance, "enhanceMaxPriceStringEvent"));
            string Level(string drawer) => ((InventoryBaseItemInfoHUD)Get(enhance, drawer)).Data == null ? null : ((InventoryBaseItemInfo)Get(Get(enhance, drawer), "info")).LevelText.text;
            var runtimeBlade = (EquipmentData)blade.runtimeClone;
            Engine.Run(3);

            Assert.Equal("Weapon", ((TMPro.TMP_Text)Get(page, "titleText")).text);
            Assert.Equal(new[] { "Blade", null }, Cards<EquipmentInfo>((EnhancedGridScrollController)Get(enhance, "scrollController")).Take(2).Select(c => c.Data?.GetTitleText()));
            // The selected drawer shows the current level and the other drawer the next one; one
            // level costs 10 and going to max costs 40.
            Assert.Equal(("Lv. 1", "Lv. 2", 10, 40), (Level("selectedEquipmentInfoDrawer"), Level("enhancedEquipmentInfoDrawer"), price.Value, toMaxPrice.Value));
            // The max price uses the cannot-enhance color because 40 exceeds the 25 gold on hand.
            Assert.Equal(enhance.CannotEnhanceColor, ((TMPro.TMP_Text)Get(enhance, "enhanceMaxPriceText")).color);

            // One enhance takes the Blade to level 2, leaves 25 − 10 = 15 gold and opens the
            // result popup at "Lv. 2".
            enhance.OnEnhanceButtonClicked();
            var popup = (EquipmentEnhanceResultPopup)PopupManager.GetPopup(PopupType.EquipmentEnhanceResultPopup);
            Assert.True(popup.IsOpen);
            Assert.Equal((2, 15, "Lv. 2"), (runtimeBlade.level, ((TechtreeResources)gold.runtimeClone).value, popup.Info.LevelText.text));
            Assert.Equal(("Lv. 2", "Lv. 3"), (Level("selectedEquipmentInfoDrawer"), Level("enhancedEquipmentInfoDrawer")));

            // With 15 gold, enhancing to max changes nothing; with 100 gold it reaches level 5 for
            // 30, leaving 70.
            enhance.OnEnhanceToMaxButtonClicked();
            Assert.Equal(2, runtimeBlade.level);
            ((TechtreeResources)gold.runtimeClone).value = 100;
            enhance.OnEnhanceToMaxButtonClicked();
            Engine.Run(3);
            Assert.Equal((5, 70), (runtimeBlade.level, ((TechtreeResources)gold.runtimeClone).value));
            // At level 5 the Blade drops out of the list, so the selected drawer is empty.
            Assert.Null(Level("selectedEquipmentInfoDrawer"));
        }
    
        [Fact]
        public void TwoMaxedTwinsMixIntoOneOfTheNextRarity()
        {
            var gold = Gold(0);
            var stick = Gear("Stick", EquipmentTypeTarget.Weapon, RarityType.Normal, gold, level: 5);
            var library = Library(gold, stick, Gear("Axe", EquipmentTypeTarget.Weapon, RarityType.Normal, gold, level: 5));
            var events = Events();
            var result = Wired(PopupPrefab<EquipmentMixResultPopup>(PopupType.EquipmentMixResultPopup));
            Popups(result);
            LoadedSave(library);
            // A second runtime Stick is cloned from the same asset, so two identical level-5
            // Normal Sticks exist; the Axe is not listed.
            var twin = (EquipmentData)library.CloneDataObjectToRuntime(stick);
            twin.SetInitData(stick);
            var first = (EquipmentData)stick.runtimeClone;
            var mix = InventoryPage<EquipmentMixPage, EquipmentMixSubPage>(PageType.EquipmentMixPage, "equipmentInventory", library, InventoryTabType.Weapon);
            GameObject Button(string name) => (GameObject)Get(mix, name);
            Engine.Run(4);
            var cards = Cards<EquipmentInfo>((EnhancedGridScrollController)Get(mix, "scrollController"));
            Assert.Equal(new[] { "Stick", "Stick", null }, cards.Take(3).Select(c => c.Data?.GetTitleText()));
            Assert.True(Button("selectButton").activeSelf);

            // The first select takes the focused first card; after focusing the second card,
            // selecting it again shows the mix button.
            mix.OnSelectButtonClicked();
            events.SetSelectedGameObject(cards[1].gameObject);
            Engine.Run(3);
            Assert.True(Button("selectButton").activeSelf);
            mix.OnSelectButtonClicked();
            Assert.True(Button("mixButton").activeSelf);

            // Mixing leaves one Stick of Magic rarity that is not the first instance; the popup
            // shows it and the mix button hides.
            mix.OnMixButtonClicked();
            var made = library.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)).Cast<EquipmentData>().Where(e => e.title == "Stick").ToList();
            Assert.Equal(RarityType.Magic, Assert.Single(made).rarity);
            Assert.DoesNotContain(first, made);
            var popup = (EquipmentMixResultPopup)PopupManager.GetPopup(PopupType.EquipmentMixResultPopup);
            Assert.True(popup.IsOpen);
            Assert.Same(made[0], popup.Info.Data);
            Assert.False(Button("mixButton").activeSelf);
        }
    
        [Fact]
        public void ShreddingThePickedGearPaysItsRewardsAndEmptiesTheList()
        {
            var gold = Gold(0);
            var worn = Gear("Worn sword", EquipmentTypeTarget.Weapon, RarityType.Rare, gold, level: 2);
            var rusty = Gear("Rusty sword", EquipmentTypeTarget.Weapon, RarityType.Normal, gold);
            // Kept sword is equipped below, so it is left out of the shred list; Worn sword, rare
            // and level 2, comes before Rusty sword.
            var kept = Gear("Kept sword", EquipmentTypeTarget.Weapon, RarityType.Legendary, gold);
            var library = Library(gold, rusty, worn, kept);
            var events = Events();
            Popups(Wired(PopupPrefab<EquipmentShredResultPopup>(PopupType.EquipmentShredResultPopup)));
            LoadedSave(library);
            ((EquipmentData)kept.runtimeClone).Equip();
            // The shred sub-page's library field is named "inventory", unlike the other pages.
            var shred = InventoryPage<EquipmentShredPage, EquipmentShredSubPage>(PageType.EquipmentShredPage, "inventory", library, InventoryTabType.Weapon);
            var total = (TMPro.TMP_Text)Get(shred, "shredResultText");
            Engine.Run(4);
            var cards = Cards<EquipmentInfo>((EnhancedGridScrollController)Get(shred, "scrollController"));
            Assert.Equal(new[] { "Worn sword", "Rusty sword", null }, cards.Take(3).Select(c => c.Data?.GetTitleText()));

            // Both listed swords are picked, one per select, and their combined reward shows as
            // 35.
            shred.OnSelectButtonClicked();
            events.SetSelectedGameObject(cards[1].gameObject);
            Engine.Run(3);
            shred.OnSelectButtonClicked();
            Engine.Run(2);
            Assert.Equal("35", total.text);
            Assert.True(((GameObject)Get(shred, "shredButton")).activeSelf);

            // Shredding adds 35 to the empty gold, leaves only Kept sword in the library and
            // empties the list.
            shred.OnShredButtonClicked();
            Assert.Equal(35, ((TechtreeResources)gold.runtimeClone).value);
            Assert.Equal("35", ((TMPro.TMP_Text)Get(PopupManager.GetPopup(PopupType.EquipmentShredResultPopup), "_sumText")).text);
            Assert.Equal(new[] { kept.runtimeClone }, library.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)));
            Engine.Run(2);
            Assert.Null(Cards<EquipmentInfo>((EnhancedGridScrollController)Get(shred, "scrollController"))[0].Data);
        }
    
        [Fact]
        public void ItemCardsAndDetailPanelsDrawTheItemAndFollowItsEnhancing()
        {
            var gold = Gold(100);
            // The Blade is level 2 with two slots; Ruby goes into slot 0, and Texts supplies the
            // type and rarity labels.
            var blade = Gear("Blade", EquipmentTypeTarget.Weapon, RarityType.Rare, gold, level: 2, slots: 2);
            var ruby = Relic("Ruby", RarityType.Rare, gold);
            LoadedSave(Library(gold, blade, ruby));
            Texts(("Weapon", "Weapon"), ("rare", "Rare"));
            var item = (EquipmentData)blade.runtimeClone;
            ((ArtifactData)ruby.runtimeClone).Equip(item, 0);
            var card = Scene<EquipmentInfo>("Card", c => Wired(c));
            var panel = Scene<EquipmentInfoHUD>("Panel", p => Wired(p));

            // The card shows title, level and "type / rarity"; Rare selects the third rarity icon,
            // and the new and upgrade icons are on.
            card.SetUp(item, item.level);
            Assert.Equal(("Blade", "Lv. 2", "Weapon / Rare"), (card.ItemTitle.text, card.LevelText.text, card.ItemTypeText.text));
            Assert.Same(((System.Collections.Generic.List<Sprite>)Get(card, "rarityIconList"))[2], card.RarityIcon.sprite);
            Assert.True(card.NewItemIcon.activeSelf && card.UpgradeIcon.gameObject.activeSelf);

            panel.Draw(item);
            var rows = panel.GetComponentsInChildren<StatInfoHUD>().Select(r => ((TMPro.TMP_Text)Get(r, "statText")).text);
            // The panel draws one stat row, ATK 12 wrapped in a color tag; slot 0 holds Ruby, slot
            // 1 is empty, and the equipped tag is off.
            Assert.Equal(new[] { "ATK <color=#88D5FF>12</color>" }, rows);
            Assert.Same(ruby.runtimeClone, panel.GetOrCreateArtifactStatInfo(0).Data);
            Assert.Null(panel.GetOrCreateArtifactStatInfo(1).Data);
            Assert.False(((GameObject)Get(panel, "equippedTag")).activeSelf);

            // The card's level text changes after Enhance without another SetUp call, and drawing
            // null shows the empty background.
            item.Enhance();
            Assert.Equal("Lv. 3", card.LevelText.text);
            panel.Draw(null);
            Assert.True(((GameObject)Get(panel, "emptyBg")).activeSelf);
        }
    }
}
