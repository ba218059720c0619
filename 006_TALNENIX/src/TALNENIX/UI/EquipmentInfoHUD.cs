using System;
using System.Collections.Generic;
using System.Linq;

using MoreMountains.Tools;

using Spine.Unity;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using Dradaria;

using TALNENIX.Model;
using TALNENIX.Manager;

namespace TALNENIX.UI
{

    public class EquipmentInfoHUD : InventoryBaseItemInfoHUD
    {
        /// <summary>
        /// Stat rows are pooled and reused by index; rows beyond the current item's need are
        /// hidden, never destroyed.
        /// </summary>
        private readonly List<StatInfoHUD> cachedStatInfos = new();
        private readonly List<ArtifactStatInfoHUD> cachedArtifactStatInfos = new();

        [SerializeField] private ArtifactStatInfoHUD artifactStatInfoTemplate;

        /// <summary>
        /// Index into cachedArtifactStatInfos of the last selected artifact slot; kept across
        /// selections so focus can return to it.
        /// </summary>
        [SerializeField] private int selectedSlotIndex = 0;
        [SerializeField] private bool isKeepSlotHighlighted = false;

        /// <summary>
        /// Static, so any subscriber sees changes from every instance; handlers must be removed to
        /// avoid holding destroyed objects.
        /// </summary>
        public static Action<EquipmentData, int> AritfactChanged;
        public int SelectedArtifactSlotIndex => selectedSlotIndex;
        public bool IsHighlighted => isKeepSlotHighlighted;

        protected override Sprite GetItemIcon(IInventoryItemData data)
        {
            return data.GetEquipIcon();
        }


        /// <summary>
        /// Stats depend on the upgrade level, so they are redrawn after every base draw rather than
        /// once.
        /// </summary>
        protected override void OnDrawComplete(IInventoryItemData data, int level)
        {
            DrawStatInfos(level);

        }

        protected override void OnShow()
        {
            base.OnShow();

            if (info != null) info.gameObject.SetActive(true);
            if (statInfoRoot != null) statInfoRoot.gameObject.SetActive(true);

            // Uses Unity's object truth test, so a destroyed tag object counts as missing.
            if (equippedTag)
            {
                equippedTag.SetActive(_data.IsEquipped());
            }

            if (normalBg != null) normalBg.SetActive(true);
            if (emptyBg != null) emptyBg.SetActive(false);

        }

        protected override void OnHide()
        {
            base.OnHide();

            if (info != null) info.gameObject.SetActive(false);
            if (statInfoRoot != null) statInfoRoot.gameObject.SetActive(false);

            if (equippedTag)
            {
                equippedTag.SetActive(false);
            }

            if (normalBg != null) normalBg.SetActive(false);
            if (emptyBg != null) emptyBg.SetActive(true);
            // Hiding clears the sticky highlight so a later show starts without a forced slot
            // highlight.
            isKeepSlotHighlighted = false;
        }


        private void DrawStatInfos(int level)
        {
            if (statInfoRoot == null || statInfoTemplate == null || _data == null) return;
            if (artifactStatInfoTemplate == null) return;

            // Templates stay inactive; only their clones are shown, so the template never appears
            // as an extra row.
            statInfoTemplate.gameObject.SetActive(false);
            artifactStatInfoTemplate.gameObject.SetActive(false);

            // Hide every pooled row first; the draw below reactivates only those the current item
            // uses.
            foreach (var statInfo in cachedStatInfos)
            {
                if (statInfo != null)
                {
                    statInfo.gameObject.SetActive(false);
                }
            }

            foreach (var artifactInfo in cachedArtifactStatInfos)
            {
                if (artifactInfo != null)
                {
                    artifactInfo.gameObject.SetActive(false);
                }
            }

            // Items of other types leave all rows hidden after the reset above.
            var equipmentData = _data as EquipmentData;
            if (equipmentData == null) return;

            if (equipmentData.GetBaseStat(_rarity) != null)
            {
                // Only one base stat row is drawn, always at pool index 0.
                var statInfo = GetOrCreateStatInfo(0);
                if (statInfo != null)
                    statInfo.Set(false, equipmentData.GetBaseStat(_rarity).Modifiers, equipmentData.GetLevelBoost(level));
            }

            // Runs even with no base stat, so slots still show for items whose base stat is
            // absent.
            DrawArtifactSlots(equipmentData.slotCount, equipmentData.EquippedArtifacts);
        }

        /// <summary>
        /// Returns the pooled row at index, or clones a new one onto the end; callers must ask for
        /// indices in ascending order, since a gap would make the new row land at the wrong index.
        /// </summary>
        public StatInfoHUD GetOrCreateStatInfo(int index)
        {
            // Check cache first
            if (index < cachedStatInfos.Count)
            {
                var infoHUD = cachedStatInfos[index];
                infoHUD.gameObject.SetActive(true);
                return infoHUD;
            }

            var statInfo = Instantiate(statInfoTemplate, statInfoRoot);
            statInfo.gameObject.SetActive(true);
            cachedStatInfos.Add(statInfo);

            return statInfo;
        }

        private void DrawArtifactSlots(int slotCount, List<ArtifactData> artifacts)
        {

            // Slots past the equipped list are drawn empty; for example 3 slots with 1 artifact
            // give one filled slot and two empty ones.
            for (int i = 0; i < slotCount; i++)
            {
                var artifactStatInfo = GetOrCreateArtifactStatInfo(i);
                if (artifactStatInfo != null)
                {
                    if (i < artifacts.Count)
                    {
                        var artifactData = artifacts[i];
                        artifactStatInfo.Set(artifactData, i);
                    }
                    else
                    {
                        artifactStatInfo.Set(null, i);
                    }
                }
            }


            // Navigation wraps: first links back to last and last forward to first. With one row
            // there is no neighbour, so linking is skipped.
            if (cachedArtifactStatInfos.Count > 1)
            {
                // Links cover every pooled row, including ones hidden for an item with fewer slots
                // than a previous one.
                for (int i = 0; i < cachedArtifactStatInfos.Count; i++)
                {
                    if (i == 0)
                    {
                        cachedArtifactStatInfos[i].SelectableConnect(cachedArtifactStatInfos[cachedArtifactStatInfos.Count - 1].Selectable, cachedArtifactStatInfos[i + 1].Selectable);
                    }
                    else if (i == cachedArtifactStatInfos.Count - 1)
                    {
                        cachedArtifactStatInfos[i].SelectableConnect(cachedArtifactStatInfos[i - 1].Selectable, cachedArtifactStatInfos[0].Selectable);
                    }
                    else
                    {
                        cachedArtifactStatInfos[i].SelectableConnect(cachedArtifactStatInfos[i - 1].Selectable, cachedArtifactStatInfos[i + 1].Selectable);
                    }
                }
            }
        }


        public ArtifactStatInfoHUD GetOrCreateArtifactStatInfo(int index)
        {
            if (index < 0) return null;

            // Check cache first
            if (index < cachedArtifactStatInfos.Count)
            {
                var infoHUD = cachedArtifactStatInfos[index];
                infoHUD.gameObject.SetActive(true);
                return infoHUD;
            }

            var artifactStatInfo = Instantiate(artifactStatInfoTemplate, statInfoRoot);
            artifactStatInfo.gameObject.SetActive(true);
            cachedArtifactStatInfos.Add(artifactStatInfo);

            return artifactStatInfo;
        }

        public void SetSelectedSlotIndex(int index)
        {
            if (index < 0) return;
            selectedSlotIndex = index;
            D.Log($"EquipmentInfoHUD: SetSelectedSlotIndex: {index}");
        }

        /// <summary>
        /// An out of range or default index falls back to the remembered slot, which must itself be
        /// a valid pool index.
        /// </summary>
        public void MoveHighlightToSlotIndex(int toIndex = -1)
        {
            if (toIndex < 0 || toIndex >= cachedArtifactStatInfos.Count)
            {
                toIndex = selectedSlotIndex;
            }
            EventSystemSelecterManager.Instance.Select(cachedArtifactStatInfos[toIndex].gameObject);
        }

        public void KeepSlotHighlighted()
        {
            isKeepSlotHighlighted = true;
        }

        public void DetachArtifact()
        {
            var equipmentData = Data as EquipmentData;
            if (equipmentData == null) return;

            if (selectedSlotIndex >= equipmentData.slotCount) return;
            // Reuses the pooled row for the selected slot; if the pool is smaller, this creates a
            // new row instead.
            var artifactStatInfo = GetOrCreateArtifactStatInfo(selectedSlotIndex);
            if (artifactStatInfo == null) return;

            //アイテム
            var artifactData = artifactStatInfo.Data;
            if (artifactData == null) return;

            artifactData.Detach();
        }

        protected override void OnEventSystemSelect(GameObject selectedObject)
        {
            if (selectedObject == null) return;
            var equipInfo = selectedObject.MMGetComponentNoAlloc<EquipmentInfo>();
            if (equipInfo != null)
            {
                var item = equipInfo.Data;
            }

            var artifactInfo = selectedObject.MMGetComponentNoAlloc<ArtifactStatInfoHUD>();
            if (artifactInfo != null)
            {
                D.Log($"EquipmentInfoHUD: OnEventSystemSelect: {selectedObject.name} {artifactInfo.Data?.GetTitleText()}");

                // IndexOf gives -1 for a row not in this pool, and SetSelectedSlotIndex ignores
                // negatives, keeping the old slot.
                var newSlotIndex = cachedArtifactStatInfos.IndexOf(artifactInfo);
                SetSelectedSlotIndex(newSlotIndex);
            }
            else
            {
                if (cachedArtifactStatInfos.Count > 0)
                {
                    if (selectedSlotIndex >= 0)
                    {
                        // When focus leaves the slots while the highlight is kept, the remembered
                        // slot is drawn highlighted so it still looks chosen.
                        if (isKeepSlotHighlighted)
                        {
                            artifactInfo = cachedArtifactStatInfos[selectedSlotIndex];
                            if (artifactInfo != null)
                            {
                                artifactInfo.Selectable.DoStateTransitionExternal(Common.SelectableStateType.Highlighted);
                            }
                        }
                    }
                }
            }
        }

    }
}
