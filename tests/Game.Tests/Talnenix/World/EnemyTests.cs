using System.Linq;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Talnenix.World
{
    public class EnemyTests : ArenaTest
    {
        [Fact]
        public void J18_J19_An_enemy_takes_the_managers_damage_and_at_death_leaves_the_table_drops_its_loot_and_EXP_and_goes()
        {
            var slime = Fighter("Slime", health: 30, exp: 8);
            var coin = Engine.NewPrefab("Coin", typeof(PickableHealPack));
            slime.enemyPrefab.GetComponent<LootActor>().LootItems.Add(new LootItemData { GameObjectToLoot = coin });
            var dungeon = Arena();
            var enemy = Spawn(slime, new Vector2(40, 0));
            var health = enemy.GetComponent<Health>();
            Assert.Equal((30f, 30f), (enemy.MaxHealth.Value, health.CurrentHealth));

            EnemyManager.Instance.DamageEnemy(new RequestDamageEnemy(enemy.Id, 10, Hero.gameObject), true);
            Assert.Equal(20f, health.CurrentHealth);
            Engine.RunSeconds(0.2f);
            EnemyManager.Instance.DamageEnemy(new RequestDamageEnemy(enemy.Id, 25, Hero.gameObject), true);
            Engine.RunSeconds(0.2f);

            Assert.True(enemy == null);
            Assert.Empty(Enemies());
            Assert.Equal(1, dungeon.KillCount);
            Assert.Single(Drops<PickableHealPack>());
            Assert.Equal(8f, Drops<PickableEXP>().Single().Amount);
        }
    }
}
