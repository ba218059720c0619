using System;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.World;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Welnoria;
using Object = UnityEngine.Object;
using HeroStat = TALNENIX.Common.Constant.HeroStat;
using SkillStat = TALNENIX.Common.Constant.SkillStat;

namespace Game.Tests.Talnenix.Hero
{
    /// <summary>
    /// The hero in a story dungeon: the arena fixture's boot, layers, bullets and enemies, with a hero prefab
    /// that holds every hero stat, a controller, armour, health, movement, skills and a magnet, driven by the
    /// scene's input manager as a player. Objects of the dungeon scene are made in Enter's setup (entering
    /// loads the "Dungeon" scene).
    /// </summary>
    public abstract class HeroTest : World.ArenaTest
    {
        protected readonly DataLibrary inventory;
        protected readonly HeroSO heroSO;
        /// <summary>The hero prefab: tests add components or set fields before entering.</summary>
        protected readonly GameObject prefab;
        protected TALNENIXInputManager input;

        /// <summary>Health 100, armour 10, speed 6, attack 20, magnet 5; the other stats 0 but recovery 1.</summary>
        protected HeroTest()
        {
            inventory = ScriptableObject.CreateInstance<DataLibrary>();
            heroSO = ScriptableObject.CreateInstance<HeroSO>();
            heroSO.type = HeroType.Yuri;
            heroSO.stats = new StatsContainer();
            foreach (var (id, value) in new[] { (HeroStat.HEALTH_DEF_ID, 100f), (HeroStat.ARMOUR_DEF_ID, 10f), (HeroStat.MOVEMENT_SPEED_DEF_ID, 6f),
                         (HeroStat.ATTACK_POWER_DEF_ID, 20f), (HeroStat.CRITICAL_RATE_DEF_ID, 0f), (HeroStat.CRITICAL_MULTIPLIER_DEF_ID, 0f),
                         (HeroStat.ABILITY_HASTE_DEF_ID, 0f), (HeroStat.DROP_RATE_BONUS_DEF_ID, 0f), (HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID, 1f),
                         (HeroStat.MAGNETIC_DISTANCE_DEF_ID, 5f) })
                heroSO.stats.definitions.Add(Stat<StatDefinition>(id, value));
            heroSO.customStats = new System.Collections.Generic.List<HeroCustomStat>();
            heroSO.customSkillStats = new System.Collections.Generic.List<HeroCustomSkillStat>();
            heroSO.defaultSkills = new System.Collections.Generic.List<SkillBaseSO>();
            prefab = Engine.NewPrefab("Yuri", typeof(HeroController), typeof(DamageResistanceProcessor), typeof(DamageResistance), typeof(HeroHealth),
                typeof(HeroMovement), typeof(HeroSkillHandler), typeof(HeroMagneticEnabler), typeof(HeroActor));
            var actor = prefab.GetComponent<HeroActor>();
            actor.CharacterType = Character.CharacterTypes.Player;
            actor.PlayerID = "Player1";
            actor.inventory = inventory;
            actor.magneticEnabler = prefab.GetComponent<HeroMagneticEnabler>();
            Set(actor, "_heroData", heroSO);
            heroSO.prefab = actor;
            var handler = prefab.GetComponent<HeroSkillHandler>();
            handler.normalSkillAttachment = new GameObject("NormalSkills").transform;
            handler.castingSkillAttachment = new GameObject("CastingSkills").transform;
            handler.normalSkillAttachment.SetParent(prefab.transform, false);
            handler.castingSkillAttachment.SetParent(prefab.transform, false);
        }

        /// <summary>
        /// A skill asset whose prefab holds the skill component T: damage attack × 1 + value, crits from the hero
        /// only, range 200; each cooldown it shoots one bullet (speed 100) from the skill at the nearest enemy.
        /// </summary>
        protected static SkillSO SkillData<T>(HeroSkillType type, int level = 1, float value = 10, float cooldown = 1,
            SkillActionType action = SkillActionType.Normal) where T : HeroSkill
        {
            var so = ScriptableObject.CreateInstance<SkillSO>();
            so.name = type + "_lv" + level;
            (so.type, so.level, so.actionType, so.tags, so.skillUpgrades) = (type, level, action, new string[0], new BaseSkillUpgrade[0]);
            foreach (var (id, v) in new[] { (SkillStat.ATTACK_WEIGHT_DEF_ID, 1f), (SkillStat.VALUE_DEF_ID, value), (SkillStat.COOLDOWN_DEF_ID, cooldown),
                         (SkillStat.RANGE_DEF_ID, 200f), (SkillStat.CRITICAL_RATE_DEF_ID, 0f), (SkillStat.CRITICAL_MULTIPLIER_DEF_ID, 0f) })
                so.statsContainer.definitions.Add(Stat<SkillStatDefinition>(id, v));
            (so.skillPositionType, so.skillTargetType, so.shotsCount) = (SkillPositionType.BasedOnTarget, SkillTargetType.NearestTarget, 1);
            so.spawnOrigins = new System.Collections.Generic.List<BulletSpawnOrigin> { new BulletSpawnOrigin() };
            so.sequences = new[] { new RequestWeaponShotSequence { bulletOriginColletion = new[] { new BulletOriginSet { bullet = BulletData(100), originID = 0 } } } };
            so.skillPrefab = Engine.NewPrefab(so.name, typeof(T)).GetComponent<HeroSkill>();
            return so;
        }

        /// <summary>A stat definition of the given kind holding a float value.</summary>
        protected static T Stat<T>(string id, float value) where T : ScriptableObject
        {
            var stat = ScriptableObject.CreateInstance<T>();
            Set(stat, "id", id);
            var selector = (StatValueSelector)stat.GetType().GetField("value").GetValue(stat);
            selector.type = StatValueType.Float;
            selector.SetValue(value);
            return stat;
        }

        /// <summary>
        /// Boots, opens the "Dungeon" scene on a story stage whose one wave spawns nothing and ends only when told
        /// (tests spawn their enemies), with the main camera at the origin, and runs until the hero is ready and
        /// the dungeon plays.
        /// </summary>
        protected DungeonManager Enter(Action<DungeonManager> setup = null, params TALNENIX.UI.BasePopup[] popups) =>
            Enter(SceneNavigatorKey.DUNGEON, setup, popups);

        /// <summary>The same in the given scene, played by the dungeon manager T.</summary>
        protected T Enter<T>(string sceneName, Action<T> setup = null, params TALNENIX.UI.BasePopup[] popups) where T : DungeonManager
        {
            var stage = Stage(Wave(Enemy("Slime"), 0, WaveClearConditionType.CUSTOM));
            var tree = Chapter(stage);
            Boot();
            SceneManager.LoadScene(sceneName);
            Engine.Step();
            MMPersistentSingleton<SceneNavigator>.Instance.param = new SceneLoadParams(tree.initialGuid, "1-1", stage);
            Popups(popups.Prepend(ResultPrefab()).ToArray());
            input = new GameObject("Input").AddComponent<TALNENIXInputManager>();
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.orthographicSize = 300;
            var heroes = ScriptableObject.CreateInstance<HeroCollection>();
            heroes.heroes = new[] { heroSO };
            var dungeon = Scene<T>(m =>
            {
                Object.FindObjectOfType<CharacterManager>(true).heroSet = heroes;
                setup?.Invoke(m);
            });
            Xunit.Assert.True(Engine.RunUntil(() => dungeon.IsPlaying && Hero != null, 60));
            Engine.Step();
            return dungeon;
        }

        /// <summary>An infinity run at one difficulty whose map spawns nothing and whose boss comes late.</summary>
        protected static InfinityModeConfig InfinityConfig()
        {
            var config = ScriptableObject.CreateInstance<InfinityModeConfig>();
            config.Map = ScriptableObject.CreateInstance<MapChunkData>();
            config.Map.BossSpawnerData.SpawnSetting._defaultSpawnPerSeconds = 1000;
            config.DifficultyConfig.DifficultyMetaList.Add(new InfinityModeDifficultyMeta { DifficultyRate = 1 });
            config.PlayRewardConfig = ScriptableObject.CreateInstance<InfinityModePlayRewardConfig>();
            return config;
        }

        /// <summary>A persistent manager of the boot scene, set up before it wakes.</summary>
        protected static T Manager<T>(Action<T> setup) where T : MonoBehaviour
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            setup(go.AddComponent<T>());
            go.SetActive(true);
            return go.GetComponent<T>();
        }

        /// <summary>The hero abilities the intro screen loads at start.</summary>
        protected static void Abilities(params HeroAbility[] abilities)
        {
            var set = ScriptableObject.CreateInstance<HeroAbilitySet>();
            set.Abilities.AddRange(abilities);
            Manager<HeroAbilityManager>(m => m.heroAbilitySet = set).Init();
        }

        /// <summary>The story dungeon's running config.</summary>
        protected static DungeonGlobalConfigSO Config => MMPersistentSingleton<TALNENIXConfigManager>.Instance.DungeonGlobalConfig;

        protected static float Value(string statId) => Hero.runtimeStats.Records[statId].GetValue();
    }
}
