/*
 * Tests the techtree: paying for and timing research through the manager, refusing research,
 * finding trees and nodes by title, resource change notices, and the screen the UI builder makes.
 * The constructor gives every test 10 gold and a manager whose four event channels log into heard.
 * It also builds a tree where the unlocked Forge unlocks the locked Anvil, and each node costs 4
 * gold and takes 1 second. Tests run the first frame before acting so that runtime clones exist,
 * then check those clones while the initial assets must stay unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria.Events;
using Welnoria.Techtree;
using Welnoria.Techtree.Runtime;
using Xunit;
using Node = Welnoria.Techtree.Techtree.TechtreeNode;

namespace Game.Tests.Welnoria
{
    public class TechtreeTests : WelnoriaTest
    {
        readonly TechtreeResources gold;
        readonly TechtreeManager manager;
        readonly Techtree tree;
        /// <summary>
        /// Holds every channel event in the order raised, each logged as the channel name and a
        /// tech ID.
        /// </summary>
        readonly List<string> heard = new List<string>();

        public TechtreeTests()
        {
            gold = Asset<TechtreeResources>("Gold", r => r.SetValue(10));
            manager = Asset<TechtreeManager>("Manager", m =>
            {
                m.OnStartResearch = Channel("start");
                m.OnResearchComplete = Channel("complete");
                m.OnTechUnlocked = Channel("unlocked");
                m.OnStartResearchFailed = Channel("failed");
            });
            tree = Asset<Techtree>("Tree", t => t.techtreeNodes = new List<Node>
            {
                NewNode("Forge", true, new Vector2(0, 0), "Anvil"),
                NewNode("Anvil", false, new Vector2(200, 0)),
            });
        }

        TechtreeEvents Channel(string name)
        {
            var channel = Asset<TechtreeEvents>(name);
            // Events without a single node are logged by joining the IDs in unlockedTechNodes, for
            // example unlocked:Anvil.
            channel.RegisterListener(d => heard.Add(name + ":" + (d.techNode?.techID ?? string.Join(",", d.unlockedTechNodes.Select(n => n.techID)))));
            return channel;
        }

        /// <summary>
        /// Builds a node costing 4 gold with a 1-second research time. The listed IDs become the
        /// nodes it unlocks once it is researched.
        /// </summary>
        Node NewNode(string id, bool unlocked, Vector2 position, params string[] unlocks) => new Node
        {
            techID = id,
            unlocked = unlocked,
            researchTime = 1,
            position = position,
            TechTitle = new LocalizedString(),
            TechDesc = new LocalizedString(),
            researchCosts = { new Node.ResearchCost { techtreeResource = gold, costs = 4 } },
            unlocksTechID = unlocks.ToList(),
        };

        /// <summary>
        /// Read afresh from the runtime clone on each access, so it is valid only after StartGame.
        /// </summary>
        TechtreeResources RuntimeGold => (TechtreeResources)gold.runtimeClone;

        [Fact]
        public void ResearchPaysCountsDownAndUnlocksTheFollowUps()
        {
            StartGame();

            // Finds the tree by type and title, pays 10 - 4 = 6 gold at once, and returns the
            // runtime node.
            var forge = manager.ResearchTechInTechtree(typeof(Techtree), "Tree", "Forge");
            Assert.Equal(6, RuntimeGold.value);
            Engine.RunSeconds(0.5f);
            Assert.False(forge.researched);
            // Half of the 1-second research time has passed, and the range allows for the frame
            // step size.
            Assert.InRange(forge.ResearchProgress, 0.4f, 0.6f);
            // 0.5 + 0.6 = 1.1 seconds, which is past the research time.
            Engine.RunSeconds(0.6f);

            var runtimeTree = (Techtree)tree.runtimeClone;
            Assert.Same(runtimeTree.GetTechNode("Forge"), forge);
            Assert.True(forge.researched);
            Assert.True(runtimeTree.GetTechNode("Anvil").unlocked);
            Assert.False(tree.GetTechNode("Anvil").unlocked);
            // Events arrive in this order: Forge starts, Forge completes, then its follow-up Anvil
            // is unlocked.
            Assert.Equal(new[] { "start:Forge", "complete:Forge", "unlocked:Anvil" }, heard);

            // The overload taking a tree instance works on the runtime tree directly. It pays 6 -
            // 4 = 2 gold and marks the tree as busy.
            Assert.Same(runtimeTree.GetTechNode("Anvil"), manager.ResearchTechInTechtree(runtimeTree, "Anvil"));
            Assert.Equal(2, RuntimeGold.value);
            Assert.True(runtimeTree.researchInProgress);
        }

        [Fact]
        public void ResearchIsRefusedWithoutEnoughResources()
        {
            StartGame();
            RuntimeGold.value = 3;

            // 3 gold is below the cost of 4, so nothing is paid and null comes back.
            Assert.Null(manager.ResearchTechInTechtree(typeof(Techtree), "Tree", "Forge"));
            // Running 90 frames shows that no research starts later and only the failure event is
            // raised.
            Engine.Run(90);

            Assert.Equal(3, RuntimeGold.value);
            Assert.False(((Techtree)tree.runtimeClone).researchInProgress);
            Assert.Equal(new[] { "failed:Forge" }, heard);
            RuntimeGold.value = 10;
            // There is enough gold, but Anvil is still locked, so it is refused too and no gold is
            // taken.
            Assert.Null(manager.ResearchTechInTechtree(typeof(Techtree), "Tree", "Anvil"));
            Assert.Equal(10, RuntimeGold.value);
        }

        [Fact]
        public void TreesAndNodesAreFoundByTitle()
        {
            StartGame();
            var runtimeTree = (Techtree)tree.runtimeClone;

            // GetTechtree returns the runtime clone, while GetInitialTechtree returns the asset.
            Assert.Same(runtimeTree, manager.GetTechtree(typeof(Techtree), "Tree"));
            Assert.Same(tree, manager.GetInitialTechtree(typeof(Techtree), "Tree"));
            Assert.Same(runtimeTree.techtreeNodes[1], manager.GetTechNode(typeof(Techtree), "Tree", "Anvil"));
            Assert.Equal(2, manager.GetAllTechNodes(typeof(Techtree), "Tree").Count);
            // An unknown tree title gives null, both for a single node and for the node list.
            Assert.Null(manager.GetTechNode(typeof(Techtree), "Other", "Anvil"));
            Assert.Null(manager.GetAllTechNodes(typeof(Techtree), "Other"));
        }

        [Fact]
        public void SettingAResourceAnnouncesTheNewValue()
        {
            StartGame();
            var values = new List<int>();
            RuntimeGold.OnValueChanged += values.Add;

            // Writing value announces the new amount: 10 - 4 = 6.
            RuntimeGold.value -= 4;
            // SetValue changes the value without announcing it, so 2 never appears. The next += 1
            // then announces 3.
            RuntimeGold.SetValue(2);
            RuntimeGold.value += 1;

            Assert.Equal(new[] { 6, 3 }, values);
            // The initial asset keeps its 10 gold.
            Assert.Equal(10, gold.value);
        }

        [Fact]
        public void ScreenShowsTheTreeAndAClickedNodeStartsResearch()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            var nodeCanvas = Child<Image>(canvas, "Nodes");
            // The tooltip sits under a tooltip system, and the next line hands the tooltip to that
            // system.
            var tooltip = Child<TechtreeDescriptionTooltip>(Child<TechtreeTooltipSystem>(canvas, "Tooltips").gameObject, "Tooltip");
            tooltip.GetComponentInParent<TechtreeTooltipSystem>().tooltip = tooltip;
            tooltip.headerField = Child<TextMeshProUGUI>(tooltip.gameObject, "Header");
            tooltip.contentField = Child<TextMeshProUGUI>(tooltip.gameObject, "Content");
            tooltip.resources = Child<RectTransform>(tooltip.gameObject, "Costs").gameObject;
            tooltip.layoutElement = tooltip.gameObject.AddComponent<LayoutElement>();
            // Cost is a prefab row with Icon and Txt children. The hover check reads the cost from
            // its text.
            tooltip.singleResource = Engine.NewPrefab("Cost", typeof(RectTransform));
            Child<Image>(tooltip.singleResource, "Icon", true);
            Child<TextMeshProUGUI>(tooltip.singleResource, "Txt", true);
            // The tooltip starts hidden so that the hover check can show it appearing on pointer
            // enter.
            tooltip.gameObject.SetActive(false);
            // The builder instantiates this prefab for each tech node. Its fields point at child
            // parts of the prefab itself.
            var prefab = Engine.NewPrefab("Node", typeof(RectTransform), typeof(Image), typeof(TechtreeUINode));
            var template = prefab.GetComponent<TechtreeUINode>();
            template.titleLabel = Child<TextMeshProUGUI>(prefab, "Title", true);
            template.icon = Child<Image>(prefab, "Icon", true);
            template.researchButton = Child<Button>(prefab, "Research", true, typeof(Image));
            Child<TextMeshProUGUI>(template.researchButton.gameObject, "Label", true);
            template.progressBar = Child<Image>(prefab, "Progress", true);
            template.progressParent = template.progressBar.gameObject;
            var builder = new GameObject("Builder").AddComponent<TechtreeUIBuilder>();
            builder.library = library;
            builder.techtreeManager = manager;
            builder.techtree = tree;
            // With createOnStart set, the builder fills nodeCanvas during the first frame that
            // StartGame runs.
            builder.createOnStart = true;
            builder.lineConnection = new TechtreeUIBuilder.LineProperties { lineWidth = 4 };
            builder.nodeCanvas = nodeCanvas;
            builder.techtreeNodeButton = prefab;
            StartGame();

            var nodes = nodeCanvas.GetComponentsInChildren<TechtreeUINode>();
            var line = nodeCanvas.GetComponentInChildren<UITechLine>();
            Assert.Equal(2, nodes.Length);
            // One line links the two nodes, running from Forge to Anvil.
            Assert.Equal(new[] { nodes[0].transform, nodes[1].transform }, new[] { line.pos1, line.pos2 });
            // The unlocked Forge offers research, while Anvil shows as locked.
            Assert.Equal(new[] { "Research", "Locked" }, nodes.Select(ButtonText));
            ExecuteEvents.Execute(nodes[0].gameObject, new PointerEventData(null), ExecuteEvents.pointerEnterHandler);
            Assert.True(tooltip.gameObject.activeSelf);
            Assert.Equal("Forge", tooltip.headerField.text);
            // The cost row shows Forge's cost of 4 gold.
            Assert.Equal("4", tooltip.resources.GetComponentInChildren<TextMeshProUGUI>().text);
            ExecuteEvents.Execute(nodes[0].gameObject, new PointerEventData(null), ExecuteEvents.pointerExitHandler);
            Assert.False(tooltip.gameObject.activeSelf);

            // Clicking the research button starts Forge and pays 10 - 4 = 6.
            ExecuteEvents.Execute(nodes[0].researchButton.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            Assert.Equal(6, RuntimeGold.value);
            Engine.RunSeconds(1.1f);

            // Once research finishes, Forge reads Researched and the now unlocked Anvil can be
            // researched.
            Assert.Equal(new[] { "Researched", "Research" }, nodes.Select(ButtonText));
        }

        /// <summary>
        /// Reads the Label text, which is the first TextMeshProUGUI under the research button.
        /// </summary>
        static string ButtonText(TechtreeUINode node) => node.researchButton.GetComponentInChildren<TextMeshProUGUI>().text;

        static T Child<T>(GameObject parent, string name, bool inPrefab = false, params System.Type[] more) where T : Component
        {
            // Distinct keeps RectTransform from being listed twice when T or an extra type is
            // RectTransform.
            var types = new[] { typeof(RectTransform), typeof(T) }.Concat(more).Distinct().ToArray();
            var child = inPrefab ? Engine.NewPrefab(name, types) : new GameObject(name, types);
            // Passing worldPositionStays as false keeps the child's local layout under its new
            // parent.
            child.transform.SetParent(parent.transform, false);
            return child.GetComponent<T>();
        }
    }
}
