using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>
    /// Tests of the skill, shop, story, dungeon-HUD, infinity, adventure and dialogue screens: a fresh engine with what
    /// the scenes would hold, built on demand. An exception caught by the player loop fails the test.
    /// </summary>
    public abstract partial class ScreenTest : EngineTest
    {
        protected ScreenTest()
        {
            FailOnLoggedExceptions();
            RunGameStartupMethods();
        }

        /// <summary>A child object with a component, as a prefab's or a scene's hierarchy holds it.</summary>
        protected static T Child<T>(Component parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>A child with a RectTransform of the given size and the component T.</summary>
        protected static T Sized<T>(Component parent, string name, float width, float height) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>A scene object with the component T, its serialized fields set before it wakes.</summary>
        protected static T Scene<T>(Action<T> setup = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            setup?.Invoke(component);
            go.SetActive(true);
            return component;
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
        protected static CommonConfirmPopup ConfirmPrefab(PopupType type = PopupType.CommonConfirmPopup)
        {
            var popup = PopupPrefab<CommonConfirmPopup>(type);
            popup.TitleText = Child<Text>(popup, "Title");
            popup.DescText = Child<Text>(popup, "Desc");
            popup.ConfirmButton = Child<Button>(popup, "Confirm");
            popup.CancelButton = Child<Button>(popup, "Cancel");
            return popup;
        }

        /// <summary>
        /// The scene's EventSystem (kept across scene loads: every scene of the game has one), GameManager and
        /// PopupManager with a database of the given prefabs.
        /// </summary>
        protected static PopupManager Popups(params BasePopup[] prefabs)
        {
            UnityEngine.Object.DontDestroyOnLoad(new GameObject("EventSystem").AddComponent<EventSystem>().gameObject);
            new GameObject("Game").AddComponent<GameManager>();
            return Scene<PopupManager>(manager =>
            {
                manager.Canvas = manager.gameObject.AddComponent<Canvas>();
                manager.normalPopupParent = manager.overlayPopupParent = manager.transform;
                manager.Database = ScriptableObject.CreateInstance<PopupDatabase>();
                manager.Database.popup = Array.ConvertAll(prefabs, p => new PopupDataEntity { type = p.Type, popupPrefab = p.gameObject, overlay = p.isOverlay });
            });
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
        protected static T Asset<T>(string title = null, Action<T> setup = null) where T : DataObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.title = title ?? typeof(T).Name;
            setup?.Invoke(asset);
            return asset;
        }

        /// <summary>A currency asset holding the given amount.</summary>
        protected static TechtreeResources Currency(string title, int amount) => Asset<TechtreeResources>(title, r => r._value = amount);

        /// <summary>
        /// The boot scene's save manager with the game's data library (and the hero's and the dungeon's, if given) holding these assets,
        /// initialised with their runtime copies.
        /// </summary>
        protected static TALNENIXSaveLoadManager Save(DataObject[] assets, DataObject[] heroAssets = null, DataObject[] dungeonAssets = null)
        {
            var libraries = new List<TALNENIXDataLibraryWrapper> { new TALNENIXDataLibraryWrapper { Type = TALNENIXDataType.TALNENIX, DataLibrary = Library(assets) } };
            if (heroAssets != null) libraries.Add(new TALNENIXDataLibraryWrapper { Type = TALNENIXDataType.Hero, DataLibrary = Library(heroAssets) });
            if (dungeonAssets != null) libraries.Add(new TALNENIXDataLibraryWrapper { Type = TALNENIXDataType.Dungeon, DataLibrary = Library(dungeonAssets) });
            var save = Scene<TALNENIXSaveLoadManager>(s => Set(s, "dataLibraries", libraries));
            save.Init();
            Engine.Step();
            return save;
        }

        /// <summary>
        /// A keyboard key bound to an input action whose performed event reaches the handler, as a PlayerInput's event
        /// list wires it; returns the key.
        /// </summary>
        protected static InputControl Key(string key, Action<InputAction.CallbackContext> handler)
        {
            var action = new InputAction(key, "<Keyboard>/" + key);
            action.performed += handler;
            action.Enable();
            return InputSystem.AddDevice<Keyboard>()[key];
        }

        protected static void Press(InputControl key)
        {
            InputState.Change(key, 1f);
            InputState.Change(key, 0f);
        }

        /// <summary>Runs the frames of that many real seconds (scaled time stands still while the game is paused).</summary>
        protected static void RunRealtime(float seconds) => Engine.Run(Mathf.CeilToInt(seconds * 60));

        protected static Sprite NewSprite() => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);

        /// <summary>A slot-machine reel under the parent: its scroller, symbols and symbol cell prefab.</summary>
        protected static T Reel<T>(Component parent, Type cellView, int symbols = 3) where T : MonoBehaviour
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(36, 108);
            var reel = go.AddComponent<T>();
            Set(reel, "myScroller", go.AddComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>());
            Set(reel, "slotSymbols", Enumerable.Range(0, symbols).Select(_ => NewSprite()).ToList());
            var cell = Engine.NewPrefab("Symbol", typeof(RectTransform), cellView);
            Set(cell.GetComponent(cellView), "symbolImage", cell.AddComponent<Image>());
            Set(reel, "cellViewPrefab", cell.GetComponent(cellView));
            return reel;
        }

        /// <summary>One timed enhancement per slot symbol, each adding to the hero's attack power.</summary>
        protected static InstanceEnhanceData[] AttackBuffs(int count) => Enumerable.Range(0, count).Select(i =>
        {
            var buff = ScriptableObject.CreateInstance<InstanceEnhanceData>();
            (buff.Id, buff.Type, buff.TargetStatId, buff.Operation) = ("Buff " + i, InstanceEnhanceType.StatUpgrade, Constant.HeroStat.ATTACK_POWER_DEF_ID, OperatorType.Add);
            return buff;
        }).ToArray();

        protected static UnityEngine.Timeline.TimelineAsset Timeline(double seconds) =>
            Set(ScriptableObject.CreateInstance<UnityEngine.Timeline.TimelineAsset>(), "m_FixedDuration", seconds);

        /// <summary>The runtime copy of an asset.</summary>
        protected static T Live<T>(T asset) where T : DataObject => (T)asset.runtimeClone;
    }
}
