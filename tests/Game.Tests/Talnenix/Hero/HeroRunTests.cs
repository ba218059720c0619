/*
 * Checks how dungeon experience, skill loot, and the infinity mode's cache and difficulty act on
 * the hero's level, experience bar, equipped skills and health. Each test changes hero data,
 * managers or config before entering, then feeds experience through the dungeon's OnDungeonExp
 * stream and reads the hero's runtime state. TenPerLevel rewrites the experience config after
 * Enter, and a test may override its difficulty curve afterwards. OnNext(0) is sent where a check
 * needs the level and bar worked out again with no experience added.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Talnenix.Hero
{
    public class HeroRunTests : HeroTest
    {
        /// <summary>A feedback that counts its plays.</summary>
        class Counted : MMF_Feedback
        {
            /// <summary>
            /// Raised on each play, so a test can count how often the player ran this feedback.
            /// </summary>
            public int Plays;
            protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1) => Plays++;
        }

        /// <summary>Level L needs about 100 × L experience at any difficulty.</summary>
        static void TenPerLevel()
        {
            // Writes into the hero experience config: a maximum of 1000 on a straight-line curve,
            // with the difficulty requirement curve held at 0.01 everywhere.
            var exp = Config.HeroExpConfig;
            Set(exp, "maxXP", 1000L);
            Set(exp, "progressionCurve", AnimationCurve.Linear(0, 0, 1, 1));
            Set(Config, "heroXpRequirementByDifficultyCurve", AnimationCurve.Constant(0, 1, 0.01f));
        }

        static NewSkillPopup SkillPopupPrefab()
        {
            // Builds the new-skill popup prefab with a slot prefab whose button field is wired by
            // hand, and a content grid under the popup.
            var popup = Engine.NewPrefab("NewSkillPopup", typeof(CanvasGroup), typeof(NewSkillPopup)).GetComponent<NewSkillPopup>();
            popup.Type = PopupType.NewSkillPopup;
            popup.slotPrefab = Engine.NewPrefab("Slot", typeof(Button), typeof(NewSkillSlot)).GetComponent<NewSkillSlot>();
            Set(popup.slotPrefab, "button", popup.slotPrefab.GetComponent<Button>());
            popup.contentGrid = new GameObject("Grid").AddComponent<GridLayoutGroup>();
            popup.contentGrid.transform.SetParent(popup.transform, false);
            return popup;
        }

        [Fact]
        public void Dungeon_exp_levels_the_hero_plays_its_feedback_offers_new_skills_and_fills_the_bar()
        {
            var levelUp = new Counted();
            var skill = ScriptableObject.CreateInstance<SkillSO>();
            skill.type = HeroSkillType.Archer;
            var loot = ScriptableObject.CreateInstance<SkillLootSO>();
            // The archer skill is the only loot entry, so any skill offer must include it.
            loot.WeightedSkillLoots = new List<WeightedSkillLootItem> { new WeightedSkillLootItem(skill, 1, true) };
            loot.CompositeRecipes = new List<SkillCompositeRecipe>();
            loot.ForbiddenForLoots = new List<SkillBaseSO>();
            MMPersistentSingleton<HeroSkillLootManager>.Instance.NormalLootSO = loot;
            Image bar = null;
            var dungeon = Enter(setup: _ =>
            {
                // Set in setup so the feedback and the manager with the bar exist when the scene
                // starts.
                prefab.GetComponent<TALNENIX.World.HeroActor>().OnHeroLevelUpFeedback = Feedback(levelUp);
                bar = new GameObject("Bar").AddComponent<Image>();
                var heroes = new GameObject("Heroes").AddComponent<HeroManager>();
                heroes.progressBar = bar;
                heroes.maxTextObj = new GameObject("Max");
            }, popups: SkillPopupPrefab());
            TenPerLevel();

            // 150 passes the first threshold of about 100 but not the next. The hero reaches level
            // 1, plays the level-up feedback once and shows a new-skill popup.
            dungeon.OnDungeonExp.OnNext(150);
            Engine.Step();
            Assert.Equal(1, Hero.runtimeExp.currentLevel);
            Assert.Equal(1, levelUp.Plays);
            var popup = Assert.IsType<NewSkillPopup>(PopupManager.VisiblePopups.Single());
            Assert.Contains(skill, popup.candidates);

            // No experience is added; the bar shows the 50 past level 1 out of the 100 to the next
            // level, about half.
            dungeon.OnDungeonExp.OnNext(0);
            Assert.InRange(bar.fillAmount, 0.45f, 0.55f);
            Assert.Equal(1, Hero.runtimeExp.currentLevel);
        }
    
        [Fact]
        public void An_infinity_run_reloaded_from_its_cache_gives_the_hero_its_saved_health_skills_and_exp_and_saves_them_again()
        {
            var archer = SkillData<TALNENIX.World.HeroSkill>(HeroSkillType.Archer);
            var archer2 = SkillData<TALNENIX.World.HeroSkill>(HeroSkillType.Archer, 2);
            var cleric = SkillData<TALNENIX.World.HeroSkill>(HeroSkillType.Cleric);
            var occultist = SkillData<TALNENIX.World.HeroSkill>(HeroSkillType.Occultist);
            // Occultist is both a default skill and in the cache.
            occultist.isDefaultSkill = true;
            heroSO.defaultSkills.AddRange(new[] { archer, occultist });
            var skills = ScriptableObject.CreateInstance<SkillSet>();
            skills.skills = new SkillBaseSO[] { archer, archer2, cleric, occultist };
            Manager<SkillManager>(m => m.skillSet = skills);
            // The cached state holds 40 of 120 health, 250 experience at level 2, archer at level
            // 2, and occultist and cleric at level 1.
            var cached = new InfinityDungeonHeroState { Exp = 250, Level = 2, Health = 40, MaxHealth = 120 };
            cached.EquippedSkills.Add(new InfinityDungeonHeroSkillData(HeroSkillType.Archer, 2));
            cached.EquippedSkills.Add(new InfinityDungeonHeroSkillData(HeroSkillType.Occultist, 1));
            cached.EquippedSkills.Add(new InfinityDungeonHeroSkillData(HeroSkillType.Cleric, 1));
            var added = new List<SkillBaseSO>();
            // Collects every skill the handler reports as added, so the test can count how often
            // each was put on.
            HeroSkillEvent.Register((type, skill) => { if (type == HeroSkillEventTypes.OnSkillAdded) added.Add(skill); });
            Enter<InfinityDungeonManager>(TALNENIX.Scenes.SceneNavigatorKey.INFINITY_DUNGEON, m =>
            {
                m.Config = InfinityConfig();
                save.LocalStorage.Set(LocalSaveKey.INFINITY_DUNGEON_CACHE, new InfinityDungeonCache { HeroState = cached });
            });

            Assert.Equal((120f, 40f), (Hero.CharacterHealth.MaximumHealth, Hero.CharacterHealth.CurrentHealth));
            Assert.Equal((250f, 2), (Hero.runtimeExp.currentXP, Hero.runtimeExp.currentLevel));
            // The cached default skill is not put on again over the one the defaults put on.
            Assert.Equal(new SkillBaseSO[] { archer2, occultist, cleric }, Hero.skillHandler.equippedSkills.Select(s => s.skillSo));
            Assert.Equal(added.Count(s => s == archer), added.Count(s => s == occultist));
            // A hit of 30 less 10 armour takes 20, leaving 20 of 40.
            Hero.CharacterHealth.Damage(30, null, 0, 0, Vector3.zero);
            var saved = Hero.CreateInfinityHeroState();
            // The saved state carries the loaded experience and level, the health after the hit
            // and the cached maximum.
            Assert.Equal((250, 2, 20f, 120f), (saved.Exp, saved.Level, saved.Health, saved.MaxHealth));
            Assert.Equal(new[] { (HeroSkillType.Archer, 2), (HeroSkillType.Occultist, 1), (HeroSkillType.Cleric, 1) }, saved.EquippedSkills.Select(s => (s.Type, s.Level)));
        }
    
        [Fact]
        public void When_the_infinity_difficulty_doubles_the_exp_thresholds_double_and_the_hero_keeps_its_progress_in_the_level()
        {
            var config = InfinityConfig();
            // The rate 2 starts at 1, so the first experience arrives at rate 1 and the rate is 2
            // after 1.5 s.
            config.DifficultyConfig.DifficultyMetaList.Add(new InfinityModeDifficultyMeta { Difficulty = 1, DifficultyRate = 2, Start = 1 });
            var dungeon = Enter<InfinityDungeonManager>(TALNENIX.Scenes.SceneNavigatorKey.INFINITY_DUNGEON, m => m.Config = config, SkillPopupPrefab());
            TenPerLevel();
            // The requirement follows the difficulty: level L needs about 100 × L × rate.
            Set(Config, "heroXpRequirementByDifficultyCurve", AnimationCurve.Linear(0, 0, 1, 1));
            // At rate 1, 150 puts the hero halfway from about 100 to about 200, a progress of
            // about 0.5.
            dungeon.OnDungeonExp.OnNext(150);
            Assert.Equal(1, Hero.runtimeExp.currentLevel);
            Assert.InRange(Hero.runtimeExp.Progress, 0.49f, 0.52f);

            Engine.RunSeconds(1.5f);
            Assert.Equal(2f, dungeon.DifficultyRate);
            // At rate 2 the thresholds become about 200 and 400. The hero keeps level 1 and the
            // same half progress, so its experience is scaled to about 300.
            dungeon.OnDungeonExp.OnNext(0);
            Assert.Equal(1, Hero.runtimeExp.currentLevel);
            Assert.InRange(Hero.runtimeExp.Progress, 0.49f, 0.52f);
            Assert.InRange(Hero.runtimeExp.currentXP, 299f, 301f);
        }
    }
}
