using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Service;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.StandIn;
using Welnoria;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.Save
{
    /// <summary>
    /// What the boot scene holds for saving: the game's data library (a player, one hero, resources,
    /// an equipment and an artifact kind, an unlock tree, a tutorial, a UI flag) and the persistent
    /// managers that save it. The assets keep fixed guids, so a restarted game finds the same ones;
    /// some types hold several objects, so the order of a save's lists is put to the test.
    /// </summary>
    public abstract class SaveTest : EngineTest
    {
        protected DataLibrary Library;
        protected MaterialResources Ore;
        protected EquipmentData Sword;
        protected ArtifactData Ring;
        protected UnlockTree Tree;
        protected TutorialData Tutorial;
        protected UIOnOffVariable Flag;
        protected TALNENIXSaveLoadManager Manager;

        protected string SaveFile => System.IO.Path.Combine(DataPath, "TALNENIXDatabase", "localstorage.bin");

        protected SaveTest() => Boot();

        /// <summary>Starts the game again on the same save folder, as a relaunch does.</summary>
        protected void Restart()
        {
            Engine.Reset();
            Engine.SetPersistentDataPath(DataPath);
            Boot();
        }

        void Boot()
        {
            Library = ScriptableObject.CreateInstance<DataLibrary>();
            var config = ScriptableObject.CreateInstance<EXPConfigSO>();
            Set(Set(Set(config, "maxXP", 1000L), "maxLevel", 10), "progressionCurve", new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1)));
            var hero = Asset<HeroStatsData>("hero", h => Set(Set(Set(h, "heroType", HeroType.Yuri), "configSO", config), "levelUpgradeStats", new List<LevelUpgradeStats>()));
            var player = Asset<PlayerData>("player", p => { p.heroStatsDatas = new List<HeroStatsData> { hero }; p.diamond = Asset<TechtreeResources>("diamond"); p.unlockPoints = Asset<TechtreeResources>("points"); });
            Ore = Asset<MaterialResources>("ore");
            Asset<MaterialResources>("wood");
            Asset<MaterialResources>("stone");
            Sword = Asset<EquipmentData>("sword", e => e.levelDatas.Add(new EquipmentLevelData { rarity = RarityType.Rare, maxLevel = 10 }));
            Ring = Asset<ArtifactData>("ring");
            Tree = Asset<UnlockTree>("tree", t => t.techtreeNodes.AddRange(new[] { new TALNENIXTechTreeNode { techID = "forge", unlocksTechID = { "mine" } }, new TALNENIXTechTreeNode { techID = "mine" } }));
            Tutorial = Asset<TutorialData>("tutorial");
            Flag = Asset<UIOnOffVariable>("flag");
            // Items are made by the creators, not given at the start.
            Library.data.GetList(typeof(EquipmentData), false).runtimeSerialization = false;
            Library.data.GetList(typeof(ArtifactData), false).runtimeSerialization = false;

            var settings = ScriptableObject.CreateInstance<TALNENIXSoundManagerSettingsSO>();
            Scene<TALNENIXSoundManager>(s => s.settingsSo = settings);
            Scene<PlayerManager>(p => Set(Set(Set(p, "data", Library), "playerData", player), "_heroMaxLevelAchievements", new List<HeroMaxLevelAchievement>()));
            Manager = Scene<TALNENIXSaveLoadManager>(m =>
            {
                Set(m, "dataLibraries", new List<TALNENIXDataLibraryWrapper> { new TALNENIXDataLibraryWrapper { Type = TALNENIXDataType.TALNENIX, DataLibrary = Library } });
                foreach (var field in new[] { "saveErrorTitleString", "saveErrorMountFailedDescString", "saveErrorCorruptedDescString", "saveErrorDeserializeDescSing", "saveErrorNoFreeSpaceString", "saveErrorResetString", "saveErrorCancelString" })
                    Set(m, field, new LocalizedString("Save", field));
            });
            Engine.Step();
        }

        T Asset<T>(string guid, System.Action<T> setup = null) where T : DataObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.guid = guid;
            asset.title = guid;
            setup?.Invoke(asset);
            Library.AddInitialDataObject(asset);
            return asset;
        }

        /// <summary>A scene object: its serialized fields are set before it wakes.</summary>
        protected static T Scene<T>(System.Action<T> setup) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            setup(component);
            go.SetActive(true);
            return component;
        }

        /// <summary>The intro's start: choose the operator, mount the storage and load the player's progress.</summary>
        protected void Load(bool newGame = false)
        {
            Manager.Init();
            Wait(Manager.LoadData(newGame));
        }

        /// <summary>Runs frames until the condition holds; file reads finish on other threads, so the limit is wall-clock time.</summary>
        protected static void Until(System.Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.ElapsedMilliseconds < 10000) Engine.Step();
            Assert.True(condition());
        }

        protected static void Wait(UniTask task)
        {
            Until(() => task.Status != UniTaskStatus.Pending);
            task.GetAwaiter().GetResult();
        }

        protected static T Wait<T>(UniTask<T> task)
        {
            Until(() => task.Status != UniTaskStatus.Pending);
            return task.GetAwaiter().GetResult();
        }

        protected T Runtime<T>(DataObject asset) where T : DataObject => (T)Library.GetRuntimeDataObjectByInitialGuid(asset.guid);
    }
}
