using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.Feedbacks;
using R3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    public class LootTests : ArenaTest
    {
        /// <summary>Where a dead enemy drops its EXP.</summary>
        static void DropExp(float exp, Vector2 at) => new GameObject("Dead") { transform = { position = at } }.AddComponent<ExpLootActor>().SpawnLoot(exp);

        [Fact]
        public void J31_J32_EXP_in_the_heros_magnet_range_flies_to_it_and_counts_for_the_dungeon_and_the_player_while_far_drops_stay_hidden()
        {
            var dungeon = Arena();
            var gained = new List<float>();
            dungeon.OnDungeonExp.Subscribe(gained.Add);
            DropExp(20, new Vector2(60, 0));
            DropExp(5, new Vector2(500, 0));

            Engine.RunSeconds(0.5f);
            var drops = Drops<PickableEXP>();
            Assert.Equal(2, drops.Count);
            var far = drops.Single(d => d.Amount == 5);
            Assert.True(far.GetComponent<Renderer>().forceRenderingOff);
            Assert.False(drops.Single(d => d.Amount == 20).GetComponent<Renderer>().forceRenderingOff);
            Engine.RunSeconds(1.5f);

            Assert.Equal(new[] { 20f }, gained);
            Assert.Equal(2, PlayerManager.Instance.GetHeroStatsData(HeroType.Yuri).CurrentXP);
            Assert.Equal(new[] { far }, Drops<PickableEXP>());
            Assert.Equal(new Vector3(500, 0), far.transform.position);
        }
    }
}
