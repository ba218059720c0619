using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TALNENIX.World;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.StandIn;
using Welnoria;
using Xunit;

namespace Game.Tests.Talnenix.Dungeon
{
    /// <summary>
    /// Tests of the dungeon modes: what the boot scene and a dungeon scene hold, built in code.
    /// An exception caught by the player loop fails the test.
    /// </summary>
    public abstract class DungeonTest : EngineTest
    {
        protected readonly DataLibrary dungeonLibrary;
        protected readonly DataLibrary library;
        protected TALNENIXSaveLoadManager save;

        protected DungeonTest()
        {
            FailOnLoggedExceptions();
            RunGameStartupMethods();
            library = ScriptableObject.CreateInstance<DataLibrary>();
            dungeonLibrary = ScriptableObject.CreateInstance<DataLibrary>();
        }

        /// <summary>The boot scene: config, save manager with the game and dungeon libraries (filled before), game manager.</summary>
        protected void Boot()
        {
            var config = ScriptableObject.CreateInstance<DungeonGlobalConfigSO>();
            Set(config, "dungeonLevelExpConfig", Set(ScriptableObject.CreateInstance<EXPConfigSO>(), "maxLevel", 10));
            Resources.Register("Configs/DungeonGlobalConfig", config);
            new GameObject("Game").AddComponent<GameManager>();
            save = new GameObject("Save").AddComponent<TALNENIXSaveLoadManager>();
            Set(save, "dataLibraries", new List<TALNENIXDataLibraryWrapper>
            {
                new TALNENIXDataLibraryWrapper { Type = TALNENIXDataType.TALNENIX, DataLibrary = library },
                new TALNENIXDataLibraryWrapper { Type = TALNENIXDataType.Dungeon, DataLibrary = dungeonLibrary },
                new TALNENIXDataLibraryWrapper { Type = TALNENIXDataType.Hero, DataLibrary = ScriptableObject.CreateInstance<DataLibrary>() },
            });
            save.Init();
            Engine.Step();
        }

        /// <summary>An enemy of the dungeon library, with its prefab.</summary>
        protected EnemyData Enemy(string title, EnemyType type = EnemyType.Normal)
        {
            var enemy = ScriptableObject.CreateInstance<EnemyData>();
            enemy.title = title;
            enemy.type = type;
            enemy.healthValue = 10;
            enemy.enemyPrefab = Engine.NewPrefab(title, typeof(BaseEnemyPresenter));
            Set(enemy.enemyPrefab.GetComponent<BaseEnemyPresenter>(), "enemyType", type);
            dungeonLibrary.AddInitialDataObject(enemy);
            return enemy;
        }

        /// <summary>A wave of one sequence spawning count enemies, 0.5 s apart.</summary>
        protected static DungeonWave Wave(EnemyData enemy, int count, WaveClearConditionType clear = WaveClearConditionType.KILL_THEM_ALL)
        {
            var sequence = new DungeonWaveSequence { EnemiesCount = count, dungeonSpawnTable = new DungeonSpawnTable() };
            sequence.dungeonSpawnTable.optionalSpawns.Add(new WeightedSpawnConfig { enemyData = enemy });
            Set(sequence, "_delayBetweenSpawn", 0.5f);
            return new DungeonWave { clearCondition = clear, sequences = { sequence } };
        }

        protected static StageSetting Stage(params DungeonWave[] waves)
        {
            var stage = ScriptableObject.CreateInstance<StageSetting>();
            stage.waves.AddRange(waves);
            return stage;
        }

        /// <summary>A hero collection with one hero, whose prefab has health and a skill handler.</summary>
        protected static HeroCollection Heroes()
        {
            var hero = ScriptableObject.CreateInstance<HeroSO>();
            hero.type = HeroType.Yuri;
            hero.stats = new StatsContainer();
            foreach (var id in new[] { Constant.HeroStat.HEALTH_DEF_ID, Constant.HeroStat.ARMOUR_DEF_ID, Constant.HeroStat.MOVEMENT_SPEED_DEF_ID })
            {
                var stat = ScriptableObject.CreateInstance<StatDefinition>();
                stat.id = id;
                stat.value.SetValue(100);
                hero.stats.definitions.Add(stat);
            }
            hero.customStats = new List<HeroCustomStat>();
            hero.defaultSkills = new List<SkillBaseSO>();
            var prefab = Engine.NewPrefab("Yuri", typeof(HeroHealth), typeof(HeroSkillHandler), typeof(HeroActor));
            Set(prefab.GetComponent<HeroActor>(), "_heroData", hero);
            prefab.GetComponent<HeroActor>().inventory = ScriptableObject.CreateInstance<DataLibrary>();
            hero.prefab = prefab.GetComponent<HeroActor>();
            var collection = ScriptableObject.CreateInstance<HeroCollection>();
            collection.heroes = new[] { hero };
            return collection;
        }

        /// <summary>A dungeon scene: level and character managers, enemy manager, popups and the dungeon manager T.</summary>
        protected T Scene<T>(Action<T> setup = null, bool heroFirst = false) where T : DungeonManager
        {
            var scene = new GameObject("Scene");
            scene.SetActive(false);
            scene.AddComponent<CharacterManager>().heroSet = Heroes();
            scene.AddComponent<DungeonLevelManager>();
            scene.AddComponent<EnemyManager>();
            var floor = scene.AddComponent<DungeonFloorLoader>();
            floor.target = scene.AddComponent<SpriteRenderer>();
            floor.floorSprites = new[] { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
            // Scene objects start in any order: with heroFirst the level manager readies the hero before the dungeon manager starts.
            var manager = (heroFirst ? scene : new GameObject("Dungeon")).AddComponent<T>();
            setup?.Invoke(manager);
            scene.SetActive(true);
            return manager;
        }

        /// <summary>A chapter of the game library whose first stage "1-1" plays the given setting; "1-2" follows it.</summary>
        protected DungeonTree Chapter(StageSetting stage)
        {
            var tree = ScriptableObject.CreateInstance<DungeonTree>();
            tree.stageNodes.Add(new StageNode { stageID = "1-1", stageSetting = stage });
            tree.stageNodes.Add(new StageNode { stageID = "1-2", stageSetting = Stage() });
            library.AddInitialDataObject(tree);
            return tree;
        }

        /// <summary>The dungeon scene's PopupManager holding the given popup prefabs.</summary>
        protected static void Popups(params BasePopup[] prefabs)
        {
            var go = new GameObject("Popups");
            go.SetActive(false);
            var manager = go.AddComponent<PopupManager>();
            manager.Canvas = go.AddComponent<Canvas>();
            manager.normalPopupParent = manager.overlayPopupParent = go.transform;
            manager.Database = ScriptableObject.CreateInstance<PopupDatabase>();
            manager.Database.popup = Array.ConvertAll(prefabs, p => new PopupDataEntity { type = p.Type, popupPrefab = p.gameObject });
            go.SetActive(true);
        }

        /// <summary>The stage result popup prefab with its titles, pages and buttons.</summary>
        protected static StageResultPopup ResultPrefab()
        {
            var popup = Engine.NewPrefab("StageResultPopup", typeof(CanvasGroup), typeof(StageResultPopup)).GetComponent<StageResultPopup>();
            popup.Type = PopupType.StageResultPopup;
            GameObject Child(string name)
            {
                var child = new GameObject(name);
                child.transform.SetParent(popup.transform, false);
                return child;
            }
            popup.ClearTitle = Child("ClearTitle");
            popup.FailedTitle = Child("FailedTitle");
            popup.RecordPage = Child("RecordPage");
            popup.ResultPage = Child("ResultPage");
            popup.NextStageButton = Child("NextStage");
            popup.ClearButtonLayout = Child("ClearButtons").AddComponent<UnityEngine.UI.GridLayoutGroup>();
            popup.FailedButtonLayout = Child("FailedButtons").AddComponent<UnityEngine.UI.GridLayoutGroup>();
            return popup;
        }

        /// <summary>The story "Dungeon" scene, entered on stage "1-1" of the chapter as the chapter select does.</summary>
        protected DungeonManager StoryDungeon(DungeonTree tree, bool heroFirst = false)
        {
            Boot();
            var stage = tree.GetStageNode("1-1").stageSetting;
            MMPersistentSingleton<SceneNavigator>.Instance.param = new SceneLoadParams(tree.initialGuid, "1-1", stage);
            Popups(ResultPrefab());
            return Scene<DungeonManager>(heroFirst: heroFirst);
        }

        /// <summary>Runs until the stage result shows.</summary>
        protected static StageResultPopup Result()
        {
            Assert.True(Engine.RunUntil(() => PopupManager.VisiblePopups.Count > 0, 600));
            return (StageResultPopup)PopupManager.VisiblePopups.Single();
        }

        /// <summary>A feedback player holding the feedback.</summary>
        protected static MoreMountains.Feedbacks.MMF_Player Feedback(MoreMountains.Feedbacks.MMF_Feedback feedback)
        {
            var player = new GameObject("Feedback").AddComponent<MoreMountains.Feedbacks.MMF_Player>();
            player.FeedbacksList.Add(feedback);
            return player;
        }

        protected static HeroActor Hero => HeroManager.Instance.Hero;

        protected static List<BaseEnemyPresenter> Enemies() =>
            EnemyManager.Instance.GetAllEnemies().Select(e => e.EnemyPresenter).ToList();

        /// <summary>The names of the clips playing on the music track.</summary>
        protected static IEnumerable<string> Music() =>
            MMSoundManager.Instance.GetSoundsPlaying(MMSoundManager.MMSoundManagerTracks.Music).Select(s => s.Source.clip.name);

        /// <summary>Kills every living enemy as a hit would.</summary>
        protected static void KillAll()
        {
            foreach (var enemy in Enemies()) enemy.Death(new RequestDeathEnemy(enemy.Id));
        }
    }
}
