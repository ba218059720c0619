/*
 * Drives the title screen and the settings, pause, help, ending and jukebox UI through scripted
 * scenes, then checks scene changes, save storage and sound after each simulated click or input.
 * Each test builds its scene with the base class helpers and then advances the engine with Step,
 * Run, RunSeconds or RunUntil before asserting, since the screens react over frames rather than at
 * once. Title assembles the intro screen once the managers it needs exist, and Wired hooks each
 * button to the intro handler it belongs to. The tutorial asset is kept in a field so the save
 * written by a test and the intro's check refer to the same object.
 */
using System.Collections.Generic;
using System.IO;
using Dradaria.SpriteAnimators;
using MemoryPack;
using MoreMountains.Tools;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Service;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>The title screen, new game or continue, settings.</summary>
    public class TitleTests : UiTest
    {
        /// <summary>
        /// Set on the first call to Title and reused, so the tutorial guid written into a save
        /// matches the tutorial the intro checks.
        /// </summary>
        TutorialData tutorial;

        /// <summary>The Intro scene (with the boot scene's managers): the title screen with its buttons wired as in the scene.</summary>
        IntroScreen Title()
        {
            // xUnit creates a new test class instance for each test, so this asset is loaded at
            // most once per test.
            tutorial ??= Asset<TutorialData>("First steps");
            Events();
            Popups(ConfirmPrefab());
            Pages(SettingsPage<IntroMenuPage>());
            // The tutorial goes into the save manager's library; the continue test later reads the
            // completion flag on its runtime clone.
            SaveManager(Library(tutorial));
            Scene<HeroAbilityManager>("Abilities", m => m.heroAbilitySet = ScriptableObject.CreateInstance<HeroAbilitySet>());
            Sound();
            // The intro is created last, after events, popups, pages, save, abilities and sound
            // exist, and its setup assigns the next level, the tutorial to check, the containers,
            // the video player and the four buttons.
            return Scene<IntroScreen>("Intro", intro =>
            {
                (intro.NextLevel, intro.tutorialToCheck) = ("Village", tutorial);
                (intro.TitleContainer, intro.SelectButtonContainer) = (new GameObject("Title"), new GameObject("Buttons"));
                intro.VideoPlayer = new GameObject("Video").AddComponent<VideoPlayer>();
                intro.NewButton = Wired(intro.SelectButtonContainer, intro.OnNewButtonClick);
                intro.ContinueButton = Wired(intro.SelectButtonContainer, intro.OnContinueButtonClick);
                intro.SettingButton = Wired(intro.SelectButtonContainer, intro.OnSettingButtonClick);
                intro.QuitButton = Wired(intro.SelectButtonContainer, intro.OnQuitButtonClick);
            });
        }

        static Button Wired(GameObject parent, UnityEngine.Events.UnityAction onClick)
        {
            // The handler's method name becomes the child's name, such as OnNewButtonClick, which
            // keeps the four buttons apart under the shared container.
            var button = Child<Button>(parent.transform, onClick.Method.Name);
            button.onClick.AddListener(onClick);
            return button;
        }

        [Fact]
        public void AFirstStartOffersANewGameThatGoesToTheTutorialAndIdlingPlaysTheVideo()
        {
            var intro = Title();
            // One step lets the intro start; RunUntil's result is asserted so that a timeout fails
            // the test instead of passing silently.
            Engine.Step();
            Assert.True(Engine.RunUntil(() => intro.SelectButtonContainer.activeSelf));
            // With no save on disk only New is shown, and it holds the event system's selection.
            Assert.Equal((true, false), (intro.NewButton.gameObject.activeSelf, intro.ContinueButton.gameObject.activeSelf));
            Assert.Same(intro.NewButton.gameObject, EventSystem.current.currentSelectedGameObject);

            // After 31 idle seconds the intro video is playing; while it plays, a New click does
            // not reach the Tutorial scene even after two more seconds.
            Engine.RunSeconds(31f);
            Assert.True(intro.VideoPlayer.isPlaying);
            intro.NewButton.onClick.Invoke();
            Engine.RunSeconds(2f);
            Assert.NotEqual("Tutorial", SceneManager.GetActiveScene().name);

            // With the video off, the New click disables Settings at once and the Tutorial scene
            // then loads.
            intro.OnVideoPlayerOff();
            intro.NewButton.onClick.Invoke();
            Assert.False(intro.SettingButton.interactable);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Tutorial"));
        }

        [Fact]
        public void ASavedGameIsContinuedInTheVillageOnceTheTutorialIsDone()
        {
            var intro = Title();
            // The storage holds a completed entry for the cached tutorial's guid and is written
            // with MemoryPack under DataPath before the first step, so the intro finds it when it
            // starts.
            var storage = new LocalStorage("");
            storage.Set(LocalSaveKey.PLAYER_CACHE, new PlayerDTO { Tutorials = { new TutorialDTO { Id = tutorial.guid, IsComplete = true } } });
            Directory.CreateDirectory(Path.Combine(DataPath, "TALNENIXDatabase"));
            File.WriteAllBytes(Path.Combine(DataPath, "TALNENIXDatabase", "localstorage.bin"), MemoryPackSerializer.Serialize(storage));

            Engine.Step();
            Assert.True(Engine.RunUntil(() => intro.SelectButtonContainer.activeSelf));
            // With that save only Continue is shown.
            Assert.Equal((false, true), (intro.NewButton.gameObject.activeSelf, intro.ContinueButton.gameObject.activeSelf));

            intro.ContinueButton.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Village"));
            // Completion is checked on the tutorial's runtime clone, not on the asset.
            Assert.True(((TutorialData)tutorial.runtimeClone).isComplete);
        }
    
        [Fact]
        public void SettingsOpenFromTheTitleChangeSoundAndLanguageAtOnceAndTheDisplayOnClose()
        {
            var intro = Title();
            Engine.Step();
            Assert.True(Engine.RunUntil(() => intro.SelectButtonContainer.activeSelf));
            // A second locale is registered so that stepping the language right has something to
            // select besides the current one.
            var korean = ScriptableObject.CreateInstance<Locale>();
            korean.Identifier = new LocaleIdentifier("ko");
            LocalizationSettings.AvailableLocales.Locales.Add(korean);

            intro.SettingButton.onClick.Invoke();
            var page = PageContainer.Instance.Pages[PageType.IntroMenuPage];
            var tab = page.GetComponentInChildren<SettingTabHandler>();
            Assert.True(page.IsOpen && tab.isActiveAndEnabled);
            // Before any change the close button uses the close key.
            Assert.Equal("close", tab.closeButtonText.StringReference.TableEntryReference.Key);

            // The stick moves the music volume one step; the close button now reads "apply".
            var pad = InputSystem.AddDevice<Gamepad>();
            // A fully left stick through an action bound to the tab's handler lowers both the
            // music slider and the music track volume to 0.99.
            var navigate = new InputAction("Navigate", binding: "<Gamepad>/leftStick");
            navigate.performed += tab.OnBGMVolumeChange;
            navigate.Enable();
            InputState.Change(pad.leftStick, new Vector2(-1f, 0f));
            Assert.Equal(0.99f, tab.BGMSlider.value, 3);
            Assert.Equal(0.99f, MMSoundManager.Instance.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music), 3);
            Assert.Equal("apply", tab.closeButtonText.StringReference.TableEntryReference.Key);

            tab.OnLanguageClickRight();
            Assert.Equal("ko", LocalizationSettings.SelectedLocale.Identifier.Code);
            // Stepping the screen mode right switches to a borderless window at once; after Close
            // the mode reads Windowed.
            tab.OnFullScreenClickRight();
            Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);

            page.Close();
            Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            // A language change alone leaves the borderless window as it is.
            intro.SettingButton.onClick.Invoke();
            // A second step right wraps back from ko to en, which is what the storage holds once
            // the page is closed.
            tab.OnLanguageClickRight();
            page.Close();
            Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);
            // The language and the music volume end up in local storage, the volume inside a JSON
            // settings object under its own key.
            var storage = TALNENIXSaveLoadManager.Instance.LocalStorage;
            Assert.Equal("en", storage.Get(LocalSaveKey.SELECTED_LANG, ""));
            Assert.Equal(0.99f, Newtonsoft.Json.JsonConvert.DeserializeObject<MMSoundManagerSettings>(storage.Get(LocalSaveKey.SOUND_MANAGER_SETTINGS, "")).MusicVolume, 3);

            // Quitting is checked through Application.HasQuit.
            intro.QuitButton.onClick.Invoke();
            Assert.True(Application.HasQuit);
        }
    
        /// <summary>A scene's settings tab with its confirm dialog (the save and sound managers come from the boot scene).</summary>
        static SettingTabHandler SettingsScene()
        {
            // Only the confirm popup is registered here, and the tab is built under a new Menu
            // object in the current scene.
            Popups(ConfirmPrefab());
            return SettingTab(new GameObject("Menu").transform);
        }

        static void Answer(bool yes)
        {
            // Takes the confirm popup and presses Confirm or Cancel on it, completing whichever
            // settings action asked for confirmation.
            var dialog = (CommonConfirmPopup)PopupManager.GetPopup(PopupType.CommonConfirmPopup);
            (yes ? dialog.ConfirmButton : dialog.CancelButton).onClick.Invoke();
        }

        [Fact]
        public void TheSettingsTabLeavesForTheVillageOrTheIntroWithoutTheDungeonCacheAndStaysOnARestartWithoutAStageOrACancelledExit()
        {
            Events();
            Sound();
            var storage = LoadedSave(Library()).LocalStorage;
            // Writes a dungeon cache with a kill count of 7, so each leave path below can be
            // checked for removing it.
            void Cache() => storage.Set(LocalSaveKey.INFINITY_DUNGEON_CACHE, new InfinityDungeonCache { KillCount = 7 });
            Cache();
            var tab = SettingsScene();
            // The scene name before any action, used to show that the restart keeps it.
            var scene = SceneManager.GetActiveScene().name;

            // No stage is being played: the restart drops the cache and reloads nothing.
            tab.OnClickRestart();
            Answer(true);
            Engine.Step();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.False(storage.Has(LocalSaveKey.INFINITY_DUNGEON_CACHE));
            // Cancelling the exit leaves the game running with no popup open.
            tab.OnClickExitGame();
            Answer(false);
            Assert.False(Application.HasQuit || PopupManager.IsAnyOpen());

            Cache();
            // Each leave path is confirmed, and one step lets the scene change happen before the
            // scene and the cache are checked.
            tab.OnReturnToVillage();
            Answer(true);
            Engine.Step();
            Assert.Equal(("Village", false), (SceneManager.GetActiveScene().name, storage.Has(LocalSaveKey.INFINITY_DUNGEON_CACHE)));

            Cache();
            // A new tab is created in the Village scene for the return to the Intro.
            SettingsScene().OnReturnToIntro();
            Answer(true);
            Engine.Step();
            Assert.Equal(("Intro", false), (SceneManager.GetActiveScene().name, storage.Has(LocalSaveKey.INFINITY_DUNGEON_CACHE)));
        }

        [Fact]
        public void ResettingTheSaveFromTheSettingsTabDeletesItAndGoesToTheIntro()
        {
            Events();
            Sound();
            var save = LoadedSave(Library());
            save.LocalStorage.Set(LocalSaveKey.SELECTED_BGM, 3);
            save.Save(true);
            var file = Path.Combine(DataPath, "TALNENIXDatabase", "localstorage.bin");
            // The file is awaited with RunUntil rather than checked right after Save(true).
            Assert.True(Engine.RunUntil(() => File.Exists(file)));

            SettingsScene().OnClickResetSaveData();
            Answer(true);
            Engine.Step();
            Assert.Equal("Intro", SceneManager.GetActiveScene().name);
            // After the reset the file disappears, the stored music choice is gone and the save no
            // longer reports a successful load.
            Assert.True(Engine.RunUntil(() => !File.Exists(file)));
            Assert.False(save.LocalStorage.Has(LocalSaveKey.SELECTED_BGM) || save.IsLoadSucceeded);
        }

        [Fact]
        public void ThePauseButtonPausesPlayUntilThePopupClosesAndItsExitLeadsBackToTheVillage()
        {
            Popups(PopupPrefab<PausePopup>(PopupType.PausePopup));
            LoadedSave(Library());
            // A level manager with one player character is what the pause button needs to pause
            // the game manager.
            var level = new GameObject("Level").AddComponent<MoreMountains.TopDownEngine.LevelManager>();
            level.Players.Add(new GameObject("Hero").AddComponent<MoreMountains.TopDownEngine.Character>());
            var button = Scene<OpenPausePopup>("Pause button", b => { });
            var game = MoreMountains.TopDownEngine.GameManager.Instance;

            button.OnPauseButton();
            var pause = (PausePopup)PopupManager.GetPopup(PopupType.PausePopup);
            Assert.True(pause.IsOpen && game.Paused);
            pause.Close();
            Assert.False(game.Paused);

            button.OnPauseButton();
            // With the current scene marked as the dungeon, the pause popup's exit goes to the
            // Village and the game does not quit.
            TALNENIX.Scenes.SceneNavigator.Instance.currentScene = TALNENIX.Scenes.SceneNavigatorKey.DUNGEON;
            pause.OnExitGame();
            Engine.Step();
            Assert.Equal("Village", SceneManager.GetActiveScene().name);
            Assert.False(game.Paused || Application.HasQuit);
        }

        [Fact]
        public void TheHelpPopupAskedForOpensOnTheNextVillageLoadWithTheCurrentHerosClip()
        {
            var clips = ScriptableObject.CreateInstance<SpriteAnimationObject>();
            foreach (var hero in new[] { "Yuri", "Koro" })
            {
                // Each hero gets a one-frame clip, and the frame's name, such as "Koro help",
                // shows which clip the popup used.
                var frame = Sprite.Create(null, default, default);
                frame.name = hero + " help";
                clips.SpriteAnimations.Add(new SpriteAnimation { Name = hero, Frames = { frame } });
            }
            var help = PopupPrefab<HelpPopup>(PopupType.HelpPopup);
            // The help popup's private imageAnimator field is pointed at a child animator whose
            // animation object holds these clips.
            Set(help, "imageAnimator", Child<ImageAnimator>(help, "Clip", a => Set(a, "animationObject", clips)));
            Popups(help);
            var storage = LoadedSave(Library()).LocalStorage;
            storage.Set(LocalSaveKey.SHOULD_OPEN_HELP_POPUP, 1);
            // Selecting the second hero makes it the current hero whose clip the popup must show.
            Scene<CharacterManager>("Characters", c => c.heroSet = Heroes(HeroType.Yuri, HeroType.Koro)).SelectHero(HeroType.Koro);
            Scene<HelpPopupManager>("Help", m => { });

            // Publishing the village loaded signal prompts the help manager to read the stored
            // flag.
            VillageLevelManager.OnLoaded.OnNext(R3.Unit.Default);

            var shown = (HelpPopup)PopupManager.GetPopup(PopupType.HelpPopup);
            Assert.True(shown.IsOpen);
            Assert.Equal("Koro help", shown.GetComponentInChildren<Image>().sprite.name);
            // The default of 1 in Get makes a missing key fail this check; only a stored 0 passes.
            Assert.Equal(0, storage.Get(LocalSaveKey.SHOULD_OPEN_HELP_POPUP, 1));
        }

        [Fact]
        public void TheEndingPopupHoldsFadesOutAndClosesItselfEvenInAPausedGame()
        {
            var ending = PopupPrefab<EndingScenePopup>(PopupType.EndingScenePopup);
            // Starting the alpha at 0.3 shows that the popup sets full opacity itself.
            ending.gameObject.AddComponent<CanvasGroup>().alpha = 0.3f;
            Popups(ending);
            // The game is paused first, so the popup must still hold, fade and close while paused.
            MoreMountains.TopDownEngine.GameManager.Instance.Pause();

            var shown = PopupManager.OpenPopup(PopupType.EndingScenePopup);
            var group = shown.GetComponent<CanvasGroup>();
            // After 114 frames it is open at full alpha, 60 frames later it is partway faded, and
            // 70 frames after that it is closed at alpha 0.
            Engine.Run(114);
            Assert.Equal((true, 1f), (shown.IsOpen, group.alpha));
            Engine.Run(60);
            Assert.InRange(group.alpha, 0.2f, 0.8f);
            Engine.Run(70);
            Assert.Equal((false, 0f), (shown.IsOpen, group.alpha));
        }

        [Fact]
        public void TheJukeboxCyclesTheFreeTracksAndTheDlcTracksOnlyWhenThePackIsOwned()
        {
            var pack = Asset<UIOnOffVariable>("Chapter pack");
            // The saved index 1 starts the jukebox on Forest, the second of the three names.
            LoadedSave(Library(pack)).LocalStorage.Set(LocalSaveKey.SELECTED_BGM, 1);
            var collection = ScriptableObject.CreateInstance<DLCCheckCollection>();
            Set(collection, "platformType", DLCPlatformType.Local);
            collection.DLCList.Add(new DLCData { productId = "chapters", uiOnOffVariable = pack });
            Scene<DLCCheckManager>("DLC", d => Set(d, "dlcCheckCollections", new List<DLCCheckCollection> { collection }));
            Sound();
            var names = new List<string> { "Village", "Forest", "Chapter 5" };
            BGMControl Jukebox() => Scene<BGMControl>("Jukebox", j =>
            {
                Set(j, "text", j.gameObject.AddComponent<TMPro.TextMeshProUGUI>());
                Set(j, "BGMList", names.ConvertAll(n => new AudioClip { name = n, length = 60 }));
                Set(j, "BGMName", names);
                // DLCChapterBGMList is set to 1 with three tracks; while the pack is not enabled
                // the cycle visits only Village and Forest.
                Set(j, "DLCChapterBGMList", 1);
            });
            var jukebox = Jukebox();
            var pad = InputSystem.AddDevice<Gamepad>();
            var next = new InputAction("Next song", binding: "<Gamepad>/buttonEast");
            next.performed += jukebox.OnBGMChange;
            next.Enable();
            string Playing() => ((TMPro.TMP_Text)Get(jukebox, "text")).text;
            Engine.Step();
            // From Forest a tap wraps to Village, because Chapter 5 is skipped while the pack is
            // not owned.
            Assert.Equal("Forest", Playing());
            Tap(pad.buttonEast);
            Assert.Equal("Village", Playing());
            Tap(pad.buttonEast);
            Assert.Equal("Forest", Playing());

            ((UIOnOffVariable)pack.runtimeClone).IsEnable = true;
            // Disabling and re-enabling the jukebox after the pack is enabled lets the next tap
            // from Forest reach Chapter 5.
            jukebox.enabled = false;
            jukebox.enabled = true;
            Tap(pad.buttonEast);
            Assert.Equal("Chapter 5", Playing());
            // The chapter clip must be playing in the sound manager, and its index 2 must be saved
            // as the selected track.
            Assert.Contains(((TALNENIXSoundManager)MMSoundManager.Instance).GetAllSounds(), s => s.Source.clip.name == "Chapter 5" && s.Source.isPlaying);
            Assert.Equal(2, TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.SELECTED_BGM, 0));
        }
    }
}
