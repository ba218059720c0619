/*
 * A single stage in a dungeon tree: its id, display data, settings, and unlock and clear flags. A
 * node can be entered only when it is unlocked and its building and UI requirements hold; the copy
 * constructor lets runtime trees hold their own copies with the same guid.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class StageNode
    {
        public string guid;
        public string stageID;

        public int StageNumber
        {
            get
            {
                // Reads the part after the first dash, so "2-7" gives 7; a non-numeric part gives
                // 0, and an id with no dash makes index 1 throw IndexOutOfRangeException.
                if (!int.TryParse(stageID.Split('-')[1], out int result))
                {
                    return 0;
                }

                return result;
            }
        }
        public Sprite stageIcon;
        public StageSetting stageSetting;
        public LocalizedString StageTitle;
        public LocalizedString StageDesc;
        public Color stageColor;
        [SerializeField] private bool unlocked;
        public bool Unlocked => unlocked;

        public bool IsEnterable => CheckRequiredConditions() && unlocked;
        public bool cleared;
        public DungeonRewardSetting rewardSetting;
        public BuildingData needBuildingData;
        public UIOnOffVariable needUIOnOff;

        public StageNode()
        {
            guid = Guid.NewGuid().ToString();
        }

        public StageNode(StageNode other)
        {
            guid = other.guid;
            stageID = other.stageID;
            stageIcon = other.stageIcon;
            stageSetting = other.stageSetting;
            StageTitle = other.StageTitle;
            StageDesc = other.StageDesc;
            unlocked = other.unlocked;
            cleared = other.cleared;
            rewardSetting = other.rewardSetting;
            needBuildingData = other.needBuildingData;
            needUIOnOff = other.needUIOnOff;
        }

        public void SetUnlocked(bool value)
        {
            unlocked = value;
        }

        public bool CheckRequiredConditions()
        {
            if (needBuildingData != null)
            {
                // A required building must be both contracted and unlocked; a missing requirement
                // passes.
                if (!needBuildingData.IsContracted || !needBuildingData.IsUnlocked) return false;
            }

            if (needUIOnOff != null)
            {
                bool checkNeedOnOff = needUIOnOff.IsEnable;
                if (!checkNeedOnOff) return false;
            }

            return true;
        }

        public bool IsInSameBuilding(StageNode other)
        {
            // Compares references, so two nodes with no building requirement count as the same
            // building.
            return needBuildingData == other.needBuildingData;
        }
    }
}
