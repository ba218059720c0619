/*
 * Adventure-mode screens are put together in code from ScreenTest helpers (Scene, Popups,
 * PopupPrefab, Child) and then driven through their click handlers, checking what the player would
 * see. DrawnMap builds a four-node graph, publishes it as the static current map and renders it
 * through AdventureModeMapView. Tracker adds the node-move handler with the texts its confirm
 * popup uses. A move only happens after the common confirm popup's button is pressed, and its
 * effect comes after a delay, so the tests advance time before checking the scene or the rest
 * popup. Static state such as AdventureModeMapManager.selectedNode is assigned directly where a
 * test starts mid-run.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Welnoria;
using Welnoria.Localization;
using Xunit;

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>The adventure map and node moves, node popups, run HUD, clear popups, event shop.</summary>
    public class AdventureTests : ScreenTest
    {
        /// <summary>
        /// Each call makes a separate node kind asset with its own sprite. Map nodes refer to the
        /// kind only through mapNodeGuid.
        /// </summary>
        static AdventureModePossibleMapNode NodeKind(AdventureModeMapType type)
        {
            var kind = ScriptableObject.CreateInstance<AdventureModePossibleMapNode>();
            (kind.type, kind.nodeIcon) = (type, NewSprite());
            return kind;
        }

        /// <summary>A map from the start node to a rest and a battle node, both leading to the end, drawn on the map scene's view.</summary>
        static (AdventureModeMap map, AdventureModeMapView view) DrawnMap()
        {
            var kinds = new[] { NodeKind(AdventureModeMapType.Normal), NodeKind(AdventureModeMapType.Rest), NodeKind(AdventureModeMapType.Normal), NodeKind(AdventureModeMapType.Boss) };
            // The id is the index, and positions grow with it, so node 3 sits at (30, 60). Kinds
            // by id: 0 normal start, 1 rest, 2 normal battle, 3 boss end.
            var nodes = kinds.Select((kind, i) => new AdventureModeMapNode { id = i, mapNodeGuid = kind.GUID, position = new Vector2(i * 10, i * 20) }).ToList();
            (nodes[0].isStartingPoint, nodes[0].nextNodes, nodes[1].nextNodes, nodes[2].nextNodes) = (true, new List<int> { 1, 2 }, new List<int> { 3 }, new List<int> { 3 });
            var map = new AdventureModeMap(nodes);
            // The map being walked, set directly: the game's own map start (GenerateNewMapForStart) makes none.
            typeof(AdventureModeMapManager).GetProperty(nameof(AdventureModeMapManager.currentMap)).SetValue(null, map);
            Scene<MoreMountains.TopDownEngine.LevelManager>();
            Scene<AdventureModeMapManager>(m => m.mapConfig = ScriptableObject.CreateInstance<AdventureModeMapConfig>());
            var nodeView = Engine.NewPrefab("Node", typeof(RectTransform), typeof(AdventureModeMapNodeView)).GetComponent<AdventureModeMapNodeView>();
            // The icon is the Image on the node view's own object, so NodeColor's
            // GetComponent<Image>() reads the icon colour.
            Set(nodeView, "icon", nodeView.gameObject.AddComponent<Image>());
            var view = Scene<AdventureModeMapView>(v =>
            {
                v.content = v.gameObject.AddComponent<RectTransform>();
                v.background = new GameObject("Background", typeof(RectTransform)).GetComponent<RectTransform>();
                // The background sits under the content transform.
                v.background.SetParent(v.content);
                (v.nodePrefab, v.linePrefab) = (nodeView, Engine.NewPrefab("Line", typeof(RectTransform), typeof(UILineRenderer)).GetComponent<UILineRenderer>());
            });
            // Node and line prefabs are instantiated as children of the view, which is how
            // NodeView and the line queries find them.
            view.ShowMap(map);
            return (map, view);
        }

        static AdventureModePlayerTracker Tracker()
        {
            var (title, desc) = (Asset<UILocalization>("Go?"), Asset<UILocalization>("Move"));
            Library(title, desc);
            return Scene<AdventureModePlayerTracker>(t => (t.nodeSelectTitle, t.nodeSelectDesc) = (title, desc));
        }

        /// <summary>
        /// Single throws unless exactly one drawn node has the id.
        /// </summary>
        static AdventureModeMapNodeView NodeView(AdventureModeMapView view, int id) =>
            view.GetComponentsInChildren<AdventureModeMapNodeView>().Single(n => n.node.id == id);

        [Fact]
        public void TheMapShowsReachableNodesAndAConfirmedBattleNodeIsEnteredAfterTheMoveDelay()
        {
            // Registers the confirm popup so that a valid node click has something to open.
            Popups(ConfirmPrefab());
            var (map, view) = DrawnMap();
            var tracker = Tracker();
            Color NodeColor(int id) => NodeView(view, id).GetComponent<Image>().color;
            // Before any move, the start node and both of its successors use visitedColor, while
            // the boss node, reachable only later, uses lockedColor.
            Assert.Equal(new Color[] { view.visitedColor, view.visitedColor, view.visitedColor, view.lockedColor }, Enumerable.Range(0, 4).Select(NodeColor));
            Assert.Equal(4, view.GetComponentsInChildren<UILineRenderer>().Length);

            // Node 3 is not adjacent to the start, so clicking it must not open the confirm popup.
            NodeView(view, 3).OnClick();
            Assert.False(PopupManager.GetPopup(PopupType.CommonConfirmPopup).IsOpen);
            NodeView(view, 2).OnClick();
            ((CommonConfirmPopup)PopupManager.GetPopup(PopupType.CommonConfirmPopup)).ConfirmButton.onClick.Invoke();

            // The progress path holds the start node followed by the chosen node.
            Assert.Equal(new[] { 0, 2 }, map.progressPath);
            Assert.True(tracker.locked);
            // The branch not taken, rest node 1, becomes locked once node 2 is chosen.
            Assert.Equal((Color)view.lockedColor, NodeColor(1));
            // Exactly two lines leave the locked colour, and both of them show the visited colour.
            Assert.Equal(new Color[] { view.lineVisitedColor, view.lineVisitedColor }, view.GetComponentsInChildren<UILineRenderer>().Where(l => l.color != (Color)view.lineLockedColor).Select(l => l.color));
            // The scene change comes after the move delay, so the test runs just past one second.
            Engine.RunSeconds(1.1f);
            Assert.Equal(SceneNavigatorKey.ADVENTURE_MODE_DUNGEON, SceneManager.GetActiveScene().name);
            Assert.Equal(2, AdventureModeMapManager.selectedNode.id);
        }

        [Fact]
        public void ARestNodeOpensTheRestPopupWhoseRestRedrawsTheRunHud()
        {
            var gems = Currency("Gem", 0);
            var save = Save(new DataObject[] { gems });
            // The cache holds the run state the HUD is redrawn from: health 30 of 40, 1250 gems
            // and an Archer skill at level 2.
            var cache = new AdventureDungeonCache();
            (cache.HeroState.Health, cache.HeroState.MaxHealth) = (30, 40);
            cache.TechTreeResource[gems.guid] = 1250;
            var archer = Skill(HeroSkillType.Archer, 2);
            cache.HeroState.EquippedSkills.Add(new AdventureDungeonHeroSkillData { Type = HeroSkillType.Archer, Level = 2 });
            // The manager's skill set must contain the Archer asset so that the cached Archer
            // entry can resolve to it.
            Scene<SkillManager>(m => m.skillSet = ScriptableObject.CreateInstance<SkillSet>()).skillSet.skills = new[] { archer };
            SkillManager.Instance.Init();
            // Storing the cache under this key is what the rest flow and the HUD read back.
            save.LocalStorage.Set(LocalSaveKey.ADVENTURE_DUNGEON_CACHE, cache);
            Popups(ConfirmPrefab(), PopupPrefab<AdventureModeRestPopup>(PopupType.AdventureModeRestPopup));
            var (_, view) = DrawnMap();
            Tracker();
            var hud = Scene<AdventureModeHeroStateHUDController>(h =>
            {
                h.healthBar = Child<global::UI.ProgressBar>(h);
                h.healthBar.valueText = Child<Text>(h.healthBar);
                (h.healthBar.foregroundBarStart, h.healthBar.foregroundBarMiddle, h.healthBar.foregroundBarEnd) =
                    (Sized<Image>(h, "Start", 10, 5), Sized<Image>(h, "Middle", 80, 5), Sized<Image>(h, "End", 10, 5));
                h.resourceCounterListView = Child<TechtreeResourceCounterListView>(h);
                var counter = Child<TechtreeResourceCounter>(h.resourceCounterListView);
                (counter.targetResource, counter.counterText) = (gems, Child<Text>(counter));
                h.resourceCounterListView.counters.Add(counter);
            });
            var skillRow = Prefab<SkillItemController>("Skill");
            (skillRow.view = skillRow.GetComponent<SkillItemView>()).levelText = Child<Text>(skillRow);
            var skillList = Scene<SkillItemListController>(l => (l.skillItemListView = l.GetComponent<SkillItemListView>()).skillItemPrefab = skillRow);
            skillList.skillItemListView.container = skillList.transform;

            NodeView(view, 1).OnClick();
            ((CommonConfirmPopup)PopupManager.GetPopup(PopupType.CommonConfirmPopup)).ConfirmButton.onClick.Invoke();
            // This waits real time past the move delay, after which the rest node's popup opens.
            RunRealtime(1.1f);
            var rest = (AdventureModeRestPopup)PopupManager.GetPopup(PopupType.AdventureModeRestPopup);
            Assert.True(rest.IsOpen);

            rest.OnClickRest();
            Assert.False(rest.IsOpen);
            // Health 30/40 is 75%, which is 75 of the bar's 100 units. The start cap takes 10,
            // leaving 65 of the middle's 80, so the middle fill is 65/80 = 0.8125.
            Assert.Equal((0.75f.ToString("P0"), 0.8125f), (hud.healthBar.valueText.text, hud.healthBar.foregroundBarMiddle.fillAmount));
            // 1250 gems are shown with a thousands separator.
            Assert.Equal("1,250", hud.resourceCounterListView.counters[0].counterText.text);
            Assert.Equal("lv.2", skillList.GetComponentInChildren<SkillItemView>().levelText.text);
        }

        [Fact]
        public void TheStageClearPopupShowsTheNodesTitleAndReturnsToTheMapAndTheRunClearToTheVillage()
        {
            var stage = PopupPrefab<AdventureModeStageClearPopup>(PopupType.AdventureModeStageClearPopup);
            stage.titleImage = Child<Image>(stage);
            var eliteTitle = NewSprite();
            // The title sprite is chosen by the selected node kind's map type, and only Elite is
            // mapped here.
            stage.clearTitleSpriteDict[AdventureModeMapType.Elite] = eliteTitle;
            Popups(stage, PopupPrefab<AdventureModeClearPopup>(PopupType.AdventureModeClearPopup));
            // The selected node's kind is Elite, and that drives both the title sprite and the
            // stage view's "ELITE STAGE" text.
            AdventureModeMapManager.selectedNode = new AdventureModeMapNode { id = 1, mapNodeGuid = NodeKind(AdventureModeMapType.Elite).GUID };
            var stageText = Scene<AdventureModeStageView>(v => v.stageText = Child<Text>(v)).stageText;

            var shown = (AdventureModeStageClearPopup)PopupManager.OpenPopup(PopupType.AdventureModeStageClearPopup);
            Engine.Step();
            Assert.Equal((eliteTitle, "ELITE STAGE"), (shown.titleImage.sprite, stageText.text));
            shown.OnClickReturn();
            Engine.Step();
            // A destroyed Unity object converts to false, so this checks that the popup instance
            // was removed.
            Assert.False(shown);
            Assert.Equal(SceneNavigatorKey.ADVENTURE_MODE_MAP, SceneManager.GetActiveScene().name);

            // The clear popup is registered again after the move to the map scene, before it is
            // opened.
            Popups(PopupPrefab<AdventureModeClearPopup>(PopupType.AdventureModeClearPopup));
            ((AdventureModeClearPopup)PopupManager.OpenPopup(PopupType.AdventureModeClearPopup)).OnClickReturn();
            Engine.Step();
            Assert.Equal(SceneNavigatorKey.VILLAGE, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheEventShopPageOpensOnItsChestTabAndSwitchesTabs()
        {
            var titles = new[] { Asset<UILocalization>("Diamonds"), Asset<UILocalization>("Chests"), Asset<UILocalization>("Materials") };
            Library(titles);
            Popups();
            var page = Prefab<AdventureModeEventShopPage>();
            (page.diamondTabTitle, page.chestTabTitle, page.materialTabTitle, page.shopTitle) = (titles[0], titles[1], titles[2], Child<Text>(page));
            // There is one toggle child per tab, named after its title and in the order diamond,
            // chest, material.
            page.toggleGameObjects = titles.Select(t => Child<Transform>(page, t.title).gameObject).ToList();
            Pages(page);
            Engine.Step();

            Scene<AdventureModePopup>().OnClickEventShop();
            var shown = (AdventureModeEventShopPage)PageContainer.Instance.GetPage(PageType.AdventureModeEventShopPage);
            // The page title shows the tab title's initialGuid, and the page opens on the chest
            // tab, index 1.
            Assert.Equal(titles[1].initialGuid, shown.shopTitle.text);
            Assert.Equal(new[] { false, true, false }, shown.toggleGameObjects.Select(g => g.activeSelf));
            // Switching tabs changes both the title and which single toggle is active.
            shown.OnClickMaterialShop();
            Assert.Equal(titles[2].initialGuid, shown.shopTitle.text);
            Assert.Equal(new[] { false, false, true }, shown.toggleGameObjects.Select(g => g.activeSelf));
        }
    }
}
