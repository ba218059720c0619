/*
 * Builds a playable hero for screen tests. Hero first makes sure there is a save manager, then
 * places the config, skill loot, level and character managers as scene objects and lets them wake
 * for one frame. After that it gives each hero asset a fresh prefab and selects the first hero
 * through the character manager. The other helpers make the assets it needs: stat definitions, a
 * linear experience config, skills with their prefabs and stats, weighted loot, and a hero asset.
 */
using System.Collections.Generic;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using UnityEngine;
using UnityEngine.StandIn;
using Welnoria;

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>The hero of a level, as the boot and dungeon scenes and the hero prefab would hold it.</summary>
    public abstract partial class ScreenTest
    {
        /// <summary>
        /// Builds a fresh float selector and assigns it to the definition's "value" field, rather
        /// than changing a selector the definition already holds.
        /// </summary>
        static T Stat<T>(string id, float value) where T : ScriptableObject
        {
            var stat = ScriptableObject.CreateInstance<T>();
            var selector = new StatValueSelector { type = StatValueType.Float };
            selector.SetValue(value);
            Set(stat, "id", id);
            Set(stat, "value", selector);
            return stat;
        }

        /// <summary>Experience needed for a level: 100 per level up to level 10.</summary>
        protected static EXPConfigSO ExpConfig()
        {
            var config = ScriptableObject.CreateInstance<EXPConfigSO>();
            Set(config, "maxXP", 1000L);
            Set(config, "maxLevel", 10);
            // Two keyframes at (0,0) and (1,1), both with tangent 1, make the curve a straight
            // line.
            Set(config, "progressionCurve", new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1)));
            return config;
        }

        /// <summary>A skill of a type and level, with its prefab (a cast skill with its HUD bar, if asked) and stats.</summary>
        protected static SkillBaseSO Skill(HeroSkillType type, int level = 1, bool cast = false)
        {
            var skill = ScriptableObject.CreateInstance<SkillBaseSO>();
            // The name and title key are the type followed by the level, for example "<type>_2" at
            // level 2.
            skill.name = skill.titleKey = $"{type}_{level}";
            skill.type = type;
            skill.level = level;
            skill.icon = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            skill.skillPrefab = (HeroSkill)Engine.NewPrefab(skill.name, cast ? typeof(HeroCastSkill) : typeof(HeroSkill)).GetComponent(typeof(HeroSkill));
            if (cast)
            {
                // A cast skill's prefab also gets a progress bar child named "Bar", with
                // foreground and background renderers.
                var bar = skill.skillPrefab.SkillIconHUD = Child<CastSkillProgressBar>(skill.skillPrefab, "Bar");
                bar.foreground = Child<SpriteRenderer>(bar, "Foreground");
                bar.background = Child<SpriteRenderer>(bar, "Background");
            }
            skill.statsContainer = new SkillStatContainer();
            // Every skill stat key is set to 1.
            foreach (var id in SkillStatDefinition.StatKeys) skill.statsContainer.definitions.Add(Stat<SkillStatDefinition>(id, 1));
            return skill;
        }

        protected static SkillLootSO Loot(params SkillBaseSO[] skills)
        {
            var loot = ScriptableObject.CreateInstance<SkillLootSO>();
            // Each skill goes in with a weight of 10, so all of them are equally likely.
            foreach (var skill in skills) loot.WeightedSkillLoots.Add(new WeightedSkillLootItem(skill, 10, true));
            return loot;
        }

        protected static HeroSO HeroAsset(HeroType type = HeroType.Yuri)
        {
            var hero = ScriptableObject.CreateInstance<HeroSO>();
            hero.name = type.ToString();
            hero.type = type;
            hero.stats = new StatsContainer();
            // Health is 100 and every other hero stat is 1.
            foreach (var id in Constant.HeroStat.STAT_KEYS) hero.stats.definitions.Add(Stat<StatDefinition>(id, id == Constant.HeroStat.HEALTH_DEF_ID ? 100 : 1));
            hero.levelUpImage = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            return hero;
        }

        /// <summary>
        /// The managers a hero needs (save, configs, skill loot of the given chart, the level, the character manager with
        /// these heroes) and the first hero selected as the level's player, as a level manager spawns it, ready after its
        /// first frame.
        /// </summary>
        protected static HeroActor Hero(SkillLootSO loot = null, DataLibrary inventory = null, params HeroSO[] heroes)
        {
            // A save manager made earlier by the test is kept, so tests that call Save with their
            // own assets before Hero see those assets.
            if (!TALNENIXSaveLoadManager.HasInstance) Save(new DataObject[0]);
            var global = ScriptableObject.CreateInstance<DungeonGlobalConfigSO>();
            Set(global, "dungeonLevelExpConfig", ExpConfig());
            // A flat curve: the XP requirement factor is 0.01 at both ends.
            Set(global, "heroXpRequirementByDifficultyCurve", new AnimationCurve(new Keyframe(0, 0.01f), new Keyframe(1, 0.01f)));
            Scene<TALNENIXConfigManager>(c => Set(c, "_dungeonGlobalConfig", global));
            Scene<HeroSkillLootManager>(m => m.NormalLootSO = loot ?? Loot());
            Scene<LevelManager>();
            // One frame lets the managers wake before any hero is selected.
            Engine.Step();
            if (heroes.Length == 0) heroes = new[] { HeroAsset() };
            foreach (var data in heroes)
            {
                // Each hero asset gets a new prefab holding Health and HeroActor, and its skill
                // handler sits on a child named "Skills".
                data.prefab = Engine.NewPrefab(data.name, typeof(Health), typeof(HeroActor)).GetComponent<HeroActor>();
                Set(data.prefab, "_heroData", data);
                data.prefab.inventory = inventory ?? Library();
                data.prefab.PlayerID = "Player1";
                data.prefab.skillHandler = Child<HeroSkillHandler>(data.prefab, "Skills");
            }
            var collection = ScriptableObject.CreateInstance<HeroCollection>();
            collection.heroes = heroes;
            Scene<CharacterManager>(c => c.heroSet = collection).SelectHero(heroes[0].type);
            // Selecting the hero spawns it; after one more frame the spawned actor is returned.
            Engine.Step();
            return CharacterManager.Instance.CurrentHero.Actor;
        }
    }
}
