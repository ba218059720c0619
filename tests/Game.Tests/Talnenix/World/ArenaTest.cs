using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using Welnoria.Techtree;
using MoreMountains.TopDownEngine;
using ProjectDawn.Navigation.Hybrid;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    /// <summary>
    /// The dungeon fixture with what the world's actors need: a camera, layers, a hero that carries its
    /// ECS authoring and magnet, the ECS world the host creates, enemies, bullets and skills made in code.
    /// </summary>
    public abstract class ArenaTest : Dungeon.DungeonTest
    {
        protected const int PlayerLayer = 8, EnemyLayer = 9, ProjectileLayer = 10;
        protected Camera camera;

        protected ArenaTest()
        {
            LayerMask.RegisterLayer(PlayerLayer, "Player");
            LayerMask.RegisterLayer(EnemyLayer, "Enemies");
            LayerMask.RegisterLayer(ProjectileLayer, "Projectiles");
            // What the host does at start: the default world with every system of the game and the navigation package.
            Unity.Entities.DefaultWorldInitialization.Initialize("Default World", typeof(Bullet).Assembly, typeof(ProjectDawn.Navigation.AgentBody).Assembly);
        }

        /// <summary>An infinity dungeon that spawns nothing by itself, with its camera on the hero; the config can be filled first.</summary>
        protected InfinityDungeonManager Arena(Action<InfinityModeConfig> setup = null, Action<DungeonLevelManager> level = null)
        {
            Configs();
            Boot();
            // The dungeon's levels need some EXP; the player's level table converts picked-up EXP.
            var global = Resources.Load<DungeonGlobalConfigSO>("Configs/DungeonGlobalConfig");
            var linear = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
            Set(Set(global.HeroExpConfig, "maxXP", 10000L), "progressionCurve", linear);
            Set(global, "heroXpRequirementByDifficultyCurve", linear);
            Set(global, "playerLevelExpConfig", ScriptableObject.CreateInstance<EXPConfigSO>().With(c => Set(c, "maxLevel", 10)));
            Popups();
            new GameObject("Loot", typeof(MagneticManager), typeof(LootChestManager), typeof(LootCreateManager));
            new GameObject("Input", typeof(InputManager));
            camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.orthographicSize = 300;
            var config = ScriptableObject.CreateInstance<InfinityModeConfig>();
            config.Map = ScriptableObject.CreateInstance<MapChunkData>();
            config.DifficultyConfig.DifficultyMetaList.Add(new InfinityModeDifficultyMeta { DifficultyRate = 1 });
            config.PlayRewardConfig = ScriptableObject.CreateInstance<InfinityModePlayRewardConfig>();
            // Unity's serializer gives every map a boss setting: this one's boss comes late.
            config.Map.BossSpawnerData.SpawnSetting._defaultSpawnPerSeconds = 1000;
            setup?.Invoke(config);
            var dungeon = Scene<InfinityDungeonManager>(m =>
            {
                m.Config = config;
                level?.Invoke(Object.FindObjectOfType<DungeonLevelManager>(true));
                var hero = Object.FindObjectOfType<CharacterManager>(true).heroSet.heroes[0];
                foreach (var id in new[] { Constant.HeroStat.ATTACK_POWER_DEF_ID, Constant.HeroStat.CRITICAL_RATE_DEF_ID, Constant.HeroStat.CRITICAL_MULTIPLIER_DEF_ID, Constant.HeroStat.ABILITY_HASTE_DEF_ID, Constant.HeroStat.DROP_RATE_BONUS_DEF_ID, Constant.HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID })
                    hero.stats.definitions.Add(ScriptableObject.CreateInstance<StatDefinition>().With(d => d.id = id));
                hero.stats.definitions.Last().value.SetValue(1);
                var prefab = hero.prefab;
                (prefab.CharacterType, prefab.PlayerID) = (Character.CharacterTypes.Player, "Player1");
                prefab.tag = "Player";
                prefab.gameObject.layer = PlayerLayer;
                prefab.gameObject.AddComponent<HeroAuthoring>();
                prefab.gameObject.AddComponent<CircleCollider2D>();
                prefab.gameObject.AddComponent<HeroController>();
                prefab.gameObject.AddComponent<HeroMovement>();
                prefab.magneticEnabler = prefab.gameObject.AddComponent<HeroMagneticEnabler>();
                prefab.magneticEnabler.defaultRange = 100;
                prefab.magneticEnabler.targetIDs.Add(1);
            });
            Engine.Step();
            return dungeon;
        }

        /// <summary>
        /// The boot scene's config manager with its loot settings: loot piles of 1 and 10, EXP dropped as
        /// the ExpDrop prefab (a magnetic pickup of type 1).
        /// </summary>
        void Configs()
        {
            var go = new GameObject("Configs");
            go.SetActive(false);
            var configs = go.AddComponent<TALNENIXConfigManager>();
            var sizes = ScriptableObject.CreateInstance<LootSizeConfigSetting>();
            foreach (var type in new[] { LootActorType.LootActor, LootActorType.ExpActor })
                sizes.Configs[type] = new SerializableDictionary<LootSizeType, int> { [LootSizeType.Size_1] = 1, [LootSizeType.Size_2] = 10 };
            Set(configs, "_lootSizeConfigSetting", sizes);
            ExpDrop = Engine.NewPrefab("Exp", typeof(SpriteRenderer), typeof(PickableEXP), typeof(Magnetic)).GetComponent<PickableEXP>();
            ExpDrop.GetComponent<Magnetic>().pickableItem = ExpDrop;
            ExpDrop.GetComponent<Magnetic>().magneticTypeID = 1;
            ExpDrop.GameObjectByLootSizes = new List<PickableStackableDrop.GameObjectByLootSize>();
            Set(configs, "_dungeonExpLootSetting", ScriptableObject.CreateInstance<DungeonExpLootSetting>().With(s => s.ExpLoot = ExpDrop));
            // The player's progress, which picked-up EXP raises.
            var exp = ScriptableObject.CreateInstance<EXPConfigSO>();
            Set(Set(Set(exp, "maxXP", 1000L), "maxLevel", 10), "progressionCurve", new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1)));
            var stats = Set(Set(Set(ScriptableObject.CreateInstance<HeroStatsData>(), "heroType", HeroType.Yuri), "configSO", exp), "levelUpgradeStats", new List<LevelUpgradeStats>());
            var player = ScriptableObject.CreateInstance<PlayerData>();
            (player.heroStatsDatas, player.diamond, player.unlockPoints) = (new List<HeroStatsData> { stats }, ScriptableObject.CreateInstance<TechtreeResources>(), ScriptableObject.CreateInstance<TechtreeResources>());
            library.AddInitialDataObject(stats);
            library.AddInitialDataObject(player);
            var players = go.AddComponent<PlayerManager>();
            Set(Set(Set(players, "data", library), "playerData", player), "_heroMaxLevelAchievements", new List<HeroMaxLevelAchievement>());
            go.SetActive(true);
        }

        protected PickableEXP ExpDrop { get; private set; }

        /// <summary>The drops the loot manager has placed.</summary>
        protected static List<T> Drops<T>() where T : Component =>
            LootCreateManager.HasInstance ? LootCreateManager.Instance.GetComponentsInChildren<T>().ToList() : new List<T>();

        /// <summary>A bullet asset and its prefab (collider, hit-counting health, contact damage on enemies).</summary>
        protected static BulletSO BulletData(float speed = 0, float lifeTime = 10, string name = "Bullet")
        {
            var prefab = Engine.NewPrefab(name, typeof(CircleCollider2D), typeof(BulletHealth), typeof(BulletDamageOnTouch), typeof(Bullet));
            prefab.layer = ProjectileLayer;
            prefab.GetComponent<CircleCollider2D>().radius = 5;
            var touch = prefab.GetComponent<BulletDamageOnTouch>();
            touch.TargetLayerMask = 1 << EnemyLayer;
            touch.DamageTakenDamageable = 1;
            var data = ScriptableObject.CreateInstance<BulletSO>();
            data.bulletPrefab = prefab.GetComponent<Bullet>();
            data.timeToLive = lifeTime;
            data.movement.speed = speed;
            data.gameplay.damage = new Damage();
            return data;
        }

        /// <summary>A skill of the hero with the given damage (attack weight 1 on the hero's attack power 0) and crits.</summary>
        protected static HeroSkill Skill(float damage, float criticalRate = 0, float criticalMultiplier = 1)
        {
            var so = ScriptableObject.CreateInstance<SkillSO>();
            so.tags = new string[0];
            void Stat(string id, float value)
            {
                var stat = ScriptableObject.CreateInstance<SkillStatDefinition>();
                stat.id = id;
                stat.value.SetValue(value);
                so.statsContainer.definitions.Add(stat);
            }
            Stat(Constant.SkillStat.ATTACK_WEIGHT_DEF_ID, 1);
            Stat(Constant.SkillStat.VALUE_DEF_ID, damage);
            Stat(Constant.SkillStat.COOLDOWN_DEF_ID, 1);
            Stat(Constant.SkillStat.RANGE_DEF_ID, 500);
            Stat(Constant.SkillStat.CRITICAL_RATE_DEF_ID, criticalRate);
            Stat(Constant.SkillStat.CRITICAL_MULTIPLIER_DEF_ID, criticalMultiplier);
            var skill = new GameObject("Skill").AddComponent<HeroSkill>();
            skill.owner = Hero;
            skill.Initialize(Hero.GetComponent<HeroSkillHandler>(), so);
            return skill;
        }

        /// <summary>
        /// An enemy of the dungeon library whose prefab is a full enemy body: presenter, actor with its brain,
        /// health with armour, navigation agent, ECS authoring, movement, controller and a collider on the enemy layer.
        /// </summary>
        protected EnemyData Fighter(string title, float health = 100, float armour = 0, float speed = 0, float attack = 10, float exp = 0, EnemyType type = EnemyType.Normal)
        {
            var enemy = Enemy(title, type);
            (enemy.healthValue, enemy.armourValue, enemy.movementSpeedValue, enemy.attackPowerValue, enemy.rewardEXP) = (health, armour, speed, attack, exp);
            var prefab = enemy.enemyPrefab;
            prefab.layer = EnemyLayer;
            prefab.AddComponent<CircleCollider2D>().radius = 5;
            prefab.AddComponent<AgentAuthoring>();
            prefab.AddComponent<EnemyAuthoring>();
            prefab.AddComponent<EnemyTopDownController2D>();
            prefab.AddComponent<global::Dradaria.Extensions.Wrappers.MMHealthWrapper>().TargetDamageResistanceProcessor = prefab.AddComponent<EnemyArmourProcessor>();
            prefab.AddComponent<DamageResistance>();
            prefab.AddComponent<AgentMovement>();
            var actor = prefab.AddComponent<EnemyActor>();
            // Its brain chases its target through the navigation entity.
            var brain = Engine.NewPrefab("Brain", typeof(AIActionMoveTowardsTargetUsingAvoidance)).AddComponent<MoreMountains.Tools.AIBrain>();
            brain.States.Add(new MoreMountains.Tools.AIState { StateName = "Chase", Actions = { brain.GetComponent<AIActionMoveTowardsTargetUsingAvoidance>() } });
            actor.enemyBrainPrefab = brain;
            return enemy;
        }

        protected static TimelineAsset Anim(string name, double duration = 0.5) =>
            Set(ScriptableObject.CreateInstance<TimelineAsset>(), "m_FixedDuration", duration).With(t => t.name = name);

        /// <summary>A phase over the health range (percent) with an intro and one attack pattern, and maybe an outro.</summary>
        protected static BossPhase Phase(float from, float to, string pattern, bool outro = false)
        {
            var phase = ScriptableObject.CreateInstance<BossPhase>();
            (phase.health, phase.introAnim) = (new Vector2(from, to), Anim("Intro" + pattern));
            if (outro) phase.outroAnim = Anim("Outro");
            var action = ScriptableObject.CreateInstance<BossActionState>().With(a => a.anim = Anim(pattern, 0.3));
            phase.rangeAttackTable = ScriptableObject.CreateInstance<BossAttackTable>();
            phase.rangeAttackTable.lootTable = new BossPatternLootTable { weightToDoNothing = 0, ObjectsToLoot = new() { new BossPatternLoot { Loot = new BossPattern { action = action }, Weight = 1 } } };
            return phase;
        }

        protected BossData Boss(params BossPhase[] phases) => Boss<BossData>(phases);

        /// <summary>A boss (or mini boss) of the dungeon library: its body (health, director, phases, navigation agent, a model) with the given phases.</summary>
        protected T Boss<T>(params BossPhase[] phases) where T : BossData
        {
            var mini = typeof(T) == typeof(MiniBossData);
            var data = ScriptableObject.CreateInstance<T>();
            (data.title, data.type, data.healthValue, data.attackPowerValue) = ("Ogre", mini ? EnemyType.MiniBoss : EnemyType.Boss, 100, 10);
            var prefab = data.enemyPrefab = Engine.NewPrefab("Ogre", typeof(BaseEnemyPresenter), typeof(BossHealth), typeof(CircleCollider2D), typeof(PlayableDirector), typeof(BossPhaseHandler), typeof(AgentAuthoring), typeof(EnemyAuthoring), typeof(BossAgentMovement));
            prefab.layer = EnemyLayer;
            Set(prefab.GetComponent<BaseEnemyPresenter>(), "enemyType", data.type);
            var handler = Set(prefab.GetComponent<BossPhaseHandler>(), "phases", phases.ToList());
            handler.director = prefab.GetComponent<PlayableDirector>();
            var boss = (BossActor)prefab.AddComponent(mini ? typeof(MiniBossActor) : typeof(BossActor));
            (boss.bossData, boss.phaseHandler) = (data, handler);
            boss.CharacterModel = Engine.NewPrefab("Model");
            boss.CharacterModel.transform.SetParent(prefab.transform);
            dungeonLibrary.AddInitialDataObject(data);
            return data;
        }

        /// <summary>Spawns the enemy at the position as the dungeon does, and runs until it stands there.</summary>
        protected static BaseEnemyPresenter Spawn(EnemyData enemy, Vector2 position)
        {
            var id = DungeonManager.Instance.SpawnEnemy(enemy.initialGuid, position, 0, false);
            Engine.RunSeconds(0.15f);
            return Enemies().Single(e => e.Id == id);
        }

        /// <summary>The trigger callback the physics engine sends when the bullet's collider touches the other one.</summary>
        protected static void Touch(Component bullet, Component other) =>
            bullet.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
    }

    static class ArenaExtensions
    {
        public static T With<T>(this T target, Action<T> set)
        {
            set(target);
            return target;
        }
    }
}
