/*
 * Defines hero assets and their stat data: a collection of heroes, custom stat and skill-stat
 * modifiers applied through an OperatorType to a target stat id, and the HeroSO asset with its
 * visuals, prefab, stats and default skills. HeroStatEvent is a static publish/subscribe channel
 * for StatRecord changes, which listeners register with and later unregister from. HeroSO reads
 * its experience config from the dungeon global config, reached through the persistent singleton
 * manager's Instance each time ExpConfig is read.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Dradaria.SpriteAnimators;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    [CreateAssetMenu (fileName = "HeroCollection", menuName = "TALNENIX/Data/HeroCollection")]
    public class HeroCollection : ScriptableObject
    {
        public HeroSO[] heroes;
    }

    [System.Serializable]
    public class HeroCustomSkillStat
    {
        public string id;
        public float value;
        public string[] targetTag;
        private static readonly string[] StatKeys = new[]
        {
            Constant.SkillStat.ATTACK_WEIGHT_DEF_ID,
            Constant.SkillStat.VALUE_DEF_ID,
            Constant.SkillStat.CRITICAL_RATE_DEF_ID,
            Constant.SkillStat.CRITICAL_MULTIPLIER_DEF_ID,
            Constant.SkillStat.COOLDOWN_DEF_ID,
            Constant.SkillStat.RANGE_DEF_ID,
            Constant.SkillStat.COOL_TIME_DEF_ID,
            Constant.SkillStat.BULLET_SCALE_DEF_ID,
            Constant.SkillStat.BULLET_CLUSTER_SCALE_DEF_ID,
            Constant.SkillStat.DROP_RATE_BONUS,
            Constant.SkillStat.ADDITIONAL_PROJECTILE_DEF_ID,
            Constant.SkillStat.ADDITIONAL_PIERCE_DEF_ID,
            Constant.SkillStat.ADDITIONAL_RICOCHET_DEF_ID,
            Constant.SkillStat.ADDITIONAL_REBOUND_DEF_ID,
            Constant.SkillStat.SKILL_DAMAGE_DEF_ID,
            Constant.SkillStat.SKILL_CRITICAL_RATE_DEF_ID,
            Constant.SkillStat.SKILL_CRITICAL_MULTIPLIER_DEF_ID,
            Constant.SkillStat.COOL_TIME_DEF_ID,
        };

        public OperatorType operation;
        public string targetStatId;
    }

    [System.Serializable]
    public class HeroCustomStat
    {
        public float value;
        
        private static readonly string[] StatKeys = Constant.HeroStat.STAT_KEYS;

        public OperatorType operation;
        public string targetStatId;
    }


    /// <summary>
    /// The struct only holds static members; it has no instance state.
    /// </summary>
    public struct HeroStatEvent
    {
        public delegate void Delegate (StatRecord runtimeStat);

        private static event Delegate OnEvent;

        /// <summary>
        /// Clears all subscribers when Unity's subsystem registration runs at play start, so
        /// handlers left from an earlier play session in the same domain do not fire.
        /// </summary>
        [RuntimeInitializeOnLoadMethod (RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void RuntimeInitialization ()
        {
            OnEvent = null;
        }

        public static void Register (Delegate callback)
        {
            OnEvent += callback;
        }

        public static void Unregister (Delegate callback)
        {
            OnEvent -= callback;
        }

        public static void Trigger (StatRecord runtimeStat)
        {
            // With no subscribers this does nothing; otherwise handlers run synchronously in the
            // order they were registered.
            OnEvent?.Invoke (runtimeStat);
        }
    }

    [CreateAssetMenu (fileName = "Hero", menuName = "TALNENIX/Data/Hero")]
    public class HeroSO : ScriptableObject
    {
        public EXPConfigSO ExpConfig => DungeonGlobalConfig.HeroExpConfig;
        public DungeonGlobalConfigSO DungeonGlobalConfig
            => MoreMountains.Tools.MMPersistentSingleton<Manager.TALNENIXConfigManager>.Instance.DungeonGlobalConfig;
        public World.HeroActor prefab;
        public Sprite icon;
        public Sprite smallIcon;
        public Sprite smallIconBG;
        public Sprite bigImage;
        public Sprite levelUpImage;
        public Sprite ribbonImage;
        public Sprite frameTriImage;
        public Sprite diaPinPointImage;
        public Sprite abilityBgImage;
        public SpriteAnimationObject animationObject;
        public HeroType type;

        [SerializeReference]
        public StatsContainer stats;

        [SerializeReference]
        public StatsContainerSO statsSO;
        public List<LocalizedString> abilityDescList;

        public List<Model.HeroCustomStat>       customStats;
        public List<Model.HeroCustomSkillStat> customSkillStats;
        public List<SkillBaseSO> defaultSkills;

        public UIOnOffVariable isEnable;
        public string nameKey;
        public string unlockDescKey;
        public string descKey;

        public bool validToSelect = true;
        
        /// <summary>
        /// Editor context-menu action that moves stat data from the referenced StatsContainerSO
        /// into a new inline StatsContainer built from lists of its definitions and overrides. It
        /// then drops the asset reference so the hero uses only the inline container. When no asset
        /// is set, it logs an error and changes nothing.
        /// </summary>
        [ContextMenu("Copy SO To Container")]
        private void CopySOToContainer()
        {
            if (statsSO == null)
            {
                Dradaria.D.LogError("statsSO is null");
                return;
            }
            
            stats = new StatsContainer();
            stats.definitions = statsSO.definitions.ToList();
            stats.overrides = statsSO.overrides.ToList();
            
            statsSO = null;
        }
    }
}
