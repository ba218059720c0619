/*
 * Draws one reward as an icon and an amount label, skipping whichever of the two components is
 * unassigned.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using UnityEngine;
using TMPro;
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Attributes;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine.UI;

namespace TALNENIX.UI
   {

    public class DungeonRewardView : MonoBehaviour
    {

        public Image rewardIcon;
        public Text rewardAmountText;

        public virtual void Draw(Sprite icon, int rewardAmount = 1)
        {

            if (rewardIcon)
            {
                rewardIcon.sprite = icon;
            }

            if(rewardAmountText) {
                // An amount of exactly 1 shows no label; anything else is prefixed with x, so 5
                // shows x5 and 0 shows x0.
                if (rewardAmount == 1)
                {
                    rewardAmountText.text = "";
                }
                else
                {
                    rewardAmountText.text = $"x{rewardAmount}";
                }
            }
        }

    }
}
