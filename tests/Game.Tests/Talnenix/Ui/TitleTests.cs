using System.Collections.Generic;
using System.IO;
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
    /// <summary>ui.md 2B: the title screen, new game or continue, settings.</summary>
    public class TitleTests : UiTest
    {
        TutorialData tutorial;

        /// <summary>The Intro scene (with the boot scene's managers): the title screen with its buttons wired as in the scene.</summary>
        IntroScreen Title()
        {
            tutorial ??= Asset<TutorialData>("First steps");
            Events();
            Popups(ConfirmPrefab());
            Pages(SettingsPage<IntroMenuPage>());
            SaveManager(Library(tutorial));
            Scene<HeroAbilityManager>("Abilities", m => m.heroAbilitySet = ScriptableObject.CreateInstance<HeroAbilitySet>());
            Sound();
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
            var button = Child<Button>(parent.transform, onClick.Method.Name);
            button.onClick.AddListener(onClick);
            return button;
        }

        [Fact]
        public void AFirstStartOffersANewGameThatGoesToTheTutorialAndIdlingPlaysTheVideo()
        {
            var intro = Title();
            Engine.Step();
            Assert.True(Engine.RunUntil(() => intro.SelectButtonContainer.activeSelf, 100));
            Assert.Equal((true, false), (intro.NewButton.gameObject.activeSelf, intro.ContinueButton.gameObject.activeSelf));
            Assert.Same(intro.NewButton.gameObject, EventSystem.current.currentSelectedGameObject);

            Engine.RunSeconds(31f);
            Assert.True(intro.VideoPlayer.isPlaying);
            intro.NewButton.onClick.Invoke();
            Engine.RunSeconds(2f);
            Assert.NotEqual("Tutorial", SceneManager.GetActiveScene().name);

            intro.OnVideoPlayerOff();
            intro.NewButton.onClick.Invoke();
            Assert.False(intro.SettingButton.interactable);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Tutorial", 300));
        }

        [Fact]
        public void ASavedGameIsContinuedInTheVillageOnceTheTutorialIsDone()
        {
            var intro = Title();
            var storage = new LocalStorage("");
            storage.Set(LocalSaveKey.PLAYER_CACHE, new PlayerDTO { Tutorials = { new TutorialDTO { Id = tutorial.guid, IsComplete = true } } });
            Directory.CreateDirectory(Path.Combine(DataPath, "TALNENIXDatabase"));
            File.WriteAllBytes(Path.Combine(DataPath, "TALNENIXDatabase", "localstorage.bin"), MemoryPackSerializer.Serialize(storage));

            Engine.Step();
            Assert.True(Engine.RunUntil(() => intro.SelectButtonContainer.activeSelf, 100));
            Assert.Equal((false, true), (intro.NewButton.gameObject.activeSelf, intro.ContinueButton.gameObject.activeSelf));

            intro.ContinueButton.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Village", 300));
            Assert.True(((TutorialData)tutorial.runtimeClone).isComplete);
        }
    
        [Fact]
        public void SettingsOpenFromTheTitleChangeSoundAndLanguageAtOnceAndTheDisplayOnClose()
        {
            var intro = Title();
            Engine.Step();
            Assert.True(Engine.RunUntil(() => intro.SelectButtonContainer.activeSelf, 100));
            var korean = ScriptableObject.CreateInstance<Locale>();
            korean.Identifier = new LocaleIdentifier("ko");
            LocalizationSettings.AvailableLocales.Locales.Add(korean);

            intro.SettingButton.onClick.Invoke();
            var page = PageContainer.Instance.Pages[PageType.IntroMenuPage];
            var tab = page.GetComponentInChildren<SettingTabHandler>();
            Assert.True(page.IsOpen && tab.isActiveAndEnabled);
            Assert.Equal("close", tab.closeButtonText.StringReference.TableEntryReference.Key);

            // The stick moves the music volume one step; the close button now reads "apply".
            var pad = InputSystem.AddDevice<Gamepad>();
            var navigate = new InputAction("Navigate", binding: "<Gamepad>/leftStick");
            navigate.performed += tab.OnBGMVolumeChange;
            navigate.Enable();
            InputState.Change(pad.leftStick, new Vector2(-1f, 0f));
            Assert.Equal(0.99f, tab.BGMSlider.value, 3);
            Assert.Equal(0.99f, MMSoundManager.Instance.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music), 3);
            Assert.Equal("apply", tab.closeButtonText.StringReference.TableEntryReference.Key);

            tab.OnLanguageClickRight();
            Assert.Equal("ko", LocalizationSettings.SelectedLocale.Identifier.Code);
            tab.OnFullScreenClickRight();
            Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);

            page.Close();
            Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            var storage = TALNENIXSaveLoadManager.Instance.LocalStorage;
            Assert.Equal("ko", storage.Get(LocalSaveKey.SELECTED_LANG, ""));
            Assert.Equal(0.99f, Newtonsoft.Json.JsonConvert.DeserializeObject<MMSoundManagerSettings>(storage.Get(LocalSaveKey.SOUND_MANAGER_SETTINGS, "")).MusicVolume, 3);

            intro.QuitButton.onClick.Invoke();
            Assert.True(Application.HasQuit);
        }
    }
}
