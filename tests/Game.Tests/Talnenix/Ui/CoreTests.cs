/*
 * Tests for scene loading, the loading screen, localization, config loading, sound playback and
 * settings, achievements, DLC flags, local purchases and local leaderboards. Each test builds its
 * own save, library and scene objects through the UiTest helpers. It then advances the engine by
 * steps, seconds or polled conditions and asserts on manager state. The commerce test relies on
 * Owned, which keeps stepping the engine until a pending ownership query finishes and then reads
 * its result.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using Dradaria.SpriteAnimators;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>Scenes, loading screen, localization, configs, sound, achievements, DLC, commerce, leaderboard.</summary>
    public class CoreTests : UiTest
    {
        [Fact]
        public void LoadingASceneResumesPlayKeepsItsParametersAndSaves()
        {
            // The game is paused first, so the assertion after LoadScene shows that starting a
            // load resumes play.
            LoadedSave(Library());
            GameManager.Instance.Pause();
            var navigator = SceneNavigator.Instance;
            int loaded = 0;
            // The counter counts load-complete callbacks; it must still be 1 after the trip back
            // to the village, so only one callback fires across both loads.
            SceneNavigator.onSceneLoadedEvent = () => loaded++;

            // LoadScene unpauses at once, but isSceneLoaded only turns true after one engine step.
            navigator.LoadScene(SceneNavigatorKey.DUNGEON, new SceneLoadParams("tree", "stage 3", null));
            Assert.False(GameManager.Instance.Paused);
            Assert.False(navigator.isSceneLoaded);
            Engine.Step();
            Assert.True(navigator.IsDungeon && navigator.isSceneLoaded);
            // The tree and stage ids passed in SceneLoadParams are read back unchanged from
            // navigator.param.
            Assert.Equal(("tree", "stage 3"), (navigator.param.dungeonTreeId, navigator.param.stageId));

            navigator.BackToVillage();
            Engine.RunSeconds(2f);
            Assert.True(navigator.IsVillage);
            Assert.Equal(1, loaded);
            // RunUntil polls until the save file appears under TALNENIXDatabase in the data path,
            // so returning to the village writes the save.
            Assert.True(Engine.RunUntil(() => File.Exists(Path.Combine(DataPath, "TALNENIXDatabase", "localstorage.bin"))));
        }

        [Fact]
        public void TheLoadingScreenAnimatesTheLastChosenHeroIdleThenAttacking()
        {
            // Koro is stored as the last chosen hero, and the collection below puts a blank hero
            // before Koro, so the screen must find the hero by type rather than by position.
            LoadedSave(Library()).LocalStorage.Set(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Koro);
            // Frames get names so the test can tell which sprite an Image is showing.
            Sprite Frame(string name) { var s = Sprite.Create(null, default, default); s.name = name; return s; }
            var animations = ScriptableObject.CreateInstance<SpriteAnimationObject>();
            // Idle has two frames and loops; Attack has a single frame.
            animations.SpriteAnimations.Add(new SpriteAnimation { Name = "Idle", Frames = { Frame("idle 1"), Frame("idle 2") }, SpriteAnimationType = SpriteAnimationType.Loop });
            animations.SpriteAnimations.Add(new SpriteAnimation { Name = "Attack", Frames = { Frame("attack") } });
            var koro = ScriptableObject.CreateInstance<HeroSO>();
            (koro.type, koro.animationObject) = (HeroType.Koro, animations);
            var heroes = ScriptableObject.CreateInstance<HeroCollection>();
            heroes.heroes = new[] { ScriptableObject.CreateInstance<HeroSO>(), koro };
            var idle = new GameObject("Hero").AddComponent<Image>();
            var attack = new GameObject("Done").AddComponent<Image>();
            // The attack image sits under a "Complete" parent, and that parent becomes
            // LoadingCompleteAnimation.
            attack.transform.SetParent(new GameObject("Complete").transform);
            Scene<TALNENIXSceneLoadingManager>("Loading", m =>
            {
                Set(m, "heroCollection", heroes);
                (m.LoadingAnimation, m.LoadingCompleteAnimation) = (idle.gameObject, attack.transform.parent.gameObject);
            });

            // The first step shows the first idle frame; the next step shows the attack frame on
            // the completion object.
            Engine.Step();
            Assert.Equal("idle 1", idle.sprite.name);
            Engine.Step();
            Assert.Equal("attack", attack.sprite.name);
        }

        [Fact]
        public void TheSavedLanguageIsRestoredAtInitAndTextsAreLookedUpWithArguments()
        {
            LoadedSave(Library()).LocalStorage.Set(LocalSaveKey.SELECTED_LANG, "ko");
            var korean = ScriptableObject.CreateInstance<UnityEngine.Localization.Locale>();
            korean.Identifier = new UnityEngine.Localization.LocaleIdentifier("ko");
            // The Korean locale is added so the saved "ko" can be matched during initialization.
            UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales.Add(korean);
            int changes = 0;
            // The counter is registered only around Texts, so changes counts events raised while
            // the localization initializes.
            LocalizationEvent.Delegate count = () => changes++;
            LocalizationEvent.Register(count);

            var localization = Texts(("gold", "{0} gold"));
            LocalizationEvent.Unregister(count);

            Assert.True(localization.Initialized && changes > 0);
            Assert.Equal("ko", localization.CurrentLocale);
            // Index 1 because the locales are listed as "en" then "ko".
            Assert.Equal(1, localization.GetLocaleIndex());
            Assert.Equal(new[] { "en", "ko" }, localization.GetAllLocale());
            // "{0} gold" formatted with 30 gives "30 gold"; an unknown key comes back as the key
            // itself.
            Assert.Equal("30 gold", localization.GetLocalizedText("gold", 30));
            Assert.Equal("missing", localization.GetLocalizedText("missing"));
        }

        [Fact]
        public void ConfigsMissingFromTheInspectorLoadFromResources()
        {
            var statTypes = ScriptableObject.CreateInstance<StatTypeDescConfigSO>();
            var dungeon = ScriptableObject.CreateInstance<DungeonGlobalConfigSO>();
            // The configs exist only in Resources under these paths, so the manager has to load
            // them from there.
            Resources.Register("Configs/StatTypeLocalizedStringConfig", statTypes);
            Resources.Register("Configs/DungeonGlobalConfig", dungeon);

            Assert.Same(statTypes, TALNENIXConfigManager.StatTypeConfig);
            // IsInitialized is checked after the first property read, so that read has loaded the
            // configs.
            Assert.True(TALNENIXConfigManager.IsInitialized);
            Assert.Same(dungeon, TALNENIXConfigManager.DungeonGlobal);
            // A freshly created DungeonGlobalConfigSO yields a threshold of 1000.
            Assert.Equal(1000, TALNENIXConfigManager.AutoShredThreshold);
        }

        [Fact]
        public void TheSameSoundPlaysAtMostThreeTimesAndMutesFollowTracksAndIds()
        {
            var sound = (TALNENIXSoundManager)Sound();
            var hit = new AudioClip { name = "hit", length = 1f };
            var song = new AudioClip { name = "song", length = 60f };
            // Four plays of a one-second clip leave only three playing.
            for (int i = 0; i < 4; i++) sound.PlaySound(hit, MMSoundManager.MMSoundManagerTracks.Sfx, Vector3.zero);
            Assert.Equal(3, sound.GetAllSounds().Count(s => s.Source.clip == hit && s.Source.isPlaying));

            var music = sound.PlaySound(song, MMSoundManager.MMSoundManagerTracks.Music, Vector3.zero, loop: true, ID: 7);
            // Playing the same clip again with ID 7 returns the existing source instead of a new
            // one.
            Assert.Same(music, sound.PlaySound(song, MMSoundManager.MMSoundManagerTracks.Music, Vector3.zero, loop: true, ID: 7));

            var kept = sound.PlaySound(hit, MMSoundManager.MMSoundManagerTracks.Sfx, Vector3.zero, ID: 5);
            // Muting the Sfx track with 5 excluded mutes every Sfx sound except the one played
            // with ID 5.
            sound.SetTrackMuteState(MMSoundManager.MMSoundManagerTracks.Sfx, true, new[] { 5 });
            Assert.All(sound.GetAllSounds().Where(s => s.Track == MMSoundManager.MMSoundManagerTracks.Sfx), s => Assert.Equal(s.Source != kept, s.Source.mute));
            sound.SetSoundMuteState(7, true);
            Assert.True(music.mute);

            // After two seconds the one-second hits have ended, while the looped music still
            // plays.
            Engine.RunSeconds(2f);
            Assert.DoesNotContain(sound.GetAllSounds(), s => s.Source.clip == hit && s.Source.isPlaying);
            Assert.True(music.isPlaying);
        }

        [Fact]
        public void SoundVolumesAreKeptInTheSaveAndComeBackWithTheMutesTurnedOn()
        {
            // The storage is kept so the saved settings can be overwritten with bad data later.
            var storage = LoadedSave(Library()).LocalStorage;
            var sound = Sound();
            sound.LoadSettings();
            // With nothing saved yet, music volume loads as 1.
            Assert.Equal(1f, sound.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music));

            sound.SetVolumeMusic(0.25f);
            sound.SetVolumeSfx(0.5f);
            sound.SaveSettings();
            // MusicOn and the music volume are changed after saving, so the reload must bring back
            // 0.25, 0.5 and MusicOn true.
            sound.settingsSo.Settings.MusicOn = false;
            sound.SetVolumeMusic(1f);
            sound.LoadSettings();

            Assert.Equal((0.25f, 0.5f, true), (sound.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music),
                sound.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Sfx), sound.settingsSo.Settings.MusicOn));
            // An unparsable settings string falls back to defaults, so music volume returns to 1.
            storage.Set(LocalSaveKey.SOUND_MANAGER_SETTINGS, "not json");
            sound.LoadSettings();
            Assert.Equal(1f, sound.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music));
        }

        [Fact]
        public void CompletingEveryAchievementUnlocksTheMasterOneAndALevelUpQueuesItsNotice()
        {
            // Every achievement gets a max score of 3.
            AchievementData Achievement(string title) => Asset<AchievementData>(title, a => Set(a, "maxScore", 3));
            var first = Achievement("Slayer");
            var second = Achievement("Collector");
            var master = Achievement("All done");
            Popups(PopupPrefab<TALNENIX.UI.BasePopup>(PopupType.LevelUpNoticePopup));
            LoadedSave(Library(first, second, master));
            // master is set as the all-complete achievement, and Init runs before any progress is
            // made.
            var achievements = Scene<AchievementManager>("Achievements", a => Set(a, "_allCompleteAchievement", master));
            achievements.Init();

            ((AchievementData)first.runtimeClone).SetUnlocked();
            Assert.Equal(0, master.CurrentScore);
            ((AchievementData)second.runtimeClone).SetProgress(3);
            Assert.Equal(3, master.CurrentScore);

            // An upgrade event for a hero at level 2 opens the level-up notice popup.
            HeroStatsEvent.Trigger(HeroStatsEventType.ApplyUpgradeStats, new HeroStatsEventData { CurrentLevel = 2, HeroType = HeroType.Yuri });
            Assert.True(PopupManager.GetPopup(PopupType.LevelUpNoticePopup).IsOpen);
        }

        [Fact]
        public void DlcFlagsFollowTheStoreAnswerWhichIsNotOwned()
        {
            var flag = Asset<UIOnOffVariable>("Season pass");
            LoadedSave(Library(flag));
            ((UIOnOffVariable)flag.runtimeClone).IsEnable = true;
            var collection = ScriptableObject.CreateInstance<DLCCheckCollection>();
            Set(collection, "platformType", DLCPlatformType.Local);
            collection.DLCList.Add(new DLCData { productId = "season", uiOnOffVariable = flag });
            var dlc = Scene<DLCCheckManager>("DLC", d => Set(d, "dlcCheckCollections", new List<DLCCheckCollection> { collection }));
            Engine.Step();
            Assert.True(dlc.IsInitialized);

            // IsCheckingDLCs is already true right after the call; RunUntil allows up to 10
            // iterations for it to clear.
            dlc.CheckAllDLCsAsync().Forget();
            Assert.True(dlc.IsCheckingDLCs);
            Assert.True(Engine.RunUntil(() => !dlc.IsCheckingDLCs, 10));
            Assert.False(flag.IsEnable);
        }

        [Fact]
        public void ALocalPurchaseIsOwnedAfterItCompletesAndAcrossRestarts()
        {
            var collection = ScriptableObject.CreateInstance<CommerceCollection>();
            Set(collection, "platformType", CommercePlatformType.Local);
            collection.CommerceList.Add(new CommerceData { productId = "skin" });
            // Reading Instance creates the platform singleton before the store scene is built.
            DevicePlatformTypeManager.Instance.GetType();
            // Store builds a fresh CommerceManager with the same collection; it is called a second
            // time to act as a restart.
            CommerceManager Store() => Scene<CommerceManager>("Store", c => Set(c, "commerceCollections", new List<CommerceCollection> { collection }));
            var store = Store();
            Engine.Run(2);
            var shop = store.CommerceOperator;
            Assert.False(Owned(shop, "skin"));

            // The purchase is not owned while it is pending; up to 120 iterations are allowed for
            // it to succeed.
            var bought = shop.PurchaseItemAsync("skin");
            Assert.False(Owned(shop, "skin"));
            Assert.True(Engine.RunUntil(() => bought.Status == UniTaskStatus.Succeeded, 120));
            Assert.True(Owned(shop, "skin"));

            // The store is destroyed and rebuilt, and "skin" is still owned while the never-bought
            // "hat" is not.
            Object.DestroyImmediate(store.gameObject);
            store = Store();
            Engine.Run(2);
            Assert.True(Owned(store.CommerceOperator, "skin"));
            Assert.False(Owned(store.CommerceOperator, "hat"));
        }

        /// <summary>
        /// Steps the engine up to 10 times until the query leaves Pending, then returns its result
        /// synchronously.
        /// </summary>
        static bool Owned(ICommerceOperator shop, string id)
        {
            var owned = shop.IsItemOwnedAsync(id);
            Engine.RunUntil(() => owned.Status != UniTaskStatus.Pending, 10);
            return owned.GetAwaiter().GetResult();
        }

        [Fact]
        public void LocalScoresAreRankedAndReadByRange()
        {
            LoadedSave(Library());
            var board = LeaderboardManager.Instance;
            // Scores are recorded out of order, so ranking must sort them.
            foreach (var score in new long[] { 300, 900, 600 })
                board.RecordScoreAsync(LeaderboardType.InfinityDungeon, score, HeroType.Akane).GetAwaiter().GetResult();

            // Range 1 to 2 returns the two highest scores: 900 at rank 1 and 600 at rank 2.
            var top = board.GetRankingAsync(LeaderboardType.InfinityDungeon, new LeaderboardRankingRange(1, 2)).GetAwaiter().GetResult();
            Assert.Equal(new[] { (1, 900L), (2, 600L) }, top.Select(e => (e.Rank, e.Score)));
            // AroundUser with a limit of 1 returns ranks 1 and 2; no entry is returned above rank
            // 1.
            var around = board.GetRankingAsync(LeaderboardType.InfinityDungeon, new LeaderboardRankingRange(LeaderboardRankingRangeType.AroundUser) { CenterToEdgeLimit = 1 }).GetAwaiter().GetResult();
            Assert.Equal(new[] { 1, 2 }, around.Select(e => e.Rank));
        }
    }
}
