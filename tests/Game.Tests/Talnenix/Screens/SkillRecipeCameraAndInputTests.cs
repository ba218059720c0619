/*
 * Three separate checks: the composite-recipe offer and unlock made through HeroSkillLootManager,
 * camera controllers registering with TALNENIXCinemachineCameraManager by id, and the gold-fish
 * power raised from both a key press and a touch invoker.
 */
using System.Collections.Generic;
using System.Linq;
using R3;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;
using UnityEngine.StandIn;
using Welnoria;
using Xunit;

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>Skill recipes, the camera registry, the input adapters.</summary>
    public class SkillRecipeCameraAndInputTests : ScreenTest
    {
        [Fact]
        public void EquippingARecipesSkillsOffersItsResultWhoseEquipUnlocksItInTheChart()
        {
            var save = Save(new DataObject[0]);
            var (archer, cleric, sage) = (Skill(HeroSkillType.Archer), Skill(HeroSkillType.Cleric), Skill(HeroSkillType.Sage, 3));
            var loot = Loot(archer, cleric, Skill(HeroSkillType.Scout), Skill(HeroSkillType.Vagrant));
            loot.CompositeRecipes.Add(new SkillCompositeRecipe(new List<HeroSkillType> { HeroSkillType.Archer, HeroSkillType.Cleric }, 1, sage));
            var hero = Hero(loot);
            var skills = HeroSkillLootManager.Instance;

            skills.EquipSkill(hero, archer);
            Assert.DoesNotContain(sage, skills.GetSkills(hero, 3, 10));
            skills.EquipSkill(hero, cleric);
            Assert.Contains(sage, skills.GetSkills(hero, 3, 10));
            Assert.DoesNotContain(archer, skills.GetSkills(hero, 3, 10));

            skills.EquipSkill(hero, sage);
            Assert.Equal(new[] { HeroSkillType.Sage }, save.LocalStorage.Get(LocalSaveKey.SKILL_CHART_POPUP_UNLOCKED_SKILL_LIST, new List<HeroSkillType>()));
        }

        [Fact]
        public void CameraControllersRegisterThemselvesByIdAndTheRegistryDropsDestroyedOnes()
        {
            TALNENIXCinemachineCameraController Camera(int id) => Scene<TALNENIXCinemachineCameraController>(c =>
            {
                c.gameObject.AddComponent<Unity.Cinemachine.CinemachineCamera>();
                c.id = id;
            });
            var (main, boss) = (Camera(0), Camera(1));
            var cameras = TALNENIXCinemachineCameraManager.Instance;
            Assert.Equal((main, boss), (cameras.GetController(0), cameras.GetController(1)));
            Assert.True(cameras.IsFollowingHero(0));

            Object.DestroyImmediate(boss.gameObject);
            var again = Camera(1);
            Assert.Equal(new[] { main, again }, cameras.controllers);
        }

        [Fact]
        public void TheGoldFishKeyOrTouchButtonRequestsThePowerOncePerPress()
        {
            var input = Scene<TALNENIXInputManager>();
            var goldFish = 0;
            input.UseGoldFishPower.Subscribe(_ => goldFish++);

            Press(Key("g", input.OnUseGoldFishPower));
            Scene<TALNENIXGoldFishInputInvoker>().Invoke(true);
            Assert.Equal(2, goldFish);
        }

    }
}
