/*
 * Tracks "new" badge counts for equipment and artifacts. It also answers whether items in an
 * inventory tab can be mixed, shredded or enhanced. Equipment and artifact events trigger a full
 * recount over the runtime data library. The recount writes per-slot and total counts into
 * LocalStorage and then raises the static StateChanged. The GetXxxCount methods read those stored
 * values back, so they show only the state from the last recount. The capability queries and the
 * list builders scan the library directly and do not use the stored counts. Every public operation
 * catches exceptions, logs a warning and returns false, zero or an empty list.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using Welnoria;
using Dradaria;
using Dradaria.Extensions;
using MoreMountains.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EquipmentEquippedType = TALNENIX.Common.EquipmentTypeTarget;

namespace TALNENIX.Manager
{
    public class NewItemStateManager : MMSingleton<NewItemStateManager>
    {
        private bool _isInitialized;
        /// <summary>
        /// Static, so listeners need no instance. It is raised after each equipment or artifact
        /// recount, and listeners should then re-read counts through the getters.
        /// </summary>
        public static Action StateChanged;

        protected override void Awake()
        {
            base.Awake();
            // The flag is set the first time Awake runs. After base.Awake it guards nothing else
            // in this method.
            if (_isInitialized) return;
            _isInitialized = true;
        }

        protected virtual void OnEnable()
        {
            // Both subscriptions are removed in OnDisable, so recounts happen only while this
            // component is enabled.
            EquipmentEvent.Register(OnEquipmentNewStatusChanged);
            ArtifactEvent.Register(OnArtifactNewStatusChanged);
        }

        protected virtual void OnDisable()
        {
            EquipmentEvent.Unregister(OnEquipmentNewStatusChanged);
            ArtifactEvent.Unregister(OnArtifactNewStatusChanged);
        }

        private void OnEquipmentNewStatusChanged(EquipmentEventTypes eventType, EquipmentData newEquip, EquipmentData oldEquip)
        {
            // The event's items are not examined. Any of these four event types triggers a full
            // recount over all equipment instead of an incremental adjustment.
            if (eventType == EquipmentEventTypes.Enhance || 
                eventType == EquipmentEventTypes.Mix || 
                eventType == EquipmentEventTypes.Shred ||
                eventType == EquipmentEventTypes.NewStatusChanged)
            {
                UpdateAllEquipmentCounts();
            }
        }

        private void OnArtifactNewStatusChanged(ArtifactEventTypes eventType, ArtifactData newArtifact, ArtifactData oldArtifact)
        {
            // Artifacts have no Mix case, so mixing does not trigger an artifact recount.
            if (eventType == ArtifactEventTypes.NewStatusChanged || 
                eventType == ArtifactEventTypes.Enhance || 
                eventType == ArtifactEventTypes.Shred)
            {
                UpdateAllArtifactCounts();
            }
        }

        /// <summary>
        /// Returns the passed flag unchanged. The GUID is not read.
        /// </summary>
        public bool IsEquipmentNew(string equipmentGuid, bool isNew)
        {
            return isNew;
        }

        /// <summary>
        /// Clears isNew on the first matching type only. Null and other DataObject types are
        /// ignored. The stored counts do not change until UpdateAllEquipmentCounts or
        /// UpdateAllArtifactCounts runs again.
        /// </summary>
        public void RemoveNewItemIcon(DataObject data)
        {
            if (data == null) return;

            if (data is EquipmentData equipmentData && equipmentData.isNew)
            {
                equipmentData.isNew = false;
                return;
            }

            if (data is ArtifactData artifactData && artifactData.isNew)
            {
                artifactData.isNew = false;
                return;
            }
        }

        public void RemoveNewItemIcons(IEnumerable<DataObject> dataObjects)
        {
            if (dataObjects == null || !dataObjects.Any()) return;
            // The sequence is materialized before the loop, so it is enumerated a second time
            // after the Any() check.
            dataObjects.ToList().ForEach(RemoveNewItemIcon);
        }

        /// <summary>
        /// Example with new items Helmet 2, Weapon 1, Ring 1 and Ring2 3. The helmet key gets 2 and
        /// the weapon key gets 1. Every other slot key gets 0 and the ring key gets 4. The total is
        /// 3 + 4 = 7.
        /// </summary>
        public void UpdateAllEquipmentCounts()
        {
            try
            {
                var talnenixManager = TALNENIXSaveLoadManager.Instance;
                var allEquipments = talnenixManager.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(typeof(EquipmentData));
                var typeCounts = new Dictionary<EquipmentTypeTarget, int>();

                // 1. 장비 타입별 카운트 수집
                foreach (var data in allEquipments)
                {
                    if (data is EquipmentData equipmentData && equipmentData.isNew)
                    {
                        var equipType = equipmentData.targetEquipID;
                        // Items with no slot are never counted, not even in the total.
                        if (equipType == EquipmentTypeTarget.None) continue;

                        if (typeCounts.TryGetValue(equipType, out int count))
                            typeCounts[equipType] = count + 1;
                        else
                            typeCounts[equipType] = 1;
                    }
                }

                // 2. UI 탭 기준 카운트 계산 (링/귀걸이 분리 유지)
                int newCountAll = 0;
                int newCountRingTotal = 0; // Ring, Ring2 통합

                // Loops over every enum value, not just the slots that were found. Slots with no
                // new items therefore get 0 written, which replaces counts left over from an
                // earlier recount.
                foreach (EquipmentTypeTarget eType in System.Enum.GetValues(typeof(EquipmentTypeTarget)))
                {
                    if (eType == EquipmentTypeTarget.None) continue;

                    typeCounts.TryGetValue(eType, out int count);

                    // Ring and Ring2 share one tab, so they are summed into one value and saved
                    // after the loop.
                    if (eType == EquipmentTypeTarget.Ring || eType == EquipmentTypeTarget.Ring2)
                    {
                        newCountRingTotal += count;
                    }
                    else
                    {
                        newCountAll += count;

                        // 카테고리별 키 저장
                        string categoryKey = GetEquipmentCategoryKey(eType);
                        // Enum values with no mapped key still add to the total, but they get no
                        // key of their own.
                        if (categoryKey != null)
                            talnenixManager.LocalStorage.Set(categoryKey, count);
                    }
                }

                // 3. 링/귀걸이 및 전체 합계 처리
                talnenixManager.LocalStorage.Set(LocalSaveKey.EQUIPMENT_NEW_COUNT_RING, newCountRingTotal);
                // The ring sum is never negative, so this matches adding it unconditionally.
                if (newCountRingTotal > 0) newCountAll += newCountRingTotal;

                talnenixManager.LocalStorage.Set(LocalSaveKey.EQUIPMENT_NEW_COUNT_TOTAL, newCountAll);
                D.Log($"[NewItemStateManager] 전체 장비 카운트 업데이트 완료 - Total: {newCountAll}");
            }
            catch (Exception e) 
            {
                D.Warn($"[NewItemStateManager] 전체 장비 카운트 업데이트 실패: {e.Message}");
            }

            // This sits outside the try block, so listeners are notified even when the recount
            // failed.
            StateChanged?.Invoke();
        }

        /// <summary>
        /// Clears isNew on every artifact and writes 0 directly instead of recounting. StateChanged
        /// is not raised here.
        /// </summary>
        public void ResetArtifactCounts()
        {
            try
            {
                var talnenixManager = TALNENIXSaveLoadManager.Instance;
                var allArtifacts = talnenixManager.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(typeof(ArtifactData));

                foreach (var data in allArtifacts)
                {
                    if (data is ArtifactData artifactData)
                    {
                        RemoveNewItemIcon(artifactData);
                    }
                }

                // 아티팩트 카운트 초기화
                talnenixManager.LocalStorage.Set(LocalSaveKey.ARTIFACT_NEW_COUNT, 0);
            }
            catch (Exception e)
            {
                D.Warn($"[NewItemStateManager] 모든 아티팩트 new 마크 제거 실패: {e.Message}");
            }
        }

        public int GetArtifactNewTotalCount()
        {
            // The default of 0 covers a key that has never been written.
            return TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.ARTIFACT_NEW_COUNT, 0);
        }

        public int GetEquipmentNewTotalCount()
        {
            return TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_TOTAL, 0);
        }

        /// <summary>
        /// The Ring tab reads the combined Ring and Ring2 count. Tabs not listed here return 0.
        /// </summary>
        public int GetItemNewCount(InventoryTabType tabType)
        {
            return tabType switch
            {
                InventoryTabType.Helmet => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_HELMET, 0),
                InventoryTabType.Body => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_BODY, 0),
                InventoryTabType.Boots => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_BOOTS, 0),
                InventoryTabType.Glove => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_GLOVES, 0),
                InventoryTabType.Amulet => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_AMULET, 0),
                InventoryTabType.Ring => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_RING, 0),
                InventoryTabType.Weapon => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_WEAPON, 0),
                InventoryTabType.Shield => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.EQUIPMENT_NEW_COUNT_SHIELD, 0),
                InventoryTabType.Artifact => TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(LocalSaveKey.ARTIFACT_NEW_COUNT, 0),
                _ => 0
            };
        }

        // --- 믹스, 강화, 찌르기 가능 여부 관련 ---

        public bool HasMixableItems(InventoryTabType type)
        {
            try
            {
                // Artifacts cannot be mixed. Every other tab is converted to its equipment slot
                // before the check.
                if (type == InventoryTabType.Artifact) return false;
                var targetEquip = type.ToEquipmentTypeTarget();

                return HasSimpleMixableCombinations(targetEquip);
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 믹스 가능 아이템 확인 실패: {e.Message}"); return false; }
        }

        public bool HasNewArtifacts()
        {
            // Reads the stored count, so the result can lag behind the library until the next
            // recount.
            try { return GetArtifactNewTotalCount() > 0; }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 새로운 아티팩트 확인 실패: {e.Message}"); return false; }
        }

        public bool HasArtifacts()
        {
            try
            {
                var all = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(typeof(ArtifactData));
                // True as soon as any runtime artifact exists, whatever its state.
                return all.Any(x => x is ArtifactData);
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 아티팩트 존재 확인 실패: {e.Message}"); return false; }
        }

        public bool HasShredableItems(InventoryTabType tabType)
        {
            try
            {
                // The tab decides which type is fetched: artifacts for the Artifact tab, equipment
                // for all the others.
                var all = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(
                    tabType == InventoryTabType.Artifact ? typeof(ArtifactData) : typeof(EquipmentData));

                if (tabType == InventoryTabType.Artifact)
                    return all.Any(x => x is ArtifactData a && a.CanShred());

                var equipmentType = tabType.ToEquipmentTypeTarget();
                // Equipment is matched by slot only. Unlike the mix and enhance lists, this check
                // does not exclude equipped items.
                return all.Any(x => x is EquipmentData e && e.targetEquipID == equipmentType && e.CanShred());
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 찌르기 가능 장비 확인 실패: {e.Message}"); return false; }
        }

        public bool HasEnhanceableItems(InventoryTabType type)
        {
            try
            {
                var all = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(
                    type == InventoryTabType.Artifact ? typeof(ArtifactData) : typeof(EquipmentData));

                if (type == InventoryTabType.Artifact)
                    return all.Any(x => x is ArtifactData a && a.CheckCanEnhance(a.GetRarity(), 1));

                var equipmentType = type.ToEquipmentTypeTarget();
                // Equipped items pass this check. GetEnhanceableEquipments, which builds the
                // actual list, skips them.
                return all.Any(x => x is EquipmentData e && e.targetEquipID == equipmentType && e.CheckCanEnhance(e.GetRarity(), 1));
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 강화 가능 아이템 확인 실패: {e.Message}"); return false; }
        }

        // --- 카운트 갱신 ---

        public void UpdateAllArtifactCounts()
        {
            try
            {
                var all = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(typeof(ArtifactData));
                var newCount = 0;
                foreach (var data in all)
                {
                    // The same recount pattern as equipment, but one total with no per-slot
                    // breakdown.
                    if (data is ArtifactData ad && ad != null && ad.isNew)
                        newCount++;
                }
                TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.ARTIFACT_NEW_COUNT, newCount);
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 전체 아티팩트 카운트 업데이트 실패: {e.Message}"); }
            // Raised even if the recount threw.
            StateChanged?.Invoke();
        }

		// --- 믹스 페어 리스트 필터링 ---

		public List<EquipmentData> GetPairedMixableEquipments(DataLibrary dataLibrary, EquipmentTypeTarget equipmentType)
        {
            try
            {
                var allEquipments = new List<EquipmentData>();
                var equipmentDataList = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(EquipmentData));

                foreach (var data in equipmentDataList)
                {
                    if (data is EquipmentData e && e.targetEquipID == equipmentType && e.currentEquipped == EquipmentEquippedType.None && e.CanStartMix())
                        allEquipments.Add(e);
                }

                return GetPairedEquipments(allEquipments).Where(x => x != null).ToList();
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 믹스 가능한 장비 페어링 실패: {e.Message}"); return new List<EquipmentData>(); }
        }

        public List<EquipmentData> GetAllPairedMixableEquipments()
        {
            try
            {
                // Same filter as above but across all slots. Because pairing groups by
                // initialGuid, items still only pair with items of the same base record.
                var allEquipments = new List<EquipmentData>();
                var equipmentDataList = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(typeof(EquipmentData));

                foreach (var data in equipmentDataList)
                {
                    if (data is EquipmentData e && e.currentEquipped == EquipmentEquippedType.None && e.CanStartMix())
                    {
                        allEquipments.Add(e);
                    }
                }

                return GetPairedEquipments(allEquipments);
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 모든 믹스 가능한 장비 페어링 실패: {e.Message}"); return new List<EquipmentData>(); }
        }

        // 조합 수 무관 — 단 하나라도 있으면 true
        public bool HasMixableCombinations(EquipmentTypeTarget equipmentType)
        {
            try
            {
                if (equipmentType == EquipmentTypeTarget.None) return false;

                var allData = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(typeof(EquipmentData));
                var mixables = new List<EquipmentData>();
                foreach (var data in allData)
                {
                    if (data is EquipmentData e && e.targetEquipID == equipmentType
                        && e.currentEquipped == EquipmentEquippedType.None
                        && e.CanStartMix())
                        mixables.Add(e);
                }

                // Fewer than two candidates can never form a pair.
                if (mixables.Count < 2) return false;

                // Tries every unordered pair once and stops at the first CanMixWith match. Unlike
                // GetPairedEquipments, it does not group by initialGuid, so CanMixWith alone
                // decides.
                for (int i = 0; i < mixables.Count; i++)
                    for (int j = i + 1; j < mixables.Count; j++)
                        if (mixables[i].CanMixWith(mixables[j])) return true;

                return false;
            }
            catch (Exception e)
            {
                D.Warn($"[NewItemStateManager] 믹스 가능 조합 확인 실패: {e.Message}");
                return false;
            }
        }

        public bool HasSimpleMixableCombinations(EquipmentTypeTarget equipmentType)
        {
            try
            {
                if (equipmentType == EquipmentTypeTarget.None) return false;

                var allData = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllRuntimeDataObjectsByType(typeof(EquipmentData));
                var mixables = new List<EquipmentData>();
                foreach (var data in allData)
                {
                    if (data is EquipmentData e && e.targetEquipID == equipmentType
                        && e.currentEquipped == EquipmentEquippedType.None
                        && e.CanStartMix())
                        mixables.Add(e);
                }

                // Same early exit and pair search as HasMixableCombinations. This is the version
                // HasMixableItems uses.
                if (mixables.Count < 2) return false;

                for (int i = 0; i < mixables.Count; i++)
                    for (int j = i + 1; j < mixables.Count; j++)
                        if (mixables[i].CanMixWith(mixables[j])) return true;

                return false;
            }
            catch (Exception e)
            {
                D.Warn($"[NewItemStateManager] 단순 믹스 가능 조합 확인 실패: {e.Message}");
                return false;
            }
        }

        // --- 강화 가능 장비 리스트 필터링 ---

        public List<EquipmentData> GetEnhanceableEquipments(EquipmentTypeTarget equipmentType)
        {
            try
            {
                // With no slot to filter by, an empty list is returned at once.
                if (equipmentType == EquipmentTypeTarget.None) return new List<EquipmentData>();

                var dataLibrary = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
                var equipmentDataList = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(EquipmentData));
                var enhanceableEquipments = new List<EquipmentData>();

                foreach (var data in equipmentDataList)
                {
                    if (data is EquipmentData equipmentData && equipmentData.targetEquipID == equipmentType &&
                        equipmentData.currentEquipped == EquipmentEquippedType.None &&
                        equipmentData.CheckCanEnhance(equipmentData.GetRarity(), 1))
                    {
                        // Only unequipped items in the requested slot that pass the enhance check
                        // are collected, in library order.
                        enhanceableEquipments.Add(equipmentData);
                    }
                }
                return enhanceableEquipments;
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 강화 가능 장비 리스트 가져오기 실패: {e.Message}"); return new List<EquipmentData>(); }
        }

        public List<EquipmentData> GetAllEnhanceableEquipments()
        {
            try
            {
                // Same filter as GetEnhanceableEquipments without the slot condition.
                var dataLibrary = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
                var equipmentDataList = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(EquipmentData));
                var enhanceableEquipments = new List<EquipmentData>();

                foreach (var data in equipmentDataList)
                {
                    if (data is EquipmentData equipmentData && equipmentData.currentEquipped == EquipmentEquippedType.None &&
                        equipmentData.CheckCanEnhance(equipmentData.GetRarity(), 1))
                    {
                        enhanceableEquipments.Add(equipmentData);
                    }
                }
                return enhanceableEquipments;
            }
            catch (Exception e) { D.Warn($"[NewItemStateManager] 모든 강화 가능 장비 리스트 가져오기 실패: {e.Message}"); return new List<EquipmentData>(); }
        }

        // --- 유틸리티 메서드 ---

        // LocalSaveKey 매핑을 위한 헬퍼 함수
        private string GetEquipmentCategoryKey(EquipmentTypeTarget type)
        {
            // Returns null for None and for any unmapped value. Ring and Ring2 map to the shared
            // ring key, but the recount handles rings separately and never asks for them.
            return type switch
            {
                EquipmentTypeTarget.Helmet => LocalSaveKey.EQUIPMENT_NEW_COUNT_HELMET,
                EquipmentTypeTarget.Body => LocalSaveKey.EQUIPMENT_NEW_COUNT_BODY,
                EquipmentTypeTarget.Boots => LocalSaveKey.EQUIPMENT_NEW_COUNT_BOOTS,
                EquipmentTypeTarget.Glove => LocalSaveKey.EQUIPMENT_NEW_COUNT_GLOVES,
                EquipmentTypeTarget.Amulet => LocalSaveKey.EQUIPMENT_NEW_COUNT_AMULET,
                EquipmentTypeTarget.Ring or EquipmentTypeTarget.Ring2 => LocalSaveKey.EQUIPMENT_NEW_COUNT_RING,
                EquipmentTypeTarget.Weapon => LocalSaveKey.EQUIPMENT_NEW_COUNT_WEAPON,
                EquipmentTypeTarget.Shield => LocalSaveKey.EQUIPMENT_NEW_COUNT_SHIELD,
                _ => null
            };
        }
        /// <summary>
        /// Pairs items greedily within each initialGuid group, and each item is used at most once.
        /// Example: in group A, B, C where every pair can mix, A pairs with B, which are added as A
        /// then B, and C stays unpaired. Three items therefore give a list of 2. The pairing
        /// depends on the library order.
        /// </summary>
        private List<EquipmentData> GetPairedEquipments(List<EquipmentData> allEquipments)
		{
            var pairedEquipments = new List<EquipmentData>();
            var groupedByInitialGuid = allEquipments.GroupBy(equipment => equipment.initialGuid);

            foreach (var group in groupedByInitialGuid)
            {
                var equipmentsInGroup = group.ToList();
                var mixedPairs = new bool[equipmentsInGroup.Count];

                for (int i = 0; i < equipmentsInGroup.Count; i++)
                {
                    // Items already used in a pair are skipped as the first member.
                    if (!mixedPairs[i])
                    {
                        for (int j = i + 1; j < equipmentsInGroup.Count; j++)
                        {
                            if (!mixedPairs[j] && equipmentsInGroup[i].CanMixWith(equipmentsInGroup[j]))
                            {
                                pairedEquipments.Add(equipmentsInGroup[i]);
                                pairedEquipments.Add(equipmentsInGroup[j]);
                                mixedPairs[i] = true;
                                mixedPairs[j] = true;
                                // Stops at the first partner, so i is never paired twice.
                                break;
                            }
                        }
                    }
                }
            }

            D.Log($"[NewItemStateManager] 페어링된 장비 수: {pairedEquipments.Count}");

            return pairedEquipments;
		}
	}
}
