/*
 * Fills the dungeon result texts from the DungeonManager instance when UpdateInfo is called; it
 * does not refresh itself, and any unassigned text field is skipped.
 */
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.Tools;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements

namespace TALNENIX.UI
{
    public class DungeonInfoHUD : MonoBehaviour
    {
        public TMP_Text stage;
        public TMP_Text killStat;
        public TMP_Text clearTime;
        public TMP_Text earnedReward;

        public virtual void UpdateInfo()
        {
            if (stage != null)
            {
                stage.text = string.Format("STAGE {0}", DungeonManager.Instance.Chapter);
            }
            if (killStat != null)
            {
                killStat.text = string.Format("{0}", DungeonManager.Instance.KillCount);
            }
            if (clearTime != null)
            {
                // Clear time is in seconds, and the mm:ss format drops whole hours, so 3725
                // seconds shows as 02:05.
                TimeSpan ts = System.TimeSpan.FromSeconds(DungeonManager.Instance.DungeonClearTimeLapse.Value);

                clearTime.text = ts.ToString(@"mm\:ss");
            }
            if (earnedReward != null)
            {
                // Sums the resources picked up in this run, not the amounts held.
                int[] resourceAmounts = DungeonManager.Instance.EarnedDict.Values.ToArray();

                // The #,0 format adds group separators, e.g. a total of 12345 prints as 12,345
                // under an English culture.
                earnedReward.text = string.Format("{0:#,0}", resourceAmounts.Sum());
            }
        }
    }
}
