using System.Collections.Generic;
using System.Linq;
using Dradaria.Inputs;
using MoreMountains.TopDownEngine;
using R3;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.StandIn;
using Welnoria;
using Xunit;

namespace Game.Tests.Talnenix.UiB
{
    /// <summary>core.md 2.2 jobs 22, 25, 39 and 40: hero selection, skill recipes, the camera registry, the input adapters.</summary>
    public class HeroJobTests : UiBTest
    {
        [Fact]
        public void SelectingAnotherHeroSwapsThePlayerAndRemembersIt()
        {
            var dlc = Asset<UIOnOffVariable>("DLC hero");
            var save = Save(new DataObject[] { dlc });
            var (yuri, akane, mio) = (HeroAsset(HeroType.Yuri), HeroAsset(HeroType.Akane), HeroAsset(HeroType.Mio));
            mio.isEnable = dlc;
            var first = Hero(null, null, yuri, akane, mio);
            var swaps = new List<HeroActor>();
            HeroEvent.Register((type, hero) => { if (type == HeroEventTypes.HeroSwap) swaps.Add(hero); });
            var characters = CharacterManager.Instance;

            characters.SelectHero(HeroType.Akane);
            var second = characters.CurrentHero.Actor;
            Assert.Equal((HeroType.Akane, Character.CharacterTypes.Player), (second.HeroData.type, second.CharacterType));
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(Character.CharacterTypes.AI, first.CharacterType);
            Assert.Same(second, LevelManager.Instance.Players.Single());
            Assert.Equal(new[] { second }, swaps);
            Assert.Equal(HeroType.Akane, save.LocalStorage.Get(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Yuri));
            characters.SelectHero(HeroType.Yuri);
            Assert.Same(first, characters.CurrentHero.Actor);

            Assert.False(characters.CheckIsValidHero(HeroType.Mio));
            characters.UnlockHero(HeroType.Mio, true);
            Assert.True(characters.CheckIsValidHero(HeroType.Mio) && characters.CheckIsValidHero(HeroType.Akane));
            Assert.False(characters.CheckIsValidHero(HeroType.Koro));
        }

        [Fact]
        public void EquippingARecipesSkillsOffersItsResultAndEquippingThatReplacesTheIngredients()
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
            Assert.Equal(sage, hero.skillHandler.equippedSkills.Single().skillSo);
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
        public void InputBecomesAimDirectionGoldFishRequestsAndTouchStickMovement()
        {
            var input = Scene<TALNENIXInputManager>();
            var finger = InputSystem.AddDevice<Touchscreen>().touches[0];
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            asset.AddActionMap("Player").AddAction("Move", binding: "<Gamepad>/leftStick");
            Scene<InputDeviceManager>(m =>
            {
                var player = m.gameObject.AddComponent<PlayerInput>();
                player.actions = asset;
                Set(Set(m, "playerInput", player), "inputActionAsset", asset);
            });
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            Engine.Step();
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            Scene<TALNENIXOnScreenStick>(s =>
            {
                s.transform.SetParent(canvas.transform);
                s.gameObject.AddComponent<TALNENIXPrimaryMovementInputInvoker>();
                Set(s, "background", Sized<RectTransform>(s, "Background", 100, 100));
                Set(s, "handle", Sized<RectTransform>(s.transform.GetChild(0), "Handle", 20, 20));
            });
            InputState.Change(finger.position, new Vector2(100f, 100f));
            InputState.Change(finger.press, 1f);
            Engine.Step();
            InputState.Change(finger.position, new Vector2(130f, 140f));
            Engine.Step();
            Assert.Equal(new Vector2(0.6f, 0.8f), input.PrimaryMovement);
            InputState.Change(finger.press, 0f);
            Engine.Step();
            Assert.Equal(Vector2.zero, input.PrimaryMovement);

            var goldFish = 0;
            input.UseGoldFishPower.Subscribe(_ => goldFish++);
            var pad = InputSystem.AddDevice<Gamepad>();
            var aim = new InputAction("Aim", "<Gamepad>/rightStick");
            aim.performed += input.OnAimDirection;
            aim.Enable();
            var power = new InputAction("GoldFish", "<Gamepad>/buttonNorth");
            power.performed += input.OnUseGoldFishPower;
            power.Enable();
            InputState.Change(pad.rightStick, new Vector2(0.3f, 0.4f));
            Assert.Equal(new Vector2(0.6f, 0.8f), input.SecondaryMovement);
            Press(pad.buttonNorth);
            Scene<TALNENIXGoldFishInputInvoker>().Invoke(true);
            Assert.Equal(2, goldFish);
        }
    }
}
