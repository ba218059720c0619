/*
 * Builds the shop page, the shop item widget and the contract page in code, fills their private
 * serialized fields with Set, and checks each purchase against the runtime copies of the currency
 * assets. Each test calls Save first, so the game's data library and its runtime copies exist
 * before any screen reads them. Popups then creates the GameManager and PopupManager, and a page
 * is shown through Pages or a widget is created with Scene. Balances are always read through Live,
 * because the save manager works on the runtime copies and not on the assets the test created.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Localization;
using Welnoria.Techtree;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>The shop page and its cards, the shop item widget, contracts.</summary>
    public class ShopTests : ScreenTest
    {
        /// <summary>
        /// A shop entry in the given menu that grants `amount` of `item` for `cost` of `currency`.
        /// Its title is the item's title plus " pack", so a Gem offer is named "Gem pack", which
        /// the first test checks.
        /// </summary>
        static ShopItemData Offer(GameShopMenuType menu, TechtreeResources item, int amount, TechtreeResources currency, int cost) =>
            Asset<ShopItemData>(item.title + " pack", d =>
            {
                d.MenuType = menu;
                d.Offer = new ShopOfferItem { OfferType = GameShopOfferType.Currency, Amount = amount };
                // The offered currency sits in a private field, so it is set through Set.
                Set(d.Offer, "_currency", item);
                d.Cost = new ShopCost { Currency = currency, Amount = cost };
            });

        /// <summary>
        /// A menu tab under the page, with its private menu type and its on/off toggle (with a
        /// target image) wired by name.
        /// </summary>
        static GameShopMenuTabButton Tab(Component page, GameShopMenuType type)
        {
            var tab = Child<GameShopMenuTabButton>(page, type.ToString());
            Set(tab, "_type", type);
            var toggle = Child<OnOffColorToggle>(tab);
            toggle.TargetImage = Child<Image>(toggle);
            Set(tab, "toggle", toggle);
            return tab;
        }

        /// <summary>
        /// The Weapon tab is added before the Helmet tab, so the page opens on Weapon and the
        /// right-tab click moves to Helmet. The sub page clones its item template, named "Card",
        /// for each listed offer.
        /// </summary>
        static ShopPage ShopPagePrefab()
        {
            var page = Prefab<ShopPage>();
            Tab(page, GameShopMenuType.Weapon);
            Tab(page, GameShopMenuType.Helmet);
            var sub = Child<ShopSubPage>(page);
            var card = Child<ShopItemInfo>(sub, "Card");
            Set(card, "button", Child<Button>(card));
            Set(card, "nameText", Child<TextMeshProUGUI>(card, "Name"));
            Set(card, "unableCoverOverlay", Child<Transform>(card, "Cover").gameObject);
            // The card itself is the cost-info root, so cost widgets cloned from the template land
            // under the card.
            Set(card, "costInfoRoot", card.gameObject);
            var cost = Child<ShopCostInfo>(card, "Cost");
            Set(cost, "icon", Child<Image>(cost));
            Set(cost, "costText", Child<TextMeshProUGUI>(cost));
            Set(card, "costInfoTemplate", cost);
            Set(sub, "itemTemplate", card);
            Set(sub, "itemRoot", sub.transform);
            Set(page, "subPage", sub);
            return page;
        }

        [Fact]
        public void TheShopPageListsTheSelectedTabsItemsAndACardClickBuysWithItsCurrency()
        {
            var gold = Currency("Gold", 100);
            var gem = Currency("Gem", 0);
            Save(new DataObject[] { gold, gem, Offer(GameShopMenuType.Weapon, gem, 5, gold, 30), Offer(GameShopMenuType.Helmet, gem, 1, gold, 500) });
            Popups();
            var page = Pages(ShopPagePrefab()).ShowPage(PageType.ShopPage);
            // Skips the template by its name, so only the cloned cards are counted.
            ShopItemInfo[] Cards() => page.GetComponentsInChildren<ShopItemInfo>().Where(c => c.name != "Card").ToArray();

            var card = Assert.Single(Cards());
            Assert.Equal("Gem pack", card.Data.title);
            // An affordable cost is shown in white.
            Assert.Equal(("30", Color.white), (card.CostInfoList[0].CostText.text, card.CostInfoList[0].CostText.color));
            card.Button.onClick.Invoke();
            Assert.Equal((70, 5), (Live(gold).value, Live(gem).value));

            ((ShopPage)page).OnRightTabButtonClick();
            // After the tab switch, only the Helmet offer is listed: 500 against the 70 gold left.
            card = Assert.Single(Cards());
            Assert.Equal(GameShopMenuType.Helmet, card.Data.MenuType);
            Assert.True(card.UnableCoverOverlay.activeSelf);
            Assert.Equal(Color.red, card.CostInfoList[0].CostText.color);
            card.Button.onClick.Invoke();
            Assert.Equal((70, 5), (Live(gold).value, Live(gem).value));
        }

        [Fact]
        public void TheShopItemWidgetAsksForConfirmationThenPaysOnceAndGrantsTheOffer()
        {
            var gold = Currency("Gold", 50);
            var gem = Currency("Gem", 0);
            var offer = Offer(GameShopMenuType.None, gem, 5, gold, 30);
            var text = Asset<UILocalization>("Text");
            Save(new DataObject[] { gold, gem, offer, text });
            Popups(ConfirmPrefab());
            var item = Scene<ShopItem>(s =>
            {
                s.shopItem = offer;
                // One localization asset fills all six text fields, since this test checks none of
                // their texts.
                s.purchaseConfirmTitle = s.purchaseConfirmDesc = s.noticeTitle = s.noticeDesc = s.purchaseFailTitle = s.purchaseFailDesc = text;
                s.amountText = Child<Text>(s, "Amount");
            });
            // The amount label is "x" followed by the offer's amount of 5.
            Assert.Equal("x5", item.amountText.text);

            item.OnClick();
            var confirm = (CommonConfirmPopup)PopupManager.GetPopup(PopupType.CommonConfirmPopup);
            Assert.True(confirm.IsOpen);
            Assert.Equal((50, 0), (Live(gold).value, Live(gem).value));
            confirm.ConfirmButton.onClick.Invoke();

            Assert.Equal((20, 5), (Live(gold).value, Live(gem).value));
            // Presses Confirm again after the purchase, then lets 1.5 seconds of frames run before
            // the next click.
            confirm.ConfirmButton.onClick.Invoke();
            Engine.RunSeconds(1.5f);
            item.OnClick();
            confirm.ConfirmButton.onClick.Invoke();
            // The fail notice that the click opened stays open for the player.
            Assert.True(confirm.IsOpen);
            Assert.Equal((20, 5), (Live(gold).value, Live(gem).value));
        }

        [Fact]
        public void SigningAContractPaysItsCostMarksItResearchedPlacesTheBuildingAndShowsTheResult()
        {
            var gold = Currency("Gold", 100);
            // Empty localized strings, so the node can be shown without localization entries.
            var node = new TALNENIXTechTreeNode { techID = "Forge", TechTitle = new LocalizedString(), TechDesc = new LocalizedString() };
            node.researchCosts.Add(new TALNENIXTechTreeResearchCost { techtreeResource = gold, costs = 40 });
            var tree = Asset<ContractTree>("Contracts", t => t.techtreeNodes.Add(node));
            // The building needs a contract, and it is tied to node "Forge" of this tree.
            var forge = Asset<BuildingData>("Forge", b => { b.needContract = true; b.contractTree = tree; b.contractNodeID = "Forge"; b.prefab = Engine.NewPrefab("ForgeBuilding", typeof(BuildingActor)); });
            Save(new DataObject[] { gold, tree, forge });
            var result = PopupPrefab<ContractResultPopup>(PopupType.ContractResultPopup);
            var shown = Child<ContractInfo>(result);
            Set(shown, "nameText", Child<TextMeshProUGUI>(shown));
            Set(result, "_info", shown);
            Popups(result);
            // The BuildingManager exists before the contract is signed, so the placement can be
            // checked in its table.
            var buildings = new GameObject("Village").AddComponent<BuildingManager>();
            var page = Prefab<ContractPage>();
            var sub = Child<ContractInventorySubPage>(page);
            var card = Child<ContractInfo>(sub, "Card");
            Set(card, "button", Child<Button>(card));
            Set(card, "costText", Child<TextMeshProUGUI>(card));
            Set(card, "contractedCoverOverlay", Child<Transform>(card, "Signed").gameObject);
            Set(sub, "infoTemplate", card);
            Set(sub, "infoRoot", sub.transform);
            Set(page, "subPage", sub);

            var shownPage = Pages(page).ShowPage(PageType.ContractPage);
            var contract = shownPage.GetComponentsInChildren<ContractInfo>().Single(c => c.name != "Card");
            // The cost text ends with the node's research cost of 40.
            Assert.EndsWith(" 40", contract.CostText.text);
            contract.Button.onClick.Invoke();

            Assert.Equal(60, Live(gold).value);
            Assert.True(Live(tree).IsResearched("Forge") && Live(forge).isBatched);
            Assert.Contains(forge.initialGuid, buildings.BuildingTable.Keys);
            // The spawned actor holds the runtime copy of the building data, not the asset itself.
            Assert.Same(Live(forge), Assert.Single(Object.FindObjectsOfType<BuildingActor>()).buildingData);
            Assert.True(PopupManager.GetPopup(PopupType.ContractResultPopup).IsOpen);
            Assert.Equal("Forge", ((ContractResultPopup)PopupManager.GetPopup(PopupType.ContractResultPopup)).Info.NameText.text);
            Assert.True(contract.ContractedCoverOverlay.activeSelf);
            contract.Button.onClick.Invoke();
            Assert.Equal(60, Live(gold).value);
        }
    }
}
