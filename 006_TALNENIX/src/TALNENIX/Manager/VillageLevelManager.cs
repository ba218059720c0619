/*
 * Drives entry into the village scene once the data library is ready. It shows a loading popup,
 * checks DLCs, spawns the saved hero (or Yuri), fires the level-start, fade and camera events, and
 * then may offer to auto-shred surplus unequipped items. Initialized stays false during this
 * sequence. OnLoaded emits after the sequence ends. A Steam overlay state change opens the village
 * settings tab.
 */
using TALNENIX.Common;
using TALNENIX.Creators;
using TALNENIX.Model;
using TALNENIX.UI;
using Cysharp.Threading.Tasks;
using Welnoria;
using Dradaria;
using Dradaria.Extensions.Wrappers;
using Dradaria.SteamWork;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Manager
{
    public class VillageLevelManager : LevelManagerWrapper
    {
        public DataLibrary dataLibrary;
        public Welnoria.Localization.UILocalization errorTitle;
        public LocalizedString AutoShredTitle;
        public LocalizedString AutoShredContent;

        /// <summary>
        /// Static, so listeners can subscribe before any instance exists; it emits after the
        /// three-frame delay and the chapter alarm check.
        /// </summary>
        public static Subject<Unit> OnLoaded { get; } = new Subject<Unit>();
        /// <summary>
        /// Reset to false at the start of each entry sequence and set true after loading and the
        /// auto-shred check, before the chapter alarm.
        /// </summary>
        public static bool Initialized { get; private set; } = false;

        #region Overrides

        protected override void Start()
        {
            // Cached here because TutorialInitializationCoroutine spawns at this position without
            // recomputing it; a missing spawn point means the origin.
            _initialSpawnPointPosition = (InitialSpawnPoint == null) ? Vector3.zero : InitialSpawnPoint.transform.position;
            // If the library is already initialized the entry runs at once; otherwise StartProcess
            // waits for OnDataInitialized, so the hero is not spawned against unloaded data.
            if (dataLibrary.IsInitialized)
            {
                StartProcess();
            }
            else
            {
                dataLibrary.OnDataInitialized += StartProcess;
            }

            // Register for Steam overlay state changes
            Dradaria.SteamWork.SteamManager steamManager = Dradaria.Singleton<Dradaria.SteamWork.SteamManager>.Instance;
            steamManager.OnSteamOverlayStateChanged += OnSteamOverlayStateChanged;
        }

        /// <summary>
        /// Open the village menu on the settings tab when the Steam overlay state changes
        /// </summary>
        private void OnSteamOverlayStateChanged()
        {
            // Only a VillageMenuPage result has its tab switched; any other page returned by
            // ShowPage is left as shown.
            if (MMSingleton<PageContainer>.Instance.ShowPage(PageType.VillageMenuPage) is VillageMenuPage villageMenuPage)
            {
                // Set the current tab to Setting
                villageMenuPage.SetCurrentTab(VillageMenuTabType.Setting);
            }
        }

        #endregion Overrides

        protected void StartProcess()
        {
            // Calling the async method starts it, and the enumerator from ToCoroutine is not kept,
            // so nothing waits for the sequence and StartProcess returns at its first await.
            EnterVillageProcessAsync().ToCoroutine();
        }

        #region Initialization Methods
        private async UniTask EnterVillageProcessAsync()
        {
            Initialized = false;
            // Update all item counts
            MMSingleton<NewItemStateManager>.Instance.UpdateAllEquipmentCounts();
            MMSingleton<NewItemStateManager>.Instance.UpdateAllArtifactCounts();
            // The loading popup stays open through the DLC check and hero spawn and closes before
            // any auto-shred prompt can appear.
            PopupManager.OpenPopup(PopupType.LoadingPopup, null);
            await MMPersistentSingleton<DLCCheckManager>.Instance.CheckAllDLCsAsync();
            // After each await, the code switches back to the main thread so the Unity calls that
            // follow run there.
            await UniTask.SwitchToMainThread();
            await DefaultInitializationCoroutine().ToUniTask();
            await UniTask.SwitchToMainThread();
            PopupManager.ClosePopup(PopupType.LoadingPopup);

            // CheckAutoShredAsync returns a completed task right after opening its confirmation
            // popup, so this await does not wait for the player's answer.
            await CheckAutoShredAsync();
            await UniTask.SwitchToMainThread();

            Initialized = true;

            // Wait a few frames before showing chapter unlock alarm
            await UniTask.DelayFrame(3);

            // Show chapter unlock alarm if there are newly unlocked chapters
            if (TALNENIXSaveLoadManager.Instance.LocalStorage.Has(LocalSaveKey.CHAPTER_UNLOCK_ALARM))
            {
                string key = TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.CHAPTER_UNLOCK_ALARM, string.Empty);
                AchievementManager.Instance.ShowDungeonChapterUnlock(key);
            }

            OnLoaded.OnNext(Unit.Default);
        }

        protected virtual IEnumerator TutorialInitializationCoroutine()
        {
            // Players starts with one null entry here, while DefaultInitializationCoroutine starts
            // with an empty list, and the tutorial hero is always Yuri whatever was saved.
            Players = new System.Collections.Generic.List<Character> { null };
            if (SpawnDelay > 0)
            {
                yield return MMCoroutine.WaitFor(SpawnDelay);
            }
            BoundsCollider = _collider;

            CharacterManager.Instance.CreateHero(HeroType.Yuri, _initialSpawnPointPosition);

            if (UseLevelBounds)
            {
                MMCameraEvent.Trigger(MMCameraEventTypes.SetConfiner, null, BoundsCollider);
            }

            MMFadeOutEvent.Trigger(IntroFadeDuration, FadeCurve, FaderID, true);
            TopDownEngineEvent.Trigger(TopDownEngineEventTypes.LevelStart, null);
            MMGameEvent.Trigger("Load");

            // The hero is selected and started only after the level-start and Load events fire,
            // and CameraBound is raised last.
            CharacterManager.Instance.SelectHero(HeroType.Yuri);
            CharacterManager.Instance.StartHero();
            MMGameEvent.Trigger("CameraBound");
        }

        protected virtual IEnumerator DefaultInitializationCoroutine()
        {
            // Recomputed so this coroutine does not depend on Start having cached the position.
            _initialSpawnPointPosition = (InitialSpawnPoint == null) ? Vector3.zero : InitialSpawnPoint.transform.position;
            Players = new System.Collections.Generic.List<Character>();
            if (SpawnDelay > 0)
            {
                yield return MMCoroutine.WaitFor(SpawnDelay);
            }
            BoundsCollider = _collider;

            HeroType heroType = HeroType.Yuri;
            if (TALNENIXSaveLoadManager.Instance.LocalStorage.Has(LocalSaveKey.LAST_SELECTED_HERO_TYPE))
            {
                // The saved hero is used only if CheckIsValidHero accepts it; otherwise the Yuri
                // value set above remains.
                var saveHeroType = TALNENIXSaveLoadManager.Instance.LocalStorage.Get<HeroType>(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Yuri);
                // 저장된 세이브 파일의 장착 영웅이 유효하면 사용 (DLC 유무 판단)
                if (CharacterManager.Instance.CheckIsValidHero(saveHeroType))
                {
                    heroType = saveHeroType;
                }
            }

            CharacterManager.Instance.CreateHero(heroType, _initialSpawnPointPosition);

            if (UseLevelBounds)
            {
                MMCameraEvent.Trigger(MMCameraEventTypes.SetConfiner, null, BoundsCollider);
            }

            MMFadeOutEvent.Trigger(IntroFadeDuration, FadeCurve, FaderID, true);
            TopDownEngineEvent.Trigger(TopDownEngineEventTypes.LevelStart, null);
            MMGameEvent.Trigger("Load");

            CharacterManager.Instance.SelectHero(heroType);
            CharacterManager.Instance.StartHero();
            MMGameEvent.Trigger("CameraBound");
        }

        #endregion Initialization Methods

        #region Auto Shred

        /// <summary>
        /// Returns a completed task early when the save manager, its local storage or an
        /// initialized library is missing, or when the unequipped total is at or below the
        /// threshold.
        /// </summary>
        private UniTask CheckAutoShredAsync()
        {
            TALNENIXSaveLoadManager saveLoadManager = TALNENIXSaveLoadManager.Instance;
            if (saveLoadManager == null)
            {
                return UniTask.CompletedTask;
            }

            if (saveLoadManager.LocalStorage == null)
            {
                return UniTask.CompletedTask;
            }

            DataLibrary talnenixDataLibrary = saveLoadManager.GetDataLibrary(TALNENIXDataType.TALNENIX);
            // Prefers the TALNENIX library from the save manager. It falls back to the inspector
            // field only when that library is absent or not yet initialized.
            DataLibrary targetLibrary = talnenixDataLibrary != null && talnenixDataLibrary.IsInitialized
                ? talnenixDataLibrary
                : dataLibrary;

            if (targetLibrary == null || !targetLibrary.IsInitialized)
            {
                return UniTask.CompletedTask;
            }

            (List<EquipmentData> unequippedEquipments, List<ArtifactData> unequippedArtifacts) = CollectUnequippedItems(targetLibrary);

            // The threshold counts all unequipped items, before the CanShred and S-grade filters.
            // For example, with a threshold of 50, 30 equipments plus 21 artifacts (51) open the
            // prompt, and exactly 50 do not.
            if ((unequippedEquipments.Count + unequippedArtifacts.Count) <= TALNENIXConfigManager.AutoShredThreshold)
            {
                return UniTask.CompletedTask;
            }

            // Shredding happens only in the OK callback, and it receives the library chosen here
            // instead of resolving it again.
            PopupManager.OpenCommonConfirmPopup(AutoShredTitle.GetLocalizedString(), AutoShredContent.GetLocalizedString(), string.Empty, string.Empty,
                onOKClick: () =>
                {
                    ExecuteAutoShred(targetLibrary);
                },
                onCancelClick: () =>
                {
                    // 취소 시 아무 동작 없음
                },
                isShowCancelButton: true);

            return UniTask.CompletedTask;
        }

        /// <summary>
        /// Shreds equipment before artifacts, then refreshes the item counts and saves with
        /// Save(true), so the counters and the saved inventory reflect the removal.
        /// </summary>
        private void ExecuteAutoShred(DataLibrary targetLibrary)
        {
            if (targetLibrary == null)
            {
                return;
            }

            // 장착되지 않은 아이템 리스트 재수집 (팝업에서 확인 후 다시 수집)
            (List<EquipmentData> unequippedEquipments, List<ArtifactData> unequippedArtifacts) = CollectUnequippedItems(targetLibrary);

            // 장착되지 않은 분해 가능 장비 수집 (S등급 제외)
            List<EquipmentData> shredEquipments = unequippedEquipments
                .Where(equipment => equipment != null && equipment.CanShred() && !equipment.isSGrade)
                .OrderBy(equipment => equipment.rarity)
                .ThenBy(equipment => equipment.level)
                .ToList();

            // 장착되지 않은 아티팩트 수집 (장착된 아티팩트 분해 금지)
            List<ArtifactData> shredArtifacts = unequippedArtifacts
                .Where(artifact => artifact != null && artifact.CanShred())
                .OrderBy(artifact => artifact.rarity)
                .ThenBy(artifact => artifact.level)
                .ToList();

            // 일괄 분해 제한 초과 시 높은 등급 아이템부터 제외해 분해 수량 제한 준수
            LimitShredList(shredEquipments, shredArtifacts, 1000);

            // After the null, CanShred and S-grade filters and the cap, both lists can be empty,
            // for example when every surplus item is S-grade; in that case nothing is shredded and
            // nothing is saved.
            if (shredEquipments.Count == 0 && shredArtifacts.Count == 0)
            {
                D.Log("VillageLevelManager: 자동 분해 대상 아이템이 없습니다.");
                return;
            }

            if (shredEquipments.Count > 0)
            {
                EquipmentCreator.Shred(shredEquipments, targetLibrary);
            }

            if (shredArtifacts.Count > 0)
            {
                ArtifactCreator.Shred(shredArtifacts, targetLibrary);
            }

            D.Log($"VillageLevelManager: 자동 분해 완료 - 장비 {shredEquipments.Count}개, 유물 {shredArtifacts.Count}개");

            // Update all item counts
            MMSingleton<NewItemStateManager>.Instance.UpdateAllEquipmentCounts();
            // Counts are refreshed and the save is written only when at least one list was
            // non-empty.
            MMSingleton<NewItemStateManager>.Instance.UpdateAllArtifactCounts();
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.Save(true);
        }

        /// <summary>
        /// Returns new lists of every non-null, unequipped EquipmentData and ArtifactData in the
        /// library, fetched without key sorting; ExecuteAutoShred applies its own ordering.
        /// </summary>
        private static (List<EquipmentData> equipments, List<ArtifactData> artifacts) CollectUnequippedItems(DataLibrary targetLibrary)
        {
            List<EquipmentData> equipments = targetLibrary
                .GetAllRuntimeDataObjectsByType(typeof(EquipmentData), sortByKey: false)
                .OfType<EquipmentData>()
                .Where(equipment => equipment != null && !equipment.IsEquipped())
                .ToList();

            List<ArtifactData> artifacts = targetLibrary
                .GetAllRuntimeDataObjectsByType(typeof(ArtifactData), sortByKey: false)
                .OfType<ArtifactData>()
                .Where(artifact => artifact != null && !artifact.IsEquipped())
                .ToList();

            return (equipments, artifacts);
        }

        /// <summary>
        /// Trims from the ends of the lists, artifacts first, so with both lists sorted ascending
        /// by rarity and then level, the rarest and highest-level items are dropped. Example with
        /// maxCount 1000: 700 equipments and 400 artifacts give an overflow of 100, which leaves
        /// 300 artifacts; 1200 equipments and 50 artifacts give an overflow of 250, which removes
        /// all 50 artifacts and the last 200 equipments.
        /// </summary>
        private static void LimitShredList(List<EquipmentData> equipments, List<ArtifactData> artifacts, int maxCount)
        {
            if (equipments == null || artifacts == null)
            {
                return;
            }

            int total = equipments.Count + artifacts.Count;
            if (total <= maxCount)
            {
                return;
            }

            int overflow = total - maxCount;

            if (artifacts.Count > 0)
            {
                int removeCount = Mathf.Min(overflow, artifacts.Count);
                artifacts.RemoveRange(artifacts.Count - removeCount, removeCount);
                overflow -= removeCount;
            }

            if (overflow <= 0 || equipments.Count == 0)
            {
                return;
            }

            // The remaining overflow cannot exceed equipments.Count here, because the total
            // exceeded maxCount by exactly the original overflow.
            equipments.RemoveRange(equipments.Count - overflow, overflow);
        }

        #endregion Auto Shred
    }


}
