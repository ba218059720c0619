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

        [Fact]
        public void J20_An_enemy_walks_to_the_hero_through_the_navigation_systems_and_stands_while_frozen()
        {
            var bat = Fighter("Bat", speed: 100);
            Arena();
            var enemy = Spawn(bat, new Vector2(300, 0));
            // What its detect decision does on seeing the hero.
            enemy.GetComponent<EnemyActor>().CharacterBrain.Target = Hero.transform;

            Engine.RunSeconds(1);
            var x = enemy.transform.position.x;
            Assert.InRange(x, 190f, 215f);
            Assert.Equal(0f, enemy.transform.position.y, 2);
            EnemyManager.Instance.FreezeAllEnemy();
            Engine.RunSeconds(0.5f);
            Assert.Equal(x, enemy.transform.position.x, 1);
            EnemyManager.Instance.UnfreezeAllEnemy();
            Engine.RunSeconds(3);
            Assert.InRange(enemy.transform.position.x, 0f, 5f);
        }
    }
}
