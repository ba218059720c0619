/*
 * Tests loot from drop to pickup in an arena: EXP dropped by a dead enemy, items rolled from the
 * dungeon's loot tables, chests with their coin piles, the magnet pickup and item-spawning
 * enhancements. Each test builds its drops with the small helpers below, advances the engine by
 * steps or seconds, and then reads what is left in the scene, the hero's stats and the data
 * libraries. The hero stands near the origin, so a drop at 60 counts as near and one at 400 or 500
 * as far.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using Dradaria.SpriteAnimators;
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
        public void EXP_in_the_heros_magnet_range_flies_to_it_and_counts_for_the_dungeon_and_the_player_while_far_drops_stay_hidden()
        {
            var dungeon = Arena();
            // Records each amount the dungeon announces, so the test can show the far drop never
            // counted.
            var gained = new List<float>();
            dungeon.OnDungeonExp.Subscribe(gained.Add);
            // 60 units from the hero is inside the magnet range and 500 is outside it.
            DropExp(20, new Vector2(60, 0));
            DropExp(5, new Vector2(500, 0));

            // After half a second both drops have spawned, but neither has been collected yet.
            Engine.RunSeconds(0.5f);
            var drops = Drops<PickableEXP>();
            Assert.Equal(2, drops.Count);
            var far = drops.Single(d => d.Amount == 5);
            // The far drop stays in the scene with its renderer forced off, while the near one is
            // drawn.
            Assert.True(far.GetComponent<Renderer>().forceRenderingOff);
            Assert.False(drops.Single(d => d.Amount == 20).GetComponent<Renderer>().forceRenderingOff);
            // This brings the total to two seconds, which is enough for the near drop to fly in
            // and be picked up.
            Engine.RunSeconds(1.5f);

            // Only the near drop's 20 reached the dungeon, and it was announced once.
            Assert.Equal(new[] { 20f }, gained);
            // The same 20 EXP gives the player 2 XP at the default conversion.
            Assert.Equal(2, PlayerManager.Instance.GetHeroStatsData(HeroType.Yuri).CurrentXP);
            // The far drop is still the only one left and has not moved toward the hero.
            Assert.Equal(new[] { far }, Drops<PickableEXP>());
            Assert.Equal(new Vector3(500, 0), far.transform.position);
        }

        [Fact]
        public void Picked_up_EXP_counts_for_the_player_at_the_rate_its_level_has_on_the_conversion_curve()
        {
            Arena();
            // Replaces the conversion curve with a straight line from 0 at time 0 to 2 at time 1,
            // with both tangents 2, so its value is twice the time.
            Set(TALNENIXConfigManager.Instance.DungeonGlobalConfig, "playerExpConversionRateByLevelCurve", new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 2, 2, 2)));
            PlayerManager.Instance.GetHeroStatsData(HeroType.Yuri).SetCurrentLevel(5);
            // 70 EXP is dropped inside the magnet range, so it is collected within the two
            // seconds.
            DropExp(70, new Vector2(60, 0));

            Engine.RunSeconds(2);
            // Level 5 of 10 is 1 on the curve, which halves the base rate of 0.1: 3.5 points, 3 of them whole.
            Assert.Equal(3, PlayerManager.Instance.GetHeroStatsData(HeroType.Yuri).CurrentXP);
        }

        [Fact]
        public void Picked_artifacts_and_equipment_from_the_dungeons_tables_join_both_libraries_and_a_heal_pack_heals()
        {
            // The only artifact is Rare and has a 1x1 icon, so the icon the relic shows can be
            // checked against it.
            var ring = ScriptableObject.CreateInstance<ArtifactData>().With(a => (a.rarity, a.icon) = (RarityType.Rare, Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)));
            var rings = ScriptableObject.CreateInstance<ArtifactBaseLootTableData>();
            // The rarity table holds one Rare entry of weight 1, so every roll picks Rare and
            // lands on the ring.
            rings.lootTable = new ArtifactRarityLootTable { ObjectsToLoot = new() { new ArtifactRarityLoot { Loot = RarityType.Rare, Weight = 1 } } };
            var sword = ScriptableObject.CreateInstance<EquipmentData>();
            var swords = ScriptableObject.CreateInstance<EquipmentBaseLootTableData>();
            // One sword of weight 1 is the only base, and its rarity table lets it roll only
            // Legendary.
            swords.lootTable = new EquipmentBaseLootTable { ObjectsToLoot = new() { new EquipmentBaseLoot { Loot = sword, Weight = 1 } } };
            swords.rarityLoot = ScriptableObject.CreateInstance<EquipmentRarityLootTableData>();
            swords.rarityLoot.lootTable = new EquipmentRarityLootTable { ObjectsToLoot = new() { new EquipmentRarityLoot { Loot = RarityType.Legendary, Weight = 1 } } };
            // The four assets become initial data objects of the shared library before the arena
            // is built.
            foreach (var data in new global::Welnoria.DataObject[] { ring, rings, sword, swords }) library.AddInitialDataObject(data);
            // Items are made by the creators, not given at the start.
            library.data.GetList(typeof(EquipmentData), false).runtimeSerialization = false;
            // Artifacts get the same treatment as equipment, so any runtime object of either type
            // must come from a pickup.
            library.data.GetList(typeof(ArtifactData), false).runtimeSerialization = false;
            // The map config points its artifact and equipment tables at the ones built above.
            Arena(config => Set(Set(config.Map, "artifactLootTable", rings), "equipmentLootTable", swords));
            var relic = Object.Instantiate(Engine.NewPrefab("Relic", typeof(SpriteRenderer), typeof(PickableArtifact))).GetComponent<PickableArtifact>();
            // Wires the relic's private icon field to its own SpriteRenderer before OnDraw rolls
            // an artifact and shows its icon.
            Set(relic, "_icon", relic.GetComponent<SpriteRenderer>());
            relic.OnDraw();
            var gear = new GameObject("Gear").AddComponent<PickableEquipment>();
            var heal = new GameObject("Heal").AddComponent<PickableHealPack>();
            heal.healthToGive = 30;
            // The hero starts at 50 health, so the 30 from the pack should bring it to 80.
            Hero.CharacterHealth.SetHealth(50);
            Assert.Same(ring.icon, relic.Icon.sprite);

            // As the magnet hands each drop to the hero.
            Assert.True(relic.Pick(Hero) && gear.Pick(Hero) && heal.Pick(Hero));
            // Each picked item must appear both in the shared library and in the hero's save
            // library.
            var heroLibrary = save.GetDataLibrary(TALNENIXDataType.Hero);
            foreach (var lib in new[] { library, heroLibrary })
            {
                // The runtime objects are clones, so they are matched to the source assets through
                // initialGuid.
                Assert.Equal(ring.initialGuid, lib.GetAllRuntimeDataObjectsByType(typeof(ArtifactData)).Single().initialGuid);
                var item = (EquipmentData)lib.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)).Single();
                // The equipment keeps its base sword and carries the rarity its table rolled,
                // Legendary.
                Assert.Equal((sword.initialGuid, RarityType.Legendary), (item.initialGuid, item.rarity));
            }
            Assert.Equal(80f, Hero.CharacterHealth.CurrentHealth);
        }

        /// <summary>A chest prefab whose open feedback plays a two-frame clip at 10 frames a second, holding 23 coins.</summary>
        static LootChest Chest(GameObject coin)
        {
            var chest = Engine.NewPrefab("Chest", typeof(SpriteAnimator), typeof(LootChest)).GetComponent<LootChest>();
            // Two frames at 10 frames a second make the Open clip last 0.2 seconds.
            var frames = Enumerable.Range(0, 2).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToList();
            Set(chest.GetComponent<SpriteAnimator>(), "animationObject", ScriptableObject.CreateInstance<SpriteAnimationObject>().With(a =>
                a.SpriteAnimations.Add(new SpriteAnimation { Name = "Open", Frames = frames, FPS = 10, SpriteAnimationType = SpriteAnimationType.Once })));
            chest.OpenFeedback = chest.gameObject.AddComponent<MMF_Player>();
            // Opening the chest plays the Open clip on the chest's own animator through this
            // feedback.
            chest.OpenFeedback.FeedbacksList.Add(new TALNENIX.MMF_SpriteAnimatorPlayer { Animator = chest.GetComponent<SpriteAnimator>(), ClipName = "Open" });
            chest.lootActor = chest.GetComponent<LootActor>();
            // 23 coins split unevenly into piles, so the remainder gets a smaller pile than the
            // others.
            chest.lootActor.LootItems.Add(new LootItemData { GameObjectToLoot = coin, Quantity = 23 });
            return chest;
        }

        /// <summary>A coin drop showing one of two sizes.</summary>
        static GameObject Coin()
        {
            // Each size gets a child object, and the test later reads which child is active to
            // know the size a pile shows.
            var coin = Engine.NewPrefab("Coin", typeof(PickableStackableDrop));
            foreach (var size in new[] { LootSizeType.Size_1, LootSizeType.Size_2 })
            {
                var look = Engine.NewPrefab(size.ToString());
                look.transform.SetParent(coin.transform);
                coin.GetComponent<PickableStackableDrop>().GameObjectByLootSizes.Add(new PickableStackableDrop.GameObjectByLootSize { Size = size, GameObject = look });
            }
            return coin;
        }

        [Fact]
        public void A_chest_the_hero_comes_near_opens_and_after_its_feedback_drops_its_coins_in_piles_by_size()
        {
            Arena();
            var chest = Chest(Coin());
            var near = Object.Instantiate(chest, new Vector3(50, 0, 0), Quaternion.identity);
            var far = Object.Instantiate(chest, new Vector3(400, 0, 0), Quaternion.identity);

            // A single step opens the chest 50 units away, but no coins have dropped because the
            // open feedback is still playing.
            Engine.Step();
            Assert.True(near.IsOpened);
            Assert.Empty(Drops<PickableStackableDrop>());
            // 0.4 seconds is longer than the 0.2-second clip, so the near chest has finished and
            // dropped its loot.
            Engine.RunSeconds(0.4f);
            Assert.True(near.IsLooted);
            Assert.False(far.IsOpened);
            var piles = Drops<PickableStackableDrop>().OrderByDescending(d => d.Amount).ToList();
            // 23 coins come out as two piles of 10 and one of 3.
            Assert.Equal(new[] { 10f, 10f, 3f }, piles.Select(p => p.Amount));
            // The two piles of 10 show the Size_2 look and the pile of 3 shows Size_1.
            Assert.Equal(new[] { "Size_2", "Size_2", "Size_1" }, piles.Select(p => p.GameObjectByLootSizes.Single(g => g.GameObject.activeSelf).GameObject.name));
        }

        [Fact]
        public void A_magnet_pickup_the_hero_draws_in_pulls_every_drop_to_it_and_opens_every_chest()
        {
            Arena();
            // The chest at 400 and the EXP at -450 are both out of the hero's reach, which the two
            // asserts below confirm.
            var chest = Object.Instantiate(Chest(Coin()), new Vector3(400, 0, 0), Quaternion.identity);
            DropExp(5, new Vector2(-450, 0));
            Engine.RunSeconds(0.5f);
            Assert.False(chest.IsOpened);
            Assert.Single(Drops<PickableEXP>());

            // The magnet is copied from the EXP drop prefab to reuse its Magnetic setup and is
            // placed 60 units away, inside the hero's range.
            var magnet = Object.Instantiate(ExpDrop.gameObject, new Vector3(0, 60, 0), Quaternion.identity);
            // DestroyImmediate removes the EXP pickup at once, so the copy is not also collected
            // as EXP.
            Object.DestroyImmediate(magnet.GetComponent<PickableEXP>());
            magnet.GetComponent<Magnetic>().pickableItem = magnet.AddComponent<PickableMagnetic>();
            Engine.RunSeconds(2.5f);
            // Unity's equality check reports a destroyed object as null, which shows the magnet
            // was consumed on pickup.
            Assert.True(magnet == null);
            // Picking the magnet opened and looted the far chest, and the far EXP drop was drawn
            // in.
            Assert.True(chest.IsLooted);
            Assert.Empty(Drops<PickableEXP>());
        }

        [Fact]
        public void A_chosen_item_enhancement_drops_its_item_around_the_hero()
        {
            Arena();
            var potion = ScriptableObject.CreateInstance<InstanceEnhanceData>();
            (potion.Type, potion.ItemPrefab, potion.ItemSpawnRangeMinMax) = (InstanceEnhanceType.SpawnItem, Engine.NewPrefab("Potion", typeof(PickableHealPack)), new Vector2(20, 30));

            // As the chosen enhancement card applies it.
            new GameObject("Enhances").AddComponent<InstanceEnhanceManager>().ApplyInstanceEnhance(potion);
            Engine.RunSeconds(0.6f);
            var drop = Object.FindObjectsOfType<PickableHealPack>().Single();
            // The item lands between 20 and 30 units from the hero, the spawn range set above,
            // with a 0.1 margin for float rounding.
            Assert.InRange(Vector2.Distance(drop.transform.position, Hero.transform.position), 19.9f, 30.1f);
        }
    }
}
