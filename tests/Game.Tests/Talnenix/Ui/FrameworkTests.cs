/*
 * Tests the UI framework: pages, popup queueing, the confirm dialog, tab toggles, default focus,
 * grid navigation, input triggers and combos, device and platform enablers, flag-driven visibility
 * and localized labels. Many tests build components inactive or through Scene, so serialized
 * fields are set before the component enables. Each test then drives the components with UI
 * events, pad and keyboard taps or engine frames. The assertions check what is shown, selected or
 * counted. Popup behaviour depends on the prefabs registered through Popups. The input tests use
 * the action map that InputScene returns, and Trigger enables that map's Submit action before
 * creating a trigger on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dradaria.Common.Enum;
using System.IO;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.StandIn;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using Welnoria.Localization;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>Pages, popups, the confirm dialog, tabs, focus, input triggers, enablers and labels.</summary>
    public class FrameworkTests : UiTest
    {
        /// <summary>
        /// The local storage file under the data path, which the first test waits for after the
        /// last page closes.
        /// </summary>
        string SaveFile => Path.Combine(DataPath, "TALNENIXDatabase", "localstorage.bin");

        [Fact]
        public void ShowingAPageClosesTheOthersAndPopupsAndPausesUntilTheLastCloses()
        {
            Events();
            Popups(ConfirmPrefab());
            var pages = Pages(Prefab<BattleModeSelectPage>(), Prefab<ContractPage>());
            LoadedSave(Library());
            // A confirm popup is already open when the page is shown, and showing the page is
            // expected to close it.
            var confirm = PopupManager.OpenCommonConfirmPopup("Quit?");

            // Showing a page parents it under the container, opens and activates it, and pauses
            // the game.
            var first = pages.ShowPage(PageType.BattleModeSelectPage);
            Assert.Same(pages.transform, first.transform.parent);
            Assert.True(first.IsOpen && first.gameObject.activeSelf);
            Assert.False(confirm.IsOpen);
            Assert.True(GameManager.Instance.Paused);

            // A second ShowPage of the same type returns the same instance. Closing it unpauses
            // the game, and local storage is expected on disk before RunUntil gives up.
            Assert.Same(first, pages.ShowPage(PageType.BattleModeSelectPage));
            first.Close();
            Assert.False(GameManager.Instance.Paused);
            Assert.True(Engine.RunUntil(() => File.Exists(SaveFile)));
        }

        /// <summary>A part of a popup that hears the popup's show and hide messages.</summary>
        sealed class ShowHideListener : MonoBehaviour
        {
            /// <summary>
            /// Each message name is recorded as it arrives, and the reward popup is expected to
            /// send show, then hide, then hidden.
            /// </summary>
            public readonly List<string> heard = new List<string>();
            void OnShow() => heard.Add("show");
            void OnHide() => heard.Add("hide");
            void OnHidden() => heard.Add("hidden");
        }

        [Fact]
        public void QueuedPopupsOpenOneByOneOnCloseWithTheNewSkillPopupFirst()
        {
            var opened = new List<PopupType>();
            // Each open passes through the PopupOpenEvent registry, so the order of opens can be
            // checked after all the closes.
            PopupOpenEvent.Delegate record = p => opened.Add(p.Type);
            PopupOpenEvent.Register(record);
            var reward = PopupPrefab<BasePopup>(PopupType.RewardPopup);
            reward.gameObject.AddComponent<ShowHideListener>();
            Popups(reward, PopupPrefab<BasePopup>(PopupType.NewSkillPopup),
                PopupPrefab<BasePopup>(PopupType.LevelUpNoticePopup), PopupPrefab<BasePopup>(PopupType.NpcInfoPopup, overlay: true));

            // Reward opens at once, while LevelUp and NewSkill wait in the queue. The overlay
            // NpcInfo opens on top without waiting, so it is the top popup.
            PopupManager.QueuingPopup(PopupType.RewardPopup);
            PopupManager.QueuingPopup(PopupType.LevelUpNoticePopup);
            PopupManager.QueuingPopup(PopupType.NewSkillPopup, p => p.name = "Set up");
            PopupManager.QueuingPopup(PopupType.NpcInfoPopup);
            Assert.True(GameManager.Instance.Paused);
            Assert.Equal(PopupType.NpcInfoPopup, PopupManager.TopPopup.Type);

            // Closing Reward opens NewSkill before LevelUp, though NewSkill was queued later, and
            // its setup callback runs on it. The open order is therefore Reward, NpcInfo,
            // NewSkill, LevelUp.
            PopupManager.ClosePopup(PopupType.NpcInfoPopup);
            PopupManager.ClosePopup(PopupType.RewardPopup);
            Assert.Equal(new[] { "show", "hide", "hidden" }, PopupManager.GetPopup(PopupType.RewardPopup).GetComponent<ShowHideListener>().heard);
            Assert.Equal("Set up", PopupManager.GetPopup(PopupType.NewSkillPopup).name);
            PopupManager.ClosePopup(PopupType.NewSkillPopup);
            PopupManager.ClosePopup(PopupType.LevelUpNoticePopup);

            PopupOpenEvent.Unregister(record);
            Assert.Equal(new[] { PopupType.RewardPopup, PopupType.NpcInfoPopup, PopupType.NewSkillPopup, PopupType.LevelUpNoticePopup }, opened);
            Assert.False(GameManager.Instance.Paused);
            // The last popup opened is expected not to sit first among its siblings.
            Assert.True(PopupManager.GetPopup(PopupType.LevelUpNoticePopup).transform.GetSiblingIndex() > 0);

            // While a tutorial runs, queuing a popup is expected to open nothing.
            TutorialManager.Instance.isTutorialRunning = true;
            PopupManager.QueuingPopup(PopupType.RewardPopup);
            Assert.False(PopupManager.IsAnyOpen());
        }

        [Fact]
        public void TheConfirmDialogShowsItsTextsAndRunsTheChosenCallbackOnce()
        {
            var events = Events();
            Popups(ConfirmPrefab());
            int yes = 0, no = 0;

            // The title, the description and both button labels land in the dialog's texts, and
            // the confirm button takes focus by default.
            var popup = (CommonConfirmPopup)PopupManager.OpenCommonConfirmPopup("Reset?", "All progress", "Yes", "No", () => yes++, () => no++);
            Assert.Equal(("Reset?", "All progress", "Yes", "No"), (popup.TitleText.text, popup.DescText.text,
                popup.ConfirmButton.GetComponentInChildren<UnityEngine.UI.Text>().text, popup.CancelButton.GetComponentInChildren<UnityEngine.UI.Text>().text));
            Assert.Same(popup.ConfirmButton.gameObject, events.currentSelectedGameObject);
            // The second click runs no callback, so yes stays at 1, and the dialog is already
            // closed after the first click.
            popup.ConfirmButton.onClick.Invoke();
            popup.ConfirmButton.onClick.Invoke();
            Assert.Equal((1, 0), (yes, no));
            Assert.False(popup.IsOpen);

            // A callback may open the next notice; the notice's OK button closes it.
            PopupManager.OpenCommonConfirmPopup("Buy?", onConfirm: () => PopupManager.OpenCommonConfirmPopup("Bought"), isSelectConfirm: false);
            // With isSelectConfirm false, focus goes to the cancel button. The dialog is a single
            // instance, so the callback's "Bought" notice reuses it and it stays open.
            Assert.Same(popup.CancelButton.gameObject, events.currentSelectedGameObject);
            popup.ConfirmButton.onClick.Invoke();
            Assert.True(popup.IsOpen);
            Assert.Equal("Bought", popup.TitleText.text);
            popup.ConfirmButton.onClick.Invoke();
            Assert.False(popup.IsOpen);

            // Closing without a choice counts as cancel.
            PopupManager.OpenCommonConfirmPopup("Quit?", onConfirm: () => yes++, onCancel: () => no++, isOnlyConfirm: true);
            // isOnlyConfirm hides the cancel button. CloseAllPopup then runs onCancel, which takes
            // no from 0 to 1 while yes stays at 1.
            Assert.False(popup.CancelButton.gameObject.activeSelf);
            PopupManager.CloseAllPopup();
            Assert.Equal((1, 1), (yes, no));
        }

        [Fact]
        public void ClickingATabSelectsItAndTurnsTheOtherTabsOfItsKindOff()
        {
            var events = Events();
            // Each tab is built inactive, so its type and toggle are set before it enables.
            EquipmentMenuTabButton Tab(InventoryTabType type)
            {
                var go = new GameObject(type.ToString());
                go.SetActive(false);
                var toggle = go.AddComponent<OnOffColorToggle>();
                toggle.TargetImage = go.AddComponent<Image>();
                var tab = go.AddComponent<EquipmentMenuTabButton>();
                Set(tab, "_type", type);
                Set(tab, "toggle", toggle);
                go.SetActive(true);
                return tab;
            }
            var weapon = Tab(InventoryTabType.Weapon);
            var ring = Tab(InventoryTabType.Ring);
            MenuTabButton<InventoryTabType> selected = null;
            ring.OnSelectAction += t => selected = t;

            // A pointer click sent through ExecuteEvents selects ring and reports it to the
            // handler. Weapon is turned off and tinted grey.
            ExecuteEvents.Execute(ring.gameObject, new PointerEventData(events), ExecuteEvents.pointerClickHandler);
            Assert.Same(ring, selected);
            Assert.Equal((false, true), (weapon.Toggle.IsOn.Value, ring.Toggle.IsOn.Value));
            Assert.Equal(Color.grey, weapon.Toggle.TargetImage.color);

            // Selecting weapon from code swaps the two states back and tints weapon white.
            weapon.Select();
            Assert.Equal((true, false), (weapon.Toggle.IsOn.Value, ring.Toggle.IsOn.Value));
            Assert.Equal(Color.white, weapon.Toggle.TargetImage.color);
        }

        [Fact]
        public void AnEnabledDefaultSelecterFocusesItsFirstUsableEntryUnlessALaterOneIsActive()
        {
            var events = Events();
            InputScene();
            // Selecters are returned inactive with both focus flags on, so enabling each one later
            // is what makes it pick a focus.
            EventSystemDefaultSelecter Selecter(string name, params Selectable[] entries)
            {
                var go = new GameObject(name);
                go.SetActive(false);
                var selecter = go.AddComponent<EventSystemDefaultSelecter>();
                selecter.IsOnEnabled = selecter.IsOnNoneSelected = true;
                selecter.SelectableList.AddRange(entries);
                return selecter;
            }
            // The non-interactable first entry is skipped, so the page focuses Play.
            var locked = new GameObject("Locked").AddComponent<Button>();
            locked.interactable = false;
            var play = new GameObject("Play").AddComponent<Button>();
            var page = Selecter("Page", locked, play);
            var yes = new GameObject("Yes").AddComponent<Button>();
            var popup = Selecter("Popup", yes);

            page.gameObject.SetActive(true);
            Engine.Step();
            Assert.Same(play.gameObject, events.currentSelectedGameObject);

            // The popup, enabled later, takes focus, and a following Process call on the page
            // leaves that focus in place.
            popup.gameObject.SetActive(true);
            Engine.Step();
            Assert.Same(yes.gameObject, events.currentSelectedGameObject);
            page.Process();
            Assert.Same(yes.gameObject, events.currentSelectedGameObject);

            // Losing focus for good hands it back to the page.
            popup.gameObject.SetActive(false);
            // With the popup off and Yes hidden, focus is back on Play six frames later.
            yes.gameObject.SetActive(false);
            Engine.Run(6);
            Assert.Same(play.gameObject, events.currentSelectedGameObject);
        }

        [Fact]
        public void GridNavigationLinksNeighboursAndLeavesByTheExits()
        {
            // Three columns and five cells lay out as 0 1 2 over 3 4, with Tabs as the exit above
            // the top row.
            var grid = new GameObject("Grid").AddComponent<GridLayoutGroup>();
            grid.constraintCount = 3;
            var restrictor = grid.gameObject.AddComponent<GridUINavigationRestrictor>();
            var cells = new Button[5];
            for (int i = 0; i < cells.Length; i++) cells[i] = Child<Button>(grid, "Cell" + i);
            restrictor.upExit = new GameObject("Tabs").AddComponent<Button>();

            // Cell 1 links up to the exit and down to cell 4. Cell 2 has no cell below it and also
            // links down to 4. Cell 2 gets no right link and cell 3 no left link.
            restrictor.ApplyNavigation();

            Assert.Equal(UnityEngine.UI.Navigation.Mode.Explicit, cells[0].navigation.mode);
            Assert.Same(restrictor.upExit, cells[1].navigation.selectOnUp);
            Assert.Same(cells[4], cells[1].navigation.selectOnDown);
            Assert.Same(cells[4], cells[2].navigation.selectOnDown);
            Assert.Same(cells[1], cells[4].navigation.selectOnUp);
            Assert.Same(cells[2], cells[1].navigation.selectOnRight);
            Assert.Null(cells[2].navigation.selectOnRight);
            Assert.Null(cells[3].navigation.selectOnLeft);
        }

        /// <summary>A UI trigger on the input scene's Submit action (the pad's south button), as a prompt's prefab holds it.</summary>
        static InputActionTrigger Trigger(InputActionMap map, string name, UnityAction onPerformed, Action<InputActionTrigger> setup)
        {
            // The Submit action is enabled before the trigger is created on it.
            map.asset.FindAction("Submit").Enable();
            return Scene<InputActionTrigger>(name, t =>
            {
                Set(t, "inputAction", InputActionReference.Create(map.asset.FindAction("Submit")));
                (t.OnPerformed, t.OnPerformedWithContext) = (new UnityEvent(), new UnityEvent<InputAction.CallbackContext>());
                t.OnPerformed.AddListener(onPerformed);
                setup(t);
            });
        }

        [Fact]
        public void APressedActionFiresItsTriggerOneFrameLaterUnlessTheGameIsPaused()
        {
            var map = InputScene();
            var pad = InputSystem.AddDevice<Gamepad>();
            int performed = 0;
            Trigger(map, "Confirm", () => performed++, t => t.IsIgnoredWhenGamePaused = true);

            // The tap does not fire the trigger at once, and the trigger has fired once after two
            // frames.
            Tap(pad.buttonSouth);
            Assert.Equal(0, performed);
            Engine.Run(2);
            Assert.Equal(1, performed);

            // While paused, a trigger set to ignore pauses does not fire, so the count stays at 1.
            GameManager.Instance.Pause();
            Tap(pad.buttonSouth);
            Engine.Run(2);
            Assert.Equal(1, performed);
        }

        [Fact]
        public void ALaterTriggerOnTheSameActionTakesThePressFromEarlierOnes()
        {
            var map = InputScene();
            var pad = InputSystem.AddDevice<Gamepad>();
            int page = 0, popup = 0;
            // Both triggers ignore presses taken by another trigger on the same action, and the
            // later one is expected to get the tap.
            Trigger(map, "Page confirm", () => page++, t => t.IsIgnoredBySameInputActionInHierarchy = true);
            var popupTrigger = Trigger(map, "Popup confirm", () => popup++, t => t.IsIgnoredBySameInputActionInHierarchy = true);

            Tap(pad.buttonSouth);
            Engine.Run(2);
            Assert.Equal((0, 1), (page, popup));
            // With the popup trigger inactive, the page trigger gets the next tap.
            popupTrigger.gameObject.SetActive(false);
            Tap(pad.buttonSouth);
            Engine.Run(2);
            Assert.Equal((1, 1), (page, popup));
        }

        [Fact]
        public void ACommandComboCompletesOnlyWhenItsStepsComeInOrderInTime()
        {
            var map = InputScene();
            var pad = InputSystem.AddDevice<Gamepad>();
            var up = map.AddAction("Up", binding: "<Gamepad>/buttonNorth");
            var right = map.AddAction("Right", binding: "<Gamepad>/buttonEast");
            var go = new GameObject("Cheat");
            go.SetActive(false);
            var combo = go.AddComponent<InputCommandsComboActivator>();
            // The combo is Up then Right, which are the pad's north and east buttons.
            Set(combo, "_comboSequence", new List<InputActionReference> { InputActionReference.Create(up), InputActionReference.Create(right) });
            Set(combo, "_onComboCompleted", new UnityEvent());
            int completed = 0, performed = 0;
            combo.OnComboCompleted.AddListener(() => completed++);
            combo.OnPerformed = new UnityEvent();
            combo.OnPerformed.AddListener(() => performed++);
            go.SetActive(true);

            // One second between the two steps is too long, so the east tap does not complete the
            // combo.
            Tap(pad.buttonNorth);
            Engine.RunSeconds(1f);
            Tap(pad.buttonEast);
            Assert.Equal(0, completed);

            // East, north, north, east still ends in one completion. The leading east and the
            // repeated north are absorbed, and completion comes on the tap itself. OnPerformed
            // follows once within two frames.
            Tap(pad.buttonEast);
            Tap(pad.buttonNorth);
            Tap(pad.buttonNorth);
            Tap(pad.buttonEast);
            Assert.Equal(1, completed);
            Engine.Run(2);
            Assert.Equal(1, performed);
        }

        [Fact]
        public void DevicePromptsFollowTheDeviceInUseAndALaterEnablerHidesEarlierOnes()
        {
            InputScene();
            var keyboard = InputSystem.AddDevice<Keyboard>();
            var pad = InputSystem.AddDevice<Gamepad>("DualSenseGamepadHID");
            GameObject Enabler(InputDeviceType device, bool ignoreOthers)
            {
                var target = new GameObject(device + " prompt");
                Scene<InputDeviceEnabler>(device + " enabler", e =>
                {
                    (e.InputDeviceType, e.IsIgnoreOtherEnabler) = (device, ignoreOthers);
                    e.targetList.Add(target);
                });
                return target;
            }
            // Both device enablers ignore other enablers, so the keyboard shows its keys and the
            // pad shows its buttons.
            var keys = Enabler(InputDeviceType.Keyboard, true);
            var buttons = Enabler(InputDeviceType.Gamepad, true);
            var psIcon = new GameObject("PS icon");
            // The PS icon target is expected hidden after the keyboard tap and shown after the pad
            // tap.
            Scene<ActiveOnPlayStation>("PS", a => Set(a, "targets", new List<GameObject> { psIcon }));

            Tap(keyboard["space"]);
            Assert.Equal((true, false, false), (keys.activeSelf, buttons.activeSelf, psIcon.activeSelf));
            Tap(pad.buttonSouth);
            Assert.Equal((false, true, true), (keys.activeSelf, buttons.activeSelf, psIcon.activeSelf));

            // Any-device enablers that do not ignore others are created in turn: a later one hides
            // the earlier one, and disabling the later one shows the earlier one again.
            var pageHint = Enabler(InputDeviceType.None, false);
            Assert.True(pageHint.activeSelf);
            var popupHint = Enabler(InputDeviceType.None, false);
            Assert.Equal((false, true), (pageHint.activeSelf, popupHint.activeSelf));
            InputDeviceEnablerOf(popupHint).gameObject.SetActive(false);
            Assert.True(pageHint.activeSelf);

            GameObject Platform(DevicePlatformType platform)
            {
                var target = new GameObject(platform + " only");
                Scene<DevicePlatformTypeEnabler>(platform + " enabler", e =>
                {
                    (e.IsIgnoreOtherEnabler, e.DevicePlatformTypes) = (true, new List<DevicePlatformType> { platform });
                    e.targetList.Add(target);
                });
                return target;
            }
            // The platform is expected to be Standalone, so the Standalone-only target shows and
            // the Steam-only one stays hidden.
            Assert.Equal(DevicePlatformType.Standalone, DevicePlatformTypeManager.Instance.DevicePlatformType);
            Assert.True(Platform(DevicePlatformType.Standalone).activeSelf);
            Assert.False(Platform(DevicePlatformType.Steam).activeSelf);
        }

        /// <summary>
        /// Single throws unless exactly one enabler in the scene lists the target.
        /// </summary>
        static InputDeviceEnabler InputDeviceEnablerOf(GameObject target) =>
            Object.FindObjectsByType<InputDeviceEnabler>(FindObjectsSortMode.None).Single(e => e.targetList.Contains(target));

        [Fact]
        public void FlagsCanvasGroupsAndHotBarsShowOrHideTheirTargets()
        {
            var flag = Asset<UIOnOffVariable>("Shop unlocked");
            var library = Library(flag);
            var shop = new GameObject("Shop button");
            var lockIcon = new GameObject("Lock");
            // One flag drives three components on one object, which stays inactive until all are
            // set: one enabler shows the shop, one hides the lock, and one sets a canvas group's
            // alpha.
            var go = new GameObject("Conditions");
            go.SetActive(false);
            var show = go.AddComponent<ConditionalGOEnabler>();
            (show.dataLibrary, show.onOffVariable) = (library, flag);
            show.targetList.Add(shop);
            var hide = go.AddComponent<ConditionalGOEnabler>();
            (hide.dataLibrary, hide.onOffVariable, hide.isReverse) = (library, flag, true);
            hide.targetList.Add(lockIcon);
            var panel = go.AddComponent<ConditionalUIComponent>();
            (panel.dataLibrary, panel.onOffVariable, panel.targetUI) = (library, flag, go.AddComponent<CanvasGroup>());
            go.SetActive(true);
            Engine.Step();
            // With the flag off after a frame, the shop is hidden, the lock is shown and the alpha
            // is 0.
            Assert.Equal((false, true, 0f), (shop.activeSelf, lockIcon.activeSelf, panel.targetUI.alpha));

            ((UIOnOffVariable)flag.runtimeClone).IsEnable = true;
            Assert.Equal((true, false, 1f), (shop.activeSelf, lockIcon.activeSelf, panel.targetUI.alpha));

            // The later auto enabler leaves the earlier one's canvas group non-interactable until
            // the later one is deactivated.
            var page = new GameObject("Page").AddComponent<CanvasGroupAutoEnabler>();
            var popup = new GameObject("Popup").AddComponent<CanvasGroupAutoEnabler>();
            Assert.False(page.GetComponent<CanvasGroup>().interactable);
            popup.gameObject.SetActive(false);
            Assert.True(page.GetComponent<CanvasGroup>().interactable);

            var top = new GameObject("Top").AddComponent<HotBar>();
            var bottom = new GameObject("Bottom").AddComponent<HotBar>();
            bottom.type = HotBarType.Bottom;
            var menu = new GameObject("Menu").AddComponent<HotBarActivater>();
            // Deactivate with Both hides the top and bottom bars, and Activate with Bottom then
            // shows only the bottom bar. The enum values are passed as int.
            menu.Deactivate((int)HotBarActivateType.Both);
            Assert.Equal((false, false), (top.gameObject.activeSelf, bottom.gameObject.activeSelf));
            menu.Activate((int)HotBarActivateType.Bottom);
            Assert.Equal((false, true), (top.gameObject.activeSelf, bottom.gameObject.activeSelf));
        }

        [Fact]
        public void LabelsShowTheirLocalizedTextsAndFollowLanguageChanges()
        {
            var tips = new[] { Asset<UILocalization>("Tip 1"), Asset<UILocalization>("Tip 2") };
            Library(tips);
            // The tips are keyed by their initialGuid in the text table, so the loop shows Dodge!,
            // then Eat fish.
            var localization = Texts(("village", "village"), (tips[0].initialGuid, "Dodge!"), (tips[1].initialGuid, "Eat fish."), ("SortByRarity", "By rarity"));
            // The toUpperFirst modifier turns village into Village.
            var title = Scene<LocalizeText>("Title", l => (l.Key, l.modifier, l.uiText) = ("village", LocalizeText.Modifiers.toUpperFirst, l.gameObject.AddComponent<Text>()));
            var loop = Scene<LoopText>("Tips", l => (l.loopTexts, l.textToLoop) = (new List<UILocalization>(tips), l.gameObject.AddComponent<Text>()));
            Engine.Step();
            Assert.Equal("Village", title.uiText.text);
            Assert.Equal("Dodge!", loop.textToLoop.text);

            // After each 3.5 seconds the loop moves to the next tip, and after the last tip it
            // wraps back to the first.
            Engine.RunSeconds(3.5f);
            Assert.Equal("Eat fish.", loop.textToLoop.text);
            Engine.RunSeconds(3.5f);
            Assert.Equal("Dodge!", loop.textToLoop.text);

            // A ko locale is added with its own village entry, and switching to it rewrites the
            // label without another frame.
            var korean = ScriptableObject.CreateInstance<Locale>();
            korean.Identifier = new LocaleIdentifier("ko");
            LocalizationSettings.AvailableLocales.Locales.Add(korean);
            LocalizationSettings.StringDatabase.SetEntry("UI", "village", "마을");
            localization.SetLanguage("ko");
            Assert.Equal("마을", title.uiText.text);

            // The sort label starts on the key None. SetSortType(SortByRarity) is expected to
            // yield By rarity, the text given for that key above.
            var sort = Scene<LocalizeStringForSortType>("Sort", s => Set(s, "localizedString", new LocalizedString("UI", "None")));
            sort.SetSortType(InventorySortType.SortByRarity);
            Assert.Equal("By rarity", sort.LocalizedString.GetLocalizedString());
        }
    }
}
