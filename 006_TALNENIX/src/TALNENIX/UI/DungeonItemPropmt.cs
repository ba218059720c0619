/*
 * Shows a popup for a picked-up equipment, artifact or power-up item. SetUp is subscribed to the
 * OnPicked events of all three pickable kinds and can also be called through OnPick. It stores the
 * data and branches on its runtime type to the matching SetUp method. Whatever the data, it then
 * fires the animator's "Open" trigger. UpdateRarityAsset chooses the background sprite from a
 * rarity.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.World;
using Cysharp.Threading.Tasks;
using Welnoria;
using Welnoria.Attributes;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public partial class DungeonItemPropmt : MonoBehaviour
    {
        [SerializeField] private Model.AchievementData getArtifactAchievement;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private List<Sprite> rarityBGList;
        [SerializeField] private Image itemIcon;
        [SerializeField] private Image rarityBG;
        [SerializeField] private Text itemTypeText;
        [SerializeField] private LocalizeStringEvent notifyStringEvent;
        [SerializeField] private Animator animator;
        
        [SerializeField] private DataObject _data;
        public Image ItemIcon => itemIcon;
        public Image RarityBG => rarityBG;
        
        private void OnEnable()
        {
            PickableEquipment.OnPicked += SetUp;
            PickableArtifact.OnPicked += SetUp;
            PickablePowerUp.OnPicked += SetUp;
        }

        private void OnDisable()
        {
            PickableEquipment.OnPicked -= SetUp;
            PickableArtifact.OnPicked -= SetUp;
            PickablePowerUp.OnPicked -= SetUp;
        }
        public DataObject Data
        {
            get
            {
                // While the popup's own object is inactive, callers get null rather than the last
                // item shown.
                if (!gameObject.activeSelf)
                {
                    return null;
                }
                return _data;
            }
        }

        public void OnPick(DataObject data)
        {
            SetUp(data);
        }
        
        public void SetUp(DataObject data)
        {
            // The data is stored before validation, so null or data with an empty initialGuid
            // still replaces the previous item, and the popup still opens.
            _data = data;

            // Update sprite with data
            if (_data != null && !string.IsNullOrEmpty(_data.initialGuid))
            {
                // Types are checked in order: EquipmentData, then ArtifactData, then
                // CounterVariable. Any other DataObject gets no item setup but the popup still
                // opens.
                var equipmentData = _data as Model.EquipmentData;
                if (equipmentData != null)
                {
                    SetUpEquipment(equipmentData);
                }
                else
                {
                    var artifactData = _data as Model.ArtifactData;
                    if (artifactData != null)
                    {
                        SetUpArtifact(artifactData);
                    }
                    else
                    {
                        // 강화 포션
                        var counterVariable = _data as Model.CounterVariable;
                        if (counterVariable != null)
                        {
                            SetUpPowerUp(counterVariable);
                        }
                    }
                }
            }

            // Reached on every call, including when no type matched, so "Open" fires for each
            // pickup.
            if (animator != null)
            {
                animator.SetTrigger("Open");
            }
        }
        
        private void UpdateRarityAsset(RarityType rarity)
        {
            // Only a missing or empty list is rejected here. The list has to hold at least four
            // sprites in Normal, Magic, Rare, Legendary order, because Legendary reads index 3.
            if (rarityBGList == null || rarityBGList.Count == 0 || rarityBG == null)
            {
                return;
            }
            switch (rarity)
            {
                // None shares the Normal background at index 0.
                case RarityType.None:
                case RarityType.Normal:
                    rarityBG.sprite = rarityBGList[0];
                    break;
                case RarityType.Magic:
                    rarityBG.sprite = rarityBGList[1];
                    break;
                case RarityType.Rare:
                    rarityBG.sprite = rarityBGList[2];
                    break;
                case RarityType.Legendary:
                    rarityBG.sprite = rarityBGList[3];
                    break;
                // Any other rarity value leaves the current background unchanged.
                default: return;
            }
        }
    }
}
