using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;

namespace TALNENIX.UI
{
    /// <summary>
    /// The per-kind part of the pickup prompt: icon, rarity background and kind text for the
    /// picked equipment, artifact or power-up.
    /// </summary>
    public partial class DungeonItemPropmt
    {
        private void SetUpEquipment(EquipmentData data)
        {
            itemIcon.sprite = data.GetEquipIcon();
            UpdateRarityAsset(data.rarity);
            itemTypeText.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(System.Enum.GetName(typeof(EquipmentTypeTarget), data.targetEquipID));
        }

        /// <summary>
        /// The first artifact picked up also unlocks the artifact achievement.
        /// </summary>
        private void SetUpArtifact(ArtifactData data)
        {
            itemIcon.sprite = data.GetEquipIcon();
            UpdateRarityAsset(data.rarity);
            itemTypeText.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(nameof(InventoryTabType.Artifact));

            if (getArtifactAchievement != null && getArtifactAchievement.runtimeClone is AchievementData achievement
                && achievement.CurrentScore < achievement.MaxScore)
            {
                achievement.SetUnlocked();
            }
        }

        private void SetUpPowerUp(CounterVariable data)
        {
            itemIcon.sprite = data.icon;
            UpdateRarityAsset(RarityType.None);
            itemTypeText.text = data.Title != null ? data.Title.GetLocalizedString() : "";
        }
    }
}
