/*
 * Checks adventure map generation over twenty maps built from one config with six layers and a
 * start and pre-boss layer of one to three nodes each. For every map, the start and end must be
 * single, all nodes must be linked forward and backward, and the progress value must run from 0 to
 * 1.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Model;
using MyBox;
using UnityEngine;
using Xunit;

namespace Game.Tests.Talnenix.World
{
    public class MapTests : EngineTest
    {
        [Fact]
        public void An_adventure_map_leads_from_one_start_through_every_layer_to_one_end_with_every_node_on_a_path()
        {
            var config = ScriptableObject.CreateInstance<AdventureModeMapConfig>();
            (config.numberOfStartingNodes, config.numberOfPreBossNodes) = (new MinMaxInt { Min = 1, Max = 3 }, new MinMaxInt { Min = 1, Max = 3 });
            config.layers = Enumerable.Range(0, 6).Select(_ => new AdventureModeMapLayer { nodesApartDistance = 10, distanceFromPreviousLayer = new MinMaxFloat { Min = 5, Max = 10 } }).ToList();

            // The map is generated twenty times because the node counts and distances come from
            // ranges.
            for (int run = 0; run < 20; run++)
            {
                var map = config.GenerateAdventureModeMap();
                var start = map.nodes.First();
                var end = map.nodes.Last();
                Assert.True(start.isStartingPoint && end.isLastPoint);
                // The asserts read id / 3 as the layer index, so the start must be in layer 0 and
                // the end in layer 5, the last of the six.
                Assert.Equal((0, 5), (start.id / 3, end.id / 3));
                Assert.All(map.nodes, n =>
                {
                    Assert.True(n == end || n.nextNodes.Count > 0);
                    Assert.True(n == start || n.prevNodes.Count > 0);
                    // Each link leads to the next layer only, never back or past it.
                    Assert.All(n.nextNodes, next => Assert.Equal(n.id / 3 + 1, next / 3));
                });
                Assert.Equal((0f, 1f), (map.ProgressToEnd(start.id), map.ProgressToEnd(end.id)));
            }
        }
    }
}
