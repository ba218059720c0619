/*
 * Checks that logic graphs run their nodes by following each node's outputs, and that the nodes
 * act on the library's runtime clones rather than on the initial assets. Each test builds assets
 * and nodes with the WelnoriaTest helpers and calls StartGame so the clones exist. It then
 * executes the graph and asserts the effects: stat modifiers and their events, XP and achievement
 * points, paid techtree research, and a button node that waits for the pointer to leave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Events;
using Welnoria.Logic;
using Welnoria.Stats;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Welnoria
{
    public class LogicTests : WelnoriaTest
    {
        [Fact]
        public void GraphRunsItsNodesAlongTheConnectionsInOrder()
        {
            var changed = Asset<StatsEvents>();
            var hero = Progression();
            var slayer = Asset<StatsAchievement>("Slayer", a => a.totalScore = 5);
            var attack = Asset<StatsValue>("Attack", s => s.OnValueModified = changed);
            var buff = Asset<StatsModifier>("Buff");
            var shield = Asset<StatsModifier>("Shield");
            var counts = new List<int>();
            // Records the runtime stat's modifier count at each change event. The expected 1, 2, 1
            // comes from adding the buff, adding the shield and removing the buff, and the final
            // clear adds no entry.
            changed.RegisterListener(d => counts.Add(d.newValue.GetAllModifiers().Count));
            // The nodes are built from the end of the chain backwards so that each one can list
            // its already created successor in outputs. The full chain is xp, points, add,
            // addShield, remove, clear.
            var clear = Node<RemoveAllModifiers>(n => n.value = attack);
            var remove = Node<RemoveModifier>(n => { n.value = attack; n.modifier = buff; });
            var addShield = Node<AddModifier>(n => { n.value = attack; n.modifier = shield; n.outputs.Add(remove); });
            var add = Node<AddModifier>(n => { n.value = attack; n.modifier = buff; n.outputs.Add(addShield); });
            var points = Node<AddAchievementPoints>(n => { n.achievement = slayer; n.points = 5; n.outputs.Add(add); });
            var xp = Node<AddXP>(n => { n.progression = hero; n.xpPoints = 20; n.outputs.Add(points); });
            remove.outputs.Add(clear);
            var graph = ScriptableObject.CreateInstance<LogicGraph>();
            // The nodes list is the reverse of the run order, so the asserted results hold only if
            // execution follows outputs and not list order.
            graph.nodes.AddRange(new NodeData[] { clear, remove, addShield, add, points, xp });
            StartGame();

            graph.ExecuteGraph(null, null, null);

            Assert.Equal(new[] { 1, 2, 1 }, counts);
            // The nodes were given the initial attack asset, yet the effect is checked on its
            // runtime clone.
            Assert.Empty(((StatsValue)attack.runtimeClone).GetAllModifiers());
            Assert.Equal(20, hero.GetCurrentXP());
            // Five points against a totalScore of 5 reach the target, so a single run unlocks the
            // achievement.
            Assert.True(slayer.IsUnlocked);
        }

        [Fact]
        public void StartResearchPaysTheCostStartsTheResearchAndRunsItsOutput()
        {
            var hero = Progression();
            var wood = Asset<TechtreeResources>("Wood", r => r.SetValue(7));
            // Saw is already unlocked, takes 2 seconds, and costs 5 of the 7 wood.
            var tree = Asset<Techtree>("Workshop", t => t.techtreeNodes.Add(new Techtree.TechtreeNode
            {
                techID = "Saw",
                unlocked = true,
                researchTime = 2,
                researchCosts = { new Techtree.TechtreeNode.ResearchCost { techtreeResource = wood, costs = 5 } },
            }));
            var xp = Node<AddXP>(n => { n.progression = hero; n.xpPoints = 15; });
            var research = Node<StartResearch>(n => { n.techtreeManager = Asset<TechtreeManager>("Manager"); n.techtree = tree; n.nodeID = "Saw"; n.outputs.Add(xp); });
            var graph = ScriptableObject.CreateInstance<TechtreeGraph>();
            graph.nodes.AddRange(new NodeData[] { research, xp });
            StartGame();
            var runtimeWood = (TechtreeResources)wood.runtimeClone;
            var saw = ((Techtree)tree.runtimeClone).GetTechNode("Saw");

            // Pays 7 - 5 = 2 wood, then runs the AddXP output for 15 XP.
            graph.ExecuteGraph();
            Assert.Equal(2, runtimeWood.value);
            Assert.Equal(15, hero.GetCurrentXP());
            Engine.RunSeconds(1);
            // Not enough wood left: the second start is refused and pays nothing.
            graph.ExecuteGraph();
            Assert.Equal(2, runtimeWood.value);
            Assert.False(saw.researched);
            // 1 + 1.1 = 2.1 seconds have now passed since the first start, which is past the
            // 2-second research time.
            Engine.RunSeconds(1.1f);

            Assert.True(saw.researched);
            // Completion lands on the runtime clone only, and the initial tree asset keeps its
            // node unresearched.
            Assert.False(tree.GetTechNode("Saw").researched);
        }

        [Fact]
        public void ButtonOnExitRunsItsOutputWhenThePointerLeavesTheButton()
        {
            var hero = Progression();
            var button = new GameObject("Button", typeof(Button));
            var xp = Node<AddXP>(n => { n.progression = hero; n.xpPoints = 10; });
            var exit = Node<ButtonOnExit>(n =>
            {
                // The node finds the button through the exposed reference's default value.
                n.button = new SceneComponent { reference = new ExposedReference<Object> { defaultValue = button } };
                n.outputs.Add(xp);
            });
            var graph = ScriptableObject.CreateInstance<GraphData>();
            graph.nodes.AddRange(new NodeData[] { exit, xp });
            StartGame();

            // Running the graph only arms the exit node, and no XP is given until the pointer
            // leaves.
            graph.ExecuteGraph();
            Assert.Equal(0, hero.GetCurrentXP());
            ExecuteEvents.Execute(button, new PointerEventData(null), ExecuteEvents.pointerExitHandler);

            Assert.Equal(10, hero.GetCurrentXP());
        }
    }
}
