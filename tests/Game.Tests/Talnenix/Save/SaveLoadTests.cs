/*
 * Tests the save manager's round trip and its edge cases through the SaveTest fixture. Each test
 * loads a new or saved game, changes player data, storage keys or sound settings, waits for an
 * asynchronous save, and calls Restart before loading again to check what came back. The cases
 * cover a full library snapshot, an item whose asset is missing, reset and new-game clearing,
 * skipping unchanged saves, a corrupt file with its confirm popup, and the local leaderboard.
 * ConfirmPopupScene builds the popup layer that the corrupt-file case needs.
 */
using System.IO;
using System.Linq;
using MoreMountains.Tools;
using Newtonsoft.Json;
using TALNENIX.Common;
using TALNENIX.Creators;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Talnenix.Save
{
    public class SaveLoadTests : SaveTest
    {
        [Fact]
        public void A_new_game_saved_comes_back_into_a_fresh_library()
        {
            Load(newGame: true);
            // 350 XP leaves the hero at level 1 with all 350 XP, as the assertion below shows.
            PlayerManager.Instance.AddExp(HeroType.Yuri, 350);
            var bonus = new LevelUpgradeStats(1);
            bonus.AddStat(new HeroCustomStat { targetStatId = "atk", value = 5 });
            PlayerManager.Instance.GetHeroStatsData(HeroType.Yuri).LevelUpgradeStats.Add(bonus);
            PlayerManager.Instance.AddDiamond(40);
            Runtime<MaterialResources>(Ore).value = 7;
            var sword = EquipmentCreator.Create(Sword, RarityType.Rare, Library);
            sword.level = 4;
            var ring = ArtifactCreator.Create(Ring, Library);
            // The ring goes into slot 2 of the sword, so both guid and slot have to survive the
            // save.
            ring.Equip(sword, 2);
            Runtime<UnlockTree>(Tree).GetTechNode("forge").researched = true;
            // Researching "forge" makes "mine" valid to unlock, and that unlock is checked after
            // the reload.
            Runtime<UnlockTree>(Tree).ReleaseValidToUnlockNodes("forge");
            Runtime<TutorialData>(Tutorial).isComplete = true;
            Runtime<UIOnOffVariable>(Flag).IsEnable = true;
            // The JSON snapshot taken before saving must equal the one after the reload, so any
            // field lost in the round trip fails the test.
            var saved = Snapshot();
            Wait(Manager.SaveAsync());

            Restart();
            Load();

            Assert.Equal(saved, Snapshot());

            var hero = PlayerManager.Instance.GetHeroStatsData(HeroType.Yuri);
            Assert.Equal((1, 350, 5f), (hero.CurrentLevel, hero.CurrentXP, hero.LevelUpgradeStats.Single().GetStatValue("atk")));
            Assert.Equal(40, PlayerManager.Instance.PlayerData.Diamond.value);
            Assert.Equal(7, Runtime<MaterialResources>(Ore).value);
            var swords = Library.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)).Cast<EquipmentData>().ToList();
            Assert.Equal((sword.guid, 4, RarityType.Rare), (swords.Single().guid, swords[0].level, swords[0].rarity));
            var rings = Library.GetAllRuntimeDataObjectsByType(typeof(ArtifactData)).Cast<ArtifactData>().ToList();
            Assert.Equal((sword.guid, 2), (rings.Single().combinedEquipmentGuid, rings[0].slotIndex));
            var tree = Runtime<UnlockTree>(Tree);
            Assert.True(tree.IsResearched("forge"));
            Assert.True(tree.GetTechNode("mine").unlocked);
            Assert.True(Runtime<TutorialData>(Tutorial).isComplete);
            Assert.True(Runtime<UIOnOffVariable>(Flag).IsEnable);
        }

        [Fact]
        public void A_saved_item_whose_asset_is_gone_is_dropped_and_the_rest_loads()
        {
            Load(newGame: true);
            EquipmentCreator.Create(Sword, RarityType.Rare, Library);
            PlayerManager.Instance.AddDiamond(40);
            Wait(Manager.SaveAsync());

            Restart();
            // The sword's asset is removed before loading, so its saved entry is dropped while the
            // diamonds still load.
            Library.data.RemoveDataObject(typeof(EquipmentData), Sword);
            Load();

            Assert.True(Manager.IsLoadSucceeded);
            Assert.Empty(Library.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)));
            Assert.Equal(40, PlayerManager.Instance.PlayerData.Diamond.value);
        }

        [Fact]
        public void Resetting_the_save_data_deletes_the_file_and_stops_saving()
        {
            Load(newGame: true);
            MMSoundManager.Instance.SetVolumeMusic(0.25f);
            Wait(Manager.SaveAsync());
            PlayerManager.Instance.AddExp(HeroType.Yuri, 5);
            // This save starts before Clear and is still in flight, and the test waits for it
            // after the file is gone.
            var saving = Manager.SaveAsync();

            Manager.Clear();
            // Clear deletes the file asynchronously, so the test polls until it disappears.
            Until(() => !File.Exists(SaveFile));
            Wait(saving);
            PlayerManager.Instance.AddExp(HeroType.Yuri, 5);
            Wait(Manager.SaveAsync());

            // Even the saves that finish or start after Clear write no file, and the 0.25 music
            // volume is back at 1.
            Assert.False(File.Exists(SaveFile));
            Assert.Equal(1f, MMSoundManager.Instance.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music));
            Assert.Empty(Manager.LocalStorage.Storage);
        }

        [Fact]
        public void A_save_is_skipped_when_nothing_changed()
        {
            Load(newGame: true);
            Wait(Manager.SaveAsync());
            Restart();
            Load();
            File.Delete(SaveFile);

            // Nothing changed since loading, so this save writes nothing and the deleted file
            // stays gone.
            Wait(Manager.SaveAsync());
            Assert.False(File.Exists(SaveFile));

            PlayerManager.Instance.AddExp(HeroType.Yuri, 5);
            Wait(Manager.SaveAsync());
            // Any change, here 5 XP, makes the next save write the file again.
            Assert.True(File.Exists(SaveFile));
        }

        [Fact]
        public void A_storage_key_is_saved_mounted_and_read_back()
        {
            Load(newGame: true);
            Manager.LocalStorage.Set(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Mio);
            Wait(Manager.SaveAsync());

            Restart();
            Manager.Init();
            // Mounting alone, without a full load, is enough to read the storage key back.
            Wait(Manager.MountAsync());

            Assert.Equal(HeroType.Mio, Manager.LocalStorage.Get(key: LocalSaveKey.LAST_SELECTED_HERO_TYPE, defaultValue: HeroType.Yuri));

            // A removal on its own, a while after the last save, is a change that the next save writes.
            Restart();
            Load();
            System.Threading.Thread.Sleep(1100);
            Manager.LocalStorage.Remove(LocalSaveKey.LAST_SELECTED_HERO_TYPE);
            Wait(Manager.SaveAsync());
            Restart();
            Manager.Init();
            Wait(Manager.MountAsync());
            Assert.False(Manager.LocalStorage.Has(LocalSaveKey.LAST_SELECTED_HERO_TYPE));
        }

        [Fact]
        public void A_new_game_clears_the_old_save()
        {
            Load(newGame: true);
            PlayerManager.Instance.AddExp(HeroType.Yuri, 350);
            EquipmentCreator.Create(Sword, RarityType.Rare, Library);
            Manager.LocalStorage.Set(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Mio);
            Wait(Manager.SaveAsync());
            Restart();
            Load();

            // Loading as a new game deletes the file and clears both the player cache and the
            // other storage keys, along with XP and equipment.
            Wait(Manager.LoadData(isNewGame: true));

            Assert.False(File.Exists(SaveFile));
            Assert.False(Manager.LocalStorage.Has(LocalSaveKey.PLAYER_CACHE));
            Assert.False(Manager.LocalStorage.Has(LocalSaveKey.LAST_SELECTED_HERO_TYPE));
            Assert.Equal(0, PlayerManager.Instance.GetHeroStatsData(HeroType.Yuri).CurrentXP);
            Assert.Empty(Library.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void A_corrupt_save_is_reported_and_a_reset_offered(bool reset)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            // These bytes are not a valid save, so deserializing fails.
            File.WriteAllBytes(SaveFile, new byte[] { 9, 1, 2, 3 });
            ConfirmPopupScene();
            Manager.Init();
            var load = Manager.LoadData();
            var popup = (CommonConfirmPopup)PopupManager.GetPopup(PopupType.CommonConfirmPopup);
            Until(() => popup.IsOpen);

            // The load reports a DeserializeError and waits on the popup, whose texts are
            // localisation keys.
            Assert.Equal(TALNENIXSaveLoadManager.SaveLoadIssue.DeserializeError, Manager.LastIssue);
            Assert.Equal("saveErrorDeserializeDescSing", popup.DescText.text);
            Assert.Equal("saveErrorResetString", popup.ConfirmButton.GetComponentInChildren<Text>().text);
            (reset ? popup.ConfirmButton : popup.CancelButton).onClick.Invoke();
            Wait(load);

            Assert.Equal(reset, Manager.IsLoadSucceeded);
            Assert.Equal(!reset, File.Exists(SaveFile));
            Assert.False(popup.IsOpen);
        }

        [Fact]
        public void Sound_settings_are_saved_and_restored_under_their_key()
        {
            Load(newGame: true);
            MMSoundManager.Instance.SetVolumeMusic(0.25f);
            // SaveSettings writes the sound settings under their own storage key, which then goes
            // out with the save file.
            MMSoundManager.Instance.SaveSettings();
            Wait(Manager.SaveAsync());

            Restart();
            Load();
            Assert.True(Manager.LocalStorage.Has(LocalSaveKey.SOUND_MANAGER_SETTINGS));
            MMSoundManager.Instance.LoadSettings();

            Assert.Equal(0.25f, MMSoundManager.Instance.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music));
        }

        [Fact]
        public void The_local_leaderboard_records_and_ranks_scores()
        {
            Load(newGame: true);
            var board = LeaderboardServiceFactory.CreateLeaderboardService();
            LeaderboardEntry last = null;
            foreach (var score in new long[] { 5000, 9000, 7000 })
                last = Wait(board.RecordScoreAsync(LeaderboardType.InfinityDungeon, score, HeroType.Mio));
            Assert.Equal(2, last.Rank);
            // Recording a score writes the save file without an explicit save.
            Until(() => File.Exists(SaveFile));

            Restart();
            Load();
            // The range from 0 to 2 returns the top two entries, 9000 and 7000.
            var top = Wait(LeaderboardManager.Instance.GetRankingAsync(LeaderboardType.InfinityDungeon, new LeaderboardRankingRange(0, 2)));

            Assert.Equal(new[] { (1, 9000L), (2, 7000L) }, top.Select(e => (e.Rank, e.Score)));
        }

        /// <summary>The save record the library gives now.</summary>
        string Snapshot() => JsonConvert.SerializeObject(PlayerDTOManager.Instance.LoadDataLibrary(Library));

        /// <summary>The intro scene's popup layer with the common confirm popup, as its prefab is built.</summary>
        static void ConfirmPopupScene()
        {
            // An EventSystem comes first so the popup's buttons can be invoked.
            Scene<EventSystem>(e => { });
            var prefab = Engine.NewPrefab("CommonConfirmPopup", typeof(CommonConfirmPopup));
            var popup = prefab.GetComponent<CommonConfirmPopup>();
            T Child<T>(string name, Transform parent) where T : Component
            {
                var go = Engine.NewPrefab(name, typeof(T));
                go.transform.SetParent(parent);
                return go.GetComponent<T>();
            }
            Button ButtonWithLabel(string name)
            {
                var button = Child<Button>(name, prefab.transform);
                // Each button carries a Text child, which is where the test reads the confirm
                // label.
                Child<Text>("Label", button.transform);
                return button;
            }
            popup.TitleText = Child<Text>("Title", prefab.transform);
            popup.DescText = Child<Text>("Desc", prefab.transform);
            popup.ConfirmButton = ButtonWithLabel("Confirm");
            popup.CancelButton = ButtonWithLabel("Cancel");
            var database = ScriptableObject.CreateInstance<PopupDatabase>();
            // The database maps the CommonConfirmPopup type to the prefab built here, so
            // PopupManager.GetPopup can find it.
            database.popup = new[] { new PopupDataEntity { type = PopupType.CommonConfirmPopup, popupPrefab = prefab } };
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            Scene<PopupManager>(p => { p.Canvas = canvas; p.Database = database; p.normalPopupParent = canvas.transform; });
        }
    }
}
