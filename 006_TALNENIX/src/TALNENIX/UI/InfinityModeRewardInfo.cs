/*
 * Fills one reward row, showing the time as hh:mm:ss and the drop count with digit grouping.
 */
using TMPro;
using UnityEngine;

namespace TALNENIX.UI
{
  public class InfinityModeRewardInfo : MonoBehaviour
  {
    public TMP_Text TimeText;
    public TMP_Text RewardText;

    public void SetUp(float time, int reward)
    {
      TimeText.text = System.TimeSpan.FromSeconds(time).ToString(@"hh\:mm\:ss");
      RewardText.text = $"{reward:#,0}";
    }
  }
}
