/*
 * Tests for the hero's skill system, built on HeroTest's hero, prefab and engine helpers. Each
 * fact first sets up default skills, loot data, abilities, prefab components or enemy types, and
 * only then calls Enter, because the spawned hero is built from that setup. It then advances the
 * engine with Step, RunSeconds or RunUntil and checks the skill handler's equipped list, live
 * bullets, enemy health, animator parameters and hero stats. SkillBullets, CastData and Upgrade
 * are small builders shared by several facts.
 */
using System.Collections.Generic;
using System.Linq;
using Dradaria.SpriteAnimators;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using MoreMountains.TopDownEngine;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Talnenix.Hero
{
    public class HeroSkillTests : HeroTest
    {
        [Fact]
        public void Default_skills_go_on_at_spawn_and_equipping_replaces_a_type_in_its_slot_adds_a_new_one_or_combines_a_recipe()
        {
            // Archer and archer2 share a type, so equipping archer2 later replaces archer in its
            // slot. Cleric's Casting action puts its instance under the casting attachment rather
            // than the normal one.
            var archer = SkillData<HeroSkill>(HeroSkillType.Archer);
            var archer2 = SkillData<HeroSkill>(HeroSkillType.Archer, 2);
            var cleric = SkillData<HeroSkill>(HeroSkillType.Cleric, action: SkillActionType.Casting);
            var starcaller = SkillData<HeroSkill>(HeroSkillType.Starcaller);
            heroSO.defaultSkills.AddRange(new[] { archer, archer2 });
            var loot = ScriptableObject.CreateInstance<SkillLootSO>();
            // Empty loot lists leave only the composite recipe as behaviour, so no random drop or
            // forbidden entry affects the equips.
            loot.WeightedSkillLoots = new List<WeightedSkillLootItem>();
            // Once both Archer and Cleric are equipped, equipping starcaller consumes both and
            // leaves starcaller as the only skill, as the third stage asserts.
            loot.CompositeRecipes = new List<SkillCompositeRecipe> { new SkillCompositeRecipe(new List<HeroSkillType> { HeroSkillType.Archer, HeroSkillType.Cleric }, 0, starcaller) };
            loot.ForbiddenForLoots = new List<SkillBaseSO>();
            HeroSkillLootManager.Instance.NormalLootSO = loot;
            var updates = new List<string>();
            // Records the asset name of each skill announced by the handler update event. It is
            // cleared after spawn, so only the explicit equips below are counted.
            SkillHandlerUpdateEvent.Register((skill, equipped) => updates.Add(skill.name));
            Enter();
            var handler = Hero.skillHandler;
            // Only the level 1 default goes on.
            var first = handler.equippedSkills.Single();
            Assert.Same(archer, first.skillSo);
            Assert.Same(handler.normalSkillAttachment, first.transform.parent);

            updates.Clear();
            HeroSkillLootManager.Instance.EquipSkill(Hero, cleric);
            HeroSkillLootManager.Instance.EquipSkill(Hero, archer2);
            // One step lets the replaced instance's destruction complete before the list and the
            // destroyed-object check are read.
            Engine.Step();
            // Archer2 keeps index 0 because it takes the old archer's place, and the new cleric
            // type is appended after it.
            Assert.Equal(new SkillBaseSO[] { archer2, cleric }, handler.equippedSkills.Select(s => s.skillSo));
            Assert.Same(handler.castingSkillAttachment, handler.equippedSkills[1].transform.parent);
            // Unity's overloaded == returns true for a destroyed object, so this shows the
            // replaced level-1 instance was destroyed and not only removed from the list.
            Assert.True(first == null);

            HeroSkillLootManager.Instance.EquipSkill(Hero, starcaller);
            Engine.Step();
            Assert.Same(starcaller, handler.equippedSkills.Single().skillSo);
            // There is one announcement per equip call, in call order. The starcaller equip counts
            // once even though it removes two skills.
            Assert.Equal(new[] { "Cleric_lv1", "Archer_lv2", "Starcaller_lv1" }, updates);

            // Dying takes off and destroys every skill, while the body stays for its death.
            HeroSkillLootManager.Instance.EquipSkill(Hero, archer2);
            Engine.Step();
            Assert.Equal(2, handler.equippedSkills.Count);
            // A one-second delay keeps the hero object alive after Kill, so the empty checks show
            // that death alone clears the skills.
            Hero.CharacterHealth.DelayBeforeDestruction = 1f;
            Hero.CharacterHealth.Kill();
            Engine.Step();
            Assert.Empty(handler.equippedSkills);
            // FindObjectsOfType skips destroyed objects, so an empty result means no skill
            // instance survives anywhere, not just in the handler's list.
            Assert.Empty(Object.FindObjectsOfType<HeroSkill>());
        }
    
        /// <summary>The live bullets the hero's skills have shot.</summary>
        static List<Bullet> SkillBullets() => Object.FindObjectsOfType<Bullet>().Where(b => b.FromSkill != null).ToList();

        [Fact]
        public void An_equipped_skill_shoots_the_nearest_enemy_in_range_each_cooldown_with_the_heros_attack()
        {
            heroSO.defaultSkills.Add(SkillData<HeroSkill>(HeroSkillType.Archer));
            var bat = Enemy("Bat");
            Enter();
            // From the origin the bats lie 150, 50 and about 301.5 away. The one at (30, 40) is
            // nearest, and its unit direction (0.6, 0.8) is what the last assertion checks.
            foreach (var position in new[] { new Vector2(-150, 0), new Vector2(30, 40), new Vector2(30, 300) })
                DungeonManager.Instance.SpawnEnemy(bat.initialGuid, position, 0, false);

            Engine.RunSeconds(2);

            // A cooldown of 1 s sped up 1.3 times: shots at the start, after about 0.77 s and 1.54 s.
            var bullets = SkillBullets();
            Assert.Equal(3, bullets.Count);
            // 30 is the hero's attack of 20 at weight 1 plus 10, the same sum the later facts
            // write out.
            Assert.All(bullets, b => Assert.Equal(30f, b.BaseDamageAmount));
            // A dot product in [0.999, 1.001] between two unit vectors means each bullet's right
            // axis points at the nearest bat within a small angle.
            Assert.All(bullets, b => Assert.InRange(Vector2.Dot(b.transform.right, new Vector2(0.6f, 0.8f)), 0.999f, 1.001f));
        }
    
        /// <summary>A casting skill whose prefab carries its cast bar.</summary>
        static SkillSO CastData()
        {
            // Uses HeroCastSkill so the skill charges before firing instead of shooting on
            // cooldown.
            var cast = SkillData<HeroCastSkill>(HeroSkillType.Cleric, action: SkillActionType.Casting);
            var go = new GameObject("Bar", typeof(SpriteRenderer));
            // The bar is parented under the skill prefab, so every spawned instance of the skill
            // carries its own copy.
            go.transform.SetParent(cast.skillPrefab.transform, false);
            var bar = go.AddComponent<CastSkillProgressBar>();
            (bar.foreground, bar.background, bar.maximumHeight) = (go.GetComponent<SpriteRenderer>(), go.GetComponent<SpriteRenderer>(), 10);
            // Registering the bar as the skill's HUD lets tests reach it through
            // skill.SkillIconHUD.
            cast.skillPrefab.SkillIconHUD = bar;
            return cast;
        }

        [Fact]
        public void A_cast_skill_fills_its_bar_only_while_an_enemy_is_near_then_fires_its_pattern_shots_count_times()
        {
            var cast = CastData();
            // Two shots means one completed cast fires the pattern twice, which gives the two
            // bullets at the end.
            cast.shotsCount = 2;
            heroSO.defaultSkills.Add(cast);
            var bat = Enemy("Bat");
            Enter();
            var skill = Hero.skillHandler.equippedSkills.Single();
            // With no enemy present for a whole second, the cast never starts filling.
            Engine.RunSeconds(1);
            Assert.Equal(0f, skill.skillProgress);

            Spawn(bat, new Vector2(50, 0));
            Engine.RunSeconds(0.4f);
            // The bounds are loose on purpose: they only show partial progress after 0.4 s near
            // the bat.
            Assert.InRange(skill.skillProgress, 0.4f, 0.8f);
            // The bar height follows progress times maximumHeight, 10 here, to three decimals.
            Assert.Equal(skill.skillProgress * 10, skill.SkillIconHUD.foreground.size.y, 3);
            Assert.Empty(SkillBullets());
            Engine.RunSeconds(0.5f);
            // 0.9 s after the bat appeared the cast has completed and fired once per shotsCount.
            Assert.Equal(2, SkillBullets().Count);
        }
    
        [Fact]
        public void A_casting_skill_drives_the_heros_casting_animation_from_its_start_through_its_loop_to_its_end()
        {
            heroSO.defaultSkills.Add(CastData());
            // The Animator goes on the prefab before Enter so the spawned hero has one whose
            // parameters can be read.
            prefab.AddComponent<Animator>();
            // The clip length of 4 is the divisor that turns the cast's time offsets into
            // normalised animator values.
            prefab.GetComponent<HeroSkillHandler>().CastingAnimationClip = new AnimationClip { length = 4 };
            var bat = Enemy("Bat");
            Enter();
            var animator = Hero.GetComponent<Animator>();
            Spawn(bat, new Vector2(50, 0));

            // The clip's offsets normalised by its 4 s: start 0, loop 0.52 s, end 2 s. The first cast has begun.
            Assert.True(animator.GetBool("Casting"));
            Assert.Equal(0f, animator.GetFloat("CastingLoopOffset"));
            // RunUntil reports whether the condition became true within the given number of steps,
            // and Assert.True fails the test if it did not.
            Assert.True(Engine.RunUntil(() => !animator.GetBool("Casting"), 120));
            // When a cast ends, the offset jumps to the end point: 2 s / 4 = 0.5.
            Assert.Equal(0.5f, animator.GetFloat("CastingLoopOffset"));
            Engine.Step();
            // The offset is not reset on the step after casting stops, so it still reads the end
            // value.
            Assert.Equal(0.5f, animator.GetFloat("CastingLoopOffset"));
            // The next cast: its start plays for 0.52 s before the loop.
            Assert.True(Engine.RunUntil(() => animator.GetBool("Casting"), 60));
            Assert.Equal(0f, animator.GetFloat("CastingLoopOffset"));
            // 0.4 s is shorter than the 0.52 s start section, so the offset stays at the start
            // value of 0.
            Engine.RunSeconds(0.4f);
            Assert.Equal(0f, animator.GetFloat("CastingLoopOffset"));
            Assert.True(Engine.RunUntil(() => animator.GetFloat("CastingLoopOffset") > 0.1f, 30));
            // On entering the loop the offset becomes 0.52 / 4 = 0.13.
            Assert.Equal(0.13f, animator.GetFloat("CastingLoopOffset"), 3);
            // Loop progress is also normalised by the 4 s clip, so on the first loop frame it
            // equals one frame's delta time divided by 4.
            Assert.Equal(Time.deltaTime / 4, animator.GetFloat("CastingLoopProgress"), 4);
        }
    
        [Fact]
        public void A_laser_skill_locks_a_beam_on_the_nearest_enemy_and_burns_it_once_each_damage_interval()
        {
            var laser = SkillData<HeroLaserSkill>(HeroSkillType.Occultist);
            var beam = Engine.NewPrefab("Laser", typeof(AudioSource), typeof(Laser)).GetComponent<Laser>();
            // Each beam part is a child SpriteAnimator on its own sprite object under the beam
            // prefab.
            SpriteAnimator Part(string name)
            {
                var part = new GameObject(name, typeof(SpriteRenderer));
                part.transform.SetParent(beam.transform, false);
                return part.AddComponent<SpriteAnimator>();
            }
            (beam.LaserStart, beam.LaserMiddle, beam.LaserEnd, beam.OnFiringSFX) = (Part("Start"), Part("Middle"), Part("End"), beam.GetComponent<AudioSource>());
            ((HeroLaserSkill)laser.skillPrefab).LaserPrefab = beam;
            heroSO.defaultSkills.Add(laser);
            var ghost = Fighter("Ghost");
            Enter();
            // The ghost's health starts at 100, so the first hit of 30 leaves 70.
            var health = Spawn(ghost, new Vector2(50, 0)).GetComponent<MoreMountains.TopDownEngine.Health>();

            // The beam's end closes on the enemy before the first hit of 20 × 1 + 10.
            Assert.True(Engine.RunUntil(() => health.CurrentHealth < 100, 60));
            Assert.Equal(70f, health.CurrentHealth);
            var end = Hero.GetComponentInChildren<Laser>().LaserEnd.transform.position;
            // The beam's end sits within 16 units of the ghost by the time the first hit lands.
            Assert.InRange(Vector2.Distance(end, health.transform.position), 0f, 16f);
            Engine.RunSeconds(0.2f);
            // No second hit lands 0.2 s after the first, but one does by 0.3 s, which bounds the
            // damage interval.
            Assert.Equal(70f, health.CurrentHealth);
            Engine.RunSeconds(0.1f);
            Assert.Equal(40f, health.CurrentHealth);
        }
    
        [Fact]
        public void A_sniping_skill_marks_one_enemy_per_origin_and_hits_them_together_shots_count_times_each_cooldown()
        {
            var sniping = SkillData<HeroSnipingSkill>(HeroSkillType.Archer);
            // Two shots give the two volleys whose damage is checked below.
            sniping.shotsCount = 2;
            var sequence = sniping.sequences[0];
            // A 0.1 s activation time spaces the two volleys apart.
            sequence.activationTime = 0.1f;
            // Two origin sets allow at most two marked enemies.
            sequence.bulletOriginColletion = new[] { new BulletOriginSet(), new BulletOriginSet() };
            ((HeroSnipingSkill)sniping.skillPrefab).clips = new AudioClip[1];
            heroSO.defaultSkills.Add(sniping);
            var ghost = Fighter("Ghost");
            Enter();
            var near = Spawn(ghost, new Vector2(50, 0)).GetComponent<MoreMountains.TopDownEngine.Health>();
            var far = Spawn(ghost, new Vector2(-120, 0)).GetComponent<MoreMountains.TopDownEngine.Health>();
            // With only two origins, this third ghost, the farthest at 300, is not one of the two
            // marked.
            Spawn(ghost, new Vector2(0, 300));

            // After a cooldown of 1 s, two volleys 0.1 s apart of 20 × 1 + 10 on both marked enemies.
            Assert.True(Engine.RunUntil(() => near.CurrentHealth < 100, 90));
            // Both marked ghosts lose 30 on the same frame, showing they are hit together.
            Assert.Equal(new[] { 70f, 70f }, new[] { near.CurrentHealth, far.CurrentHealth });
            Engine.RunSeconds(0.15f);
            // 0.15 s covers the second volley 0.1 s after the first, taking both to 40.
            Assert.Equal(new[] { 40f, 40f }, new[] { near.CurrentHealth, far.CurrentHealth });
            Engine.RunSeconds(0.6f);
            // 0.6 s more is still inside the one-second cooldown, so no third hit lands.
            Assert.Equal(40f, near.CurrentHealth);
        }
    
        [Fact]
        public void A_transform_skill_charges_then_swaps_to_its_transformed_skill_with_bonus_speed_and_armour_for_its_duration()
        {
            var claw = SkillData<HeroSkill>(HeroSkillType.Merchant);
            var bear = ScriptableObject.CreateInstance<TransformSkillSO>();
            (bear.name, bear.type, bear.actionType, bear.tags, bear.skillUpgrades) = ("Bear", HeroSkillType.Merchant, SkillActionType.Normal, new string[0], new BaseSkillUpgrade[0]);
            // Sharing claw's stats container gives both forms the same stat records.
            bear.statsContainer = claw.statsContainer;
            // Reuses CastData's prefab for its progress bar and adds the transform component
            // beside the cast one.
            bear.skillPrefab = CastData().skillPrefab.gameObject.AddComponent<HeroTransformSkill>();
            bear.skillPrefab.SkillIconHUD = bear.skillPrefab.GetComponentInChildren<CastSkillProgressBar>(true);
            // DestroyImmediate removes the HeroCastSkill in this call, so the prefab keeps the
            // transform skill as its only skill component.
            Object.DestroyImmediate(bear.skillPrefab.GetComponent<HeroCastSkill>());
            (bear.TransformedSkill, bear.TransformDurationKey, bear.AdditionalMovementKey, bear.AdditionalArmourKey) = (claw, "BearTime", "BearSpeed", "BearArmour");
            bear.TransformFeedback = bear.DetransformFeedback = Engine.NewPrefab("Puff", typeof(MoreMountains.Feedbacks.MMF_Player)).GetComponent<MoreMountains.Feedbacks.MMF_Player>();
            heroSO.defaultSkills.Add(bear);
            var ghost = Enemy("Ghost");
            // BearTime 2 gives 2 s transformed, BearSpeed 3 adds to the base 6, and BearArmour 1
            // doubles the base armour of 10.
            Abilities(new HeroAbility { Id = "BearTime", EffectValue = 2 }, new HeroAbility { Id = "BearSpeed", EffectValue = 3 }, new HeroAbility { Id = "BearArmour", EffectValue = 1 });
            Enter();
            var skill = Hero.skillHandler.equippedSkills.Single();
            var armour = Hero.GetComponent<DamageResistance>();

            // Charging 1 s (only the transformed skill shoots), then 2 s transformed: armour 10 × (1 + 1), speed 6 + 3.
            Engine.RunSeconds(0.9f);
            Assert.Same(bear, skill.skillSo);
            Engine.RunSeconds(0.2f);
            // The swap happens between 0.9 s and 1.1 s, and the same instance now holds claw's
            // asset.
            Assert.Same(claw, skill.skillSo);
            Assert.Equal(20f, armour.FlatDamageReduction);
            Assert.Equal(9f, Hero.GetMovement());
            // The ghost is spawned only after the swap, so the bullets that follow come from the
            // transformed claw skill.
            Spawn(ghost, new Vector2(50, 0));
            Engine.RunSeconds(1f);
            Assert.NotEmpty(SkillBullets());
            Engine.RunSeconds(1f);
            // After the 2 s duration the instance reverts to bear, and armour and speed return to
            // their base values.
            Assert.Same(bear, skill.skillSo);
            Assert.Equal(10f, armour.FlatDamageReduction);
            Assert.Equal(6f, Hero.GetMovement());
        }
    
        [Fact]
        public void A_summoned_companion_follows_the_hero_and_each_cooldown_plays_a_copy_of_an_equipped_skill_at_the_nearest_enemy()
        {
            // The hero's own skill plays its two sequences once, 0.5 s apart, then rests; the companion's copy plays them
            // each 2 s.
            var archer = SkillData<HeroSkill>(HeroSkillType.Archer, cooldown: 100);
            // The second sequence reuses the first one's origins and fires 0.5 s later. The
            // cooldown of 100 keeps the hero's own copy from repeating during the test.
            archer.sequences = new[] { archer.sequences[0], new RequestWeaponShotSequence { activationTime = 0.5f, bulletOriginColletion = archer.sequences[0].bulletOriginColletion } };
            heroSO.defaultSkills.Add(archer);
            var pet = Engine.NewPrefab("Pet", typeof(SpriteRenderer), typeof(SpriteAnimator), typeof(SummonActor), typeof(SummonAbility), typeof(SummonMovement)).GetComponent<SummonActor>();
            (pet.AbilityId, pet.Animator) = ("Pet", pet.GetComponent<SpriteAnimator>());
            // Copies played by the companion attach to the pet's own transform.
            pet.GetComponent<SummonAbility>().NormalSkillAttachment = pet.transform;
            var summoner = prefab.AddComponent<SummonHandler>();
            (summoner.ObjectToSummon, summoner.MinMaxRangeOfSummon) = (pet, new Vector2(5, 8));
            Abilities(new HeroAbility { Id = "Pet", EffectValue = 2 });
            var bat = Enemy("Bat");
            Enter();
            var companion = Object.FindObjectOfType<SummonActor>();
            // The summoned companion records the spawned hero as its owner.
            Assert.Same(Hero, companion.Owner);
            Spawn(bat, new Vector2(50, 0));

            Engine.RunSeconds(1.5f);
            // After 1.5 s the companion stays within 2.5 units of the hero.
            Assert.InRange(Vector2.Distance(companion.transform.position, Hero.transform.position), 0f, 2.5f);
            // Two skill bullets means the hero's own two sequences have fired once each.
            Assert.Equal(2, SkillBullets().Count);
            Engine.RunSeconds(1.2f);
            // This counts every Bullet, not only those with a skill source. By 2.7 s the
            // companion's copy has added two more.
            Assert.Equal(4, Object.FindObjectsOfType<Bullet>().Length);
            // Exactly one HeroSkill is alive after both have played, so the companion's copy does
            // not leave a second skill object behind.
            Assert.Single(Object.FindObjectsOfType<HeroSkill>());
        }
    
        [Fact]
        public void Every_second_kill_starts_shiros_wave_whose_hit_strikes_the_enemies_in_its_radius_with_the_heros_attack()
        {
            // The Wave object sits under the hero prefab with the handler and its animator beneath
            // it, so the spawned hero carries the same chain.
            var waveObject = new GameObject("Wave");
            waveObject.transform.SetParent(prefab.transform, false);
            var handlerObject = new GameObject("Handler", typeof(Animator));
            handlerObject.transform.SetParent(waveObject.transform, false);
            var wave = handlerObject.AddComponent<ShiroWaveAbilityHandler>();
            (wave.AbilityId, wave.WaveAnimator) = ("Wave", handlerObject.GetComponent<Animator>());
            // The wave triggers after 2 kills, hits within radius 60, multiplies attack by 1.5 and
            // scales the Wave object by 2.
            Abilities(new HeroAbility { Id = "Wave", TriggerType = AbilityTriggerType.KillCountReached, TriggerConditionValue = 2, EffectValue = 60, Value = 1.5f, Scale = 2 });
            var bat = Enemy("Bat");
            bat.healthValue = 100;
            Enter(_ => wave.MMF_SoundFeedback = new GameObject("Sound").AddComponent<MoreMountains.Feedbacks.MMF_Player>());
            // The two victims are killed to reach the count. The bat at 40 is inside the radius of
            // 60 and the one at 100 is outside it.
            var victims = new[] { Spawn(bat, new Vector2(10, 0)), Spawn(bat, new Vector2(0, 20)) };
            var near = Spawn(bat, new Vector2(40, 0));
            var far = Spawn(bat, new Vector2(100, 0));
            // Reads the handler from the spawned hero, not the prefab's wave component.
            var animator = Hero.GetComponentInChildren<ShiroWaveAbilityHandler>().WaveAnimator;
            Assert.Equal(new Vector3(2, 2, 2), Hero.transform.Find("Wave").localScale);

            victims[0].Death(new RequestDeathEnemy(victims[0].Id));
            // One kill is below the trigger count of 2, so Apply is not yet set.
            Assert.False(animator.GetBool("Apply"));
            victims[1].Death(new RequestDeathEnemy(victims[1].Id));
            Assert.True(animator.GetBool("Apply"));

            // The wave animation's event hits: 20 × 1.5 within 60 of the hero.
            Hero.GetComponentInChildren<ShiroWaveAbilityHandler>().ActiveAbility();
            Assert.True(EnemyManager.Instance.TryGetEnemy(near.Id, out var hit));
            // 100 − 20 × 1.5 = 70 for the bat inside the radius. The one outside keeps its full
            // 100.
            Assert.Equal(70f, hit.Health);
            Assert.True(EnemyManager.Instance.TryGetEnemy(far.Id, out var missed));
            Assert.Equal(100f, missed.Health);
        }
    
        /// <summary>
        /// Creates an upgrade asset that applies once the skill reaches requiredLevel, with its
        /// effect amount in Value.
        /// </summary>
        static T Upgrade<T>(int requiredLevel, float value) where T : BaseSkillUpgrade
        {
            var upgrade = ScriptableObject.CreateInstance<T>();
            (upgrade.RequiredUpgradeCount, upgrade.Value) = (requiredLevel, value);
            return upgrade;
        }

        [Fact]
        public void Upgrades_unlocked_by_the_skills_level_raise_its_weight_fan_out_extra_bullets_and_make_them_pierce()
        {
            var archer = SkillData<HeroSkill>(HeroSkillType.Archer);
            // The origin at (10, 0), with bullets aimed from weapon to origin, points the base
            // shot along +x, so the fan is centred on 0°.
            archer.spawnOrigins[0] = new BulletSpawnOrigin { position = new Vector2(10, 0), isBulletDirectionWeaponToOrigin = true };
            // Two extra projectiles spread over 90° give the three bullets at −45°, 0° and 45°.
            var fan = Upgrade<SkillAdditionalProjectileUpgrade>(1, 2);
            (fan.ModifierId, fan.MaxAngleWhenAdditionalProjectile) = ("fan", 90);
            var pierce = Upgrade<SkillAdditionalPierceUpgrade>(1, 1);
            pierce.ModifierId = "pierce";
            // The weight upgrade needs level 0 and makes the damage 20 × 2 + 10 = 50. The cooldown
            // upgrade needs level 5 and stays locked.
            archer.skillUpgrades = new BaseSkillUpgrade[] { fan, Upgrade<SkillAttackPowerWeightUpgrade>(0, 2), pierce, Upgrade<SkillCooldownUpgrade>(5, 0.1f) };
            heroSO.defaultSkills.Add(archer);
            var unlocks = ScriptableObject.CreateInstance<global::Welnoria.DataLibrary>();
            var unlock = ScriptableObject.CreateInstance<SkillUnlockData>();
            (unlock.HeroSkillType, unlock.Level) = (HeroSkillType.Archer, 1);
            // This unlock raises the Archer skill to level 1, which enables the fan and pierce
            // upgrades but not the cooldown one.
            unlocks.AddInitialDataObject(unlock);
            HeroSkillLootManager.Instance.unlockSkillDataLibrary = unlocks;
            var bat = Enemy("Bat");
            Enter();
            Spawn(bat, new Vector2(50, 0));
            Engine.RunSeconds(0.2f);

            // Level 1 unlocks all but the cooldown: 3 bullets fanned over 90°, each of 20 × 2 + 10, piercing once more.
            var bullets = SkillBullets();
            Assert.Equal(3, bullets.Count);
            Assert.All(bullets, b => Assert.Equal((50f, 1), (b.BaseDamageAmount, b.AdditionalPierce)));
            Assert.Equal(new[] { -45f, 0f, 45f }, bullets.Select(b => Mathf.Round(Mathf.Atan2(b.transform.right.y, b.transform.right.x) * Mathf.Rad2Deg)).OrderBy(a => a));
            // Cooldown still reads 1 because its upgrade needs level 5.
            Assert.Equal(1f, bullets[0].FromSkill.SkillStats.Records[TALNENIX.Common.Constant.SkillStat.COOL_TIME_DEF_ID].GetValue());
        }
    }
}
