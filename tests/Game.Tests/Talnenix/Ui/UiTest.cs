using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Dradaria.Inputs;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>
    /// Tests of the village, menus and popups: a fresh engine with what the scenes would hold, built on demand.
    /// An exception caught by the player loop fails the test.
    /// </summary>
    public abstract partial class UiTest : EngineTest
    {
        protected UiTest()
        {
            FailOnLoggedExceptions();
            RunGameStartupMethods();
        }

        /// <summary>The scene's EventSystem (every scene has one; this one is kept across scene loads).</summary>
        protected static EventSystem Events()
        {
            var events = new GameObject("EventSystem").AddComponent<EventSystem>();
            Object.DontDestroyOnLoad(events.gameObject);
            return events;
        }

        /// <summary>The input scene: an InputDeviceManager with its PlayerInput and action asset (a Submit action on the pad's
        /// south button and the space key tells it the device in use); Start runs on the first frame.</summary>
        protected static InputActionMap InputScene()
        {
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            var map = asset.AddActionMap("UI");
            map.AddAction("Submit", binding: "<Gamepad>/buttonSouth").AddBinding("<Keyboard>/space");
            var go = new GameObject("Input");
            var player = go.AddComponent<PlayerInput>();
            player.actions = asset;
            var manager = go.AddComponent<InputDeviceManager>();
            Set(manager, "playerInput", player);
            Set(manager, "inputActionAsset", asset);
            Engine.Step();
            return map;
        }

        /// <summary>Presses and releases a control.</summary>
        protected static void Tap(InputControl control)
        {
            InputState.Change(control, 1f);
            InputState.Change(control, 0f);
        }

        /// <summary>A scene object with the component T, its fields set as the inspector would before it wakes.</summary>
        protected static T Scene<T>(string name, Action<T> setup) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            setup(component);
            go.SetActive(true);
            return component;
        }

        /// <summary>The boot scene's localization manager over the "UI" string table, filled with the given key/text pairs, after Init.</summary>
        protected static TALNENIXLocalizationManager Texts(params (string key, string text)[] entries)
        {
            foreach (var (key, text) in entries) LocalizationSettings.StringDatabase.SetEntry("UI", key, text);
            var manager = Scene<TALNENIXLocalizationManager>("Localization", m =>
                Set(m, "_stringTables", new List<LocalizedStringTable> { new LocalizedStringTable { TableReference = "UI" } }));
            if (!TALNENIXSaveLoadManager.HasInstance) TALNENIXSaveLoadManager.Instance.Init();
            manager.Init();
            return manager;
        }

        /// <summary>The boot scene's sound manager, its settings kept in the save's local storage.</summary>
        protected static MoreMountains.Tools.MMSoundManager Sound() => Scene<TALNENIXSoundManager>("Sound",
            m => m.settingsSo = ScriptableObject.CreateInstance<TALNENIX.Service.TALNENIXSoundManagerSettingsSO>());

        /// <summary>A menu page prefab holding the settings tab.</summary>
        protected static T SettingsPage<T>() where T : BasePage
        {
            var page = Prefab<T>();
            Set(page, "_tabHandler", SettingTab(page));
            return page;
        }

        /// <summary>The settings tab of a menu page prefab (inactive until the page shows it).</summary>
        protected static SettingTabHandler SettingTab(Component page)
        {
            var tab = Child<SettingTabHandler>(page, "Settings", t =>
            {
                t.BGMSlider = t.gameObject.AddComponent<Slider>();
                t.SFXSlider = Child<Slider>(t, "Sfx");
                t.UISoundSlider = Child<Slider>(t, "Ui");
                t.resolutionText = Child<TMPro.TextMeshProUGUI>(t, "Resolution");
                t.fullScreenModeText = Child<UnityEngine.Localization.Components.LocalizeStringEvent>(t, "Mode");
                t.closeButtonText = Child<UnityEngine.Localization.Components.LocalizeStringEvent>(t, "Close");
                t.textTable = new LocalizedStringTable { TableReference = "UI" };
                (t.applyTextEntry, t.closeTextEntry) = ("apply", "close");
                t.OnBGMVolumeChanged = new UnityEngine.Events.UnityEvent();
                t.OnLanguageChanged = new UnityEngine.Events.UnityEvent();
            });
            tab.gameObject.SetActive(false);
            return tab;
        }

        /// <summary>Hero assets of the given types (health, armour and speed 100), each with its hero prefab, in one collection (and the boot
        /// scene's config manager, whose experience table heroes read).</summary>
        protected static HeroCollection Heroes(params HeroType[] types)
        {
            var exp = ScriptableObject.CreateInstance<EXPConfigSO>();
            Set(exp, "maxLevel", 10);
            var global = ScriptableObject.CreateInstance<DungeonGlobalConfigSO>();
            Set(global, "dungeonLevelExpConfig", exp);
            Scene<TALNENIXConfigManager>("Configs", c => Set(c, "_dungeonGlobalConfig", global));
            var collection = ScriptableObject.CreateInstance<HeroCollection>();
            collection.heroes = Array.ConvertAll(types, type =>
            {
                var hero = ScriptableObject.CreateInstance<HeroSO>();
                (hero.name, hero.type, hero.nameKey) = (type.ToString(), type, "hero." + type);
                hero.icon = Sprite.Create(null, default, default);
                hero.stats = new StatsContainer();
                foreach (var id in new[] { Constant.HeroStat.HEALTH_DEF_ID, Constant.HeroStat.ARMOUR_DEF_ID, Constant.HeroStat.MOVEMENT_SPEED_DEF_ID })
                {
                    var stat = ScriptableObject.CreateInstance<StatDefinition>();
                    stat.id = id;
                    stat.value.SetValue(100);
                    hero.stats.definitions.Add(stat);
                }
                (hero.customStats, hero.defaultSkills) = (new List<HeroCustomStat>(), new List<SkillBaseSO>());
                var prefab = Engine.NewPrefab(hero.name, typeof(TALNENIX.World.HeroHealth), typeof(TALNENIX.World.HeroSkillHandler), typeof(TALNENIX.World.HeroActor));
                hero.prefab = prefab.GetComponent<TALNENIX.World.HeroActor>();
                Set(hero.prefab, "_heroData", hero);
                hero.prefab.inventory = ScriptableObject.CreateInstance<DataLibrary>();
                return hero;
            });
            return collection;
        }

        /// <summary>A child object with a component set up before it wakes, as a prefab's hierarchy holds it.</summary>
        protected static T Child<T>(Component parent, string name = null, Action<T> setup = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.SetActive(false);
            var component = go.GetComponent<T>() ?? go.AddComponent<T>();
            setup?.Invoke(component);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(true);
            return component;
        }

        /// <summary>A button with a label, under the parent.</summary>
        protected static Button LabelledButton(Component parent, string name)
        {
            var button = Child<Button>(parent, name);
            Child<Text>(button, "Label");
            return button;
        }

        /// <summary>The scene's PopupManager with its canvas and a database of the given prefabs, in that order (and the boot scene's GameManager).</summary>
        protected static PopupManager Popups(params BasePopup[] prefabs)
        {
            new GameObject("Game").AddComponent<MoreMountains.TopDownEngine.GameManager>();
            var go = new GameObject("Popups");
            go.SetActive(false);
            var manager = go.AddComponent<PopupManager>();
            manager.Canvas = go.AddComponent<Canvas>();
            manager.normalPopupParent = new GameObject("Normal").transform;
            manager.overlayPopupParent = new GameObject("Overlay").transform;
            manager.normalPopupParent.SetParent(go.transform);
            manager.overlayPopupParent.SetParent(go.transform);
            manager.Database = ScriptableObject.CreateInstance<PopupDatabase>();
            manager.Database.popup = Array.ConvertAll(prefabs, p => new PopupDataEntity { type = p.Type, popupPrefab = p.gameObject, overlay = p.isOverlay });
            go.SetActive(true);
            return manager;
        }

        /// <summary>A popup prefab of the given type.</summary>
        protected static T PopupPrefab<T>(PopupType type, bool overlay = false) where T : BasePopup
        {
            var popup = Prefab<T>(type.ToString());
            popup.Type = type;
            popup.isOverlay = overlay;
            return popup;
        }

        /// <summary>The common yes/no dialog prefab.</summary>
        protected static CommonConfirmPopup ConfirmPrefab()
        {
            var popup = PopupPrefab<CommonConfirmPopup>(PopupType.CommonConfirmPopup);
            popup.TitleText = Child<Text>(popup, "Title");
            popup.DescText = Child<Text>(popup, "Desc");
            popup.ConfirmButton = LabelledButton(popup, "Confirm");
            popup.CancelButton = LabelledButton(popup, "Cancel");
            return popup;
        }

        /// <summary>The scene's PageContainer with a database of the given page prefabs.</summary>
        protected static PageContainer Pages(params BasePage[] prefabs)
        {
            var container = new GameObject("Pages").AddComponent<PageContainer>();
            container.Database = ScriptableObject.CreateInstance<PageDatabase>();
            Set(container.Database, "pages", new List<BasePage>(prefabs));
            return container;
        }

        /// <summary>An initial data asset.</summary>
        protected static T Asset<T>(string title, Action<T> setup = null) where T : DataObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.title = title;
            setup?.Invoke(asset);
            return asset;
        }

        /// <summary>The boot scene's save manager holding the library (and the player manager with the player's data), not yet started.</summary>
        protected static TALNENIXSaveLoadManager SaveManager(DataLibrary library)
        {
            Scene<PlayerManager>("Player", players =>
            {
                Set(players, "data", library);
                Set(players, "playerData", Asset<PlayerData>("Player"));
                library.AddInitialDataObject(players.PlayerData);
            });
            return Scene<TALNENIXSaveLoadManager>("Save", save => Set(save, "dataLibraries",
                new List<TALNENIXDataLibraryWrapper> { new TALNENIXDataLibraryWrapper { Type = TALNENIXDataType.TALNENIX, DataLibrary = library } }));
        }

        /// <summary>The save manager after the player's data is loaded, as the title screen does.</summary>
        protected static TALNENIXSaveLoadManager LoadedSave(DataLibrary library)
        {
            var save = SaveManager(library);
            save.Init();
            save.LoadData().Forget();
            Assert.True(Engine.RunUntil(() => save.IsLoadSucceeded));
            return save;
        }
    }
}
