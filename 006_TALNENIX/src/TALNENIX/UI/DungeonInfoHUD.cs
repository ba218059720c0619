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
                TimeSpan ts = System.TimeSpan.FromSeconds(DungeonManager.Instance.DungeonClearTimeLapse.Value);

                // Only minutes and seconds are shown, so times of an hour or more wrap, e.g. 3725
                // s shows "02:05".
                clearTime.text = ts.ToString(@"mm\:ss");
            }
            if (earnedReward != null)
            {
                // Sums every techtree resource's current runtime value, which is the total amount
                // held rather than only what this run earned.
                int[] resourceAmounts = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.Hero)
                    .GetAllRuntimeDataObjectsByType(typeof(TechtreeResources)).Select(x => (x as TechtreeResources).value).ToArray();

                earnedReward.text = string.Format("{0:#,0}", resourceAmounts.Sum());
            }
        }
    }
}
