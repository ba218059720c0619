using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.TopDownEngine;
using ProjectDawn.Navigation.Hybrid;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.StandIn;
using UnityEngine.Timeline;
using R3;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    public class BossTests : ArenaTest
    {
        static TimelineAsset Anim(string name, double duration = 0.5) =>
            Set(ScriptableObject.CreateInstance<TimelineAsset>(), "m_FixedDuration", duration).With(t => t.name = name);

        /// <summary>A phase over the health range (percent) with an intro and one attack pattern, and maybe an outro.</summary>
        static BossPhase Phase(float from, float to, string pattern, bool outro = false)
        {
            var phase = ScriptableObject.CreateInstance<BossPhase>();
            (phase.health, phase.introAnim) = (new Vector2(from, to), Anim("Intro" + pattern));
            if (outro) phase.outroAnim = Anim("Outro");
            var action = ScriptableObject.CreateInstance<BossActionState>().With(a => a.anim = Anim(pattern, 0.3));
            phase.rangeAttackTable = ScriptableObject.CreateInstance<BossAttackTable>();
            phase.rangeAttackTable.lootTable = new BossPatternLootTable { weightToDoNothing = 0, ObjectsToLoot = new() { new BossPatternLoot { Loot = new BossPattern { action = action }, Weight = 1 } } };
            return phase;
        }

        /// <summary>A boss of the dungeon library: its body (health, director, phases, navigation agent, a model) with the given phases.</summary>
        BossData Boss(params BossPhase[] phases)
        {
            var data = ScriptableObject.CreateInstance<BossData>();
            (data.title, data.type, data.healthValue, data.attackPowerValue) = ("Ogre", EnemyType.Boss, 100, 10);
            var prefab = data.enemyPrefab = Engine.NewPrefab("Ogre", typeof(BaseEnemyPresenter), typeof(BossHealth), typeof(CircleCollider2D), typeof(PlayableDirector), typeof(BossPhaseHandler), typeof(AgentAuthoring), typeof(EnemyAuthoring), typeof(BossAgentMovement));
            prefab.layer = EnemyLayer;
            Set(prefab.GetComponent<BaseEnemyPresenter>(), "enemyType", EnemyType.Boss);
            var handler = Set(prefab.GetComponent<BossPhaseHandler>(), "phases", phases.ToList());
            handler.director = prefab.GetComponent<PlayableDirector>();
            var boss = prefab.AddComponent<BossActor>();
            (boss.bossData, boss.phaseHandler) = (data, handler);
            boss.CharacterModel = new GameObject("Model");
            boss.CharacterModel.transform.SetParent(prefab.transform);
            dungeonLibrary.AddInitialDataObject(data);
            return data;
        }

        [Fact]
        public void J24_J25_A_boss_plays_its_phase_intro_then_its_patterns_changes_phase_at_half_health_and_goes_after_its_outro()
        {
            var ogre = Boss(Phase(50, 100, "Slam"), Phase(0, 50, "Rage", outro: true));
            Arena();
            var boss = Spawn(ogre, new Vector2(0, 100));
            var director = boss.GetComponent<PlayableDirector>();
            string Playing() => director.state == PlayState.Playing ? director.playableAsset.name : null;
            var phases = 0;
            boss.GetComponent<BossPhaseHandler>().OnPhaseChanged.Subscribe(_ => phases++);

            Assert.Equal("IntroSlam", Playing());
            Engine.RunSeconds(0.5f);
            Assert.Equal("Slam", Playing());

            boss.GetComponent<Health>().Damage(60, Hero.gameObject, 0, 0, Vector3.zero);
            Engine.Step();
            Assert.Equal("IntroRage", Playing());
            Assert.Equal(1, phases);
            Engine.RunSeconds(0.6f);
            Assert.Equal("Rage", Playing());

            Engine.RunSeconds(0.2f);
            boss.GetComponent<Health>().Damage(60, Hero.gameObject, 0, 0, Vector3.zero);
            Engine.Step();
            Assert.Equal("Outro", Playing());
            Assert.Empty(Enemies());
            Assert.True(boss != null);
            Engine.RunSeconds(0.6f);
            Assert.True(boss == null);
        }

        [Fact]
        public void J24_A_boss_following_the_hero_walks_to_it_through_its_navigation_agent()
        {
            var ogre = Boss();
            ogre.movementSpeedValue = 50;
            Arena();
            var boss = Spawn(ogre, new Vector2(200, 0)).GetComponent<BossActor>();

            // As the follow track asks each frame while its clip plays.
            for (int i = 0; i < 60; i++)
            {
                boss.Following(1, AnimationFollowingType.BOTH, Vector3.zero, 20, true);
                Engine.Step();
            }
            Assert.InRange(boss.transform.position.x, 140f, 165f);
            Assert.True(boss.CharacterModel.transform.localScale.x < 0);
        }
    }
}
