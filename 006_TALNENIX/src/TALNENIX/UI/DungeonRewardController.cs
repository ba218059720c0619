/*
 * Pairs a tech-tree resource with an amount and draws it through a DungeonRewardView.
 * Initialization stores the wrapper and draws at once; OnClick returns early while isEnabled is
 * false.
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
using TALNENIX.UI;

namespace TALNENIX.UI
   {
    public class RewardItemDataWrapper
    {
        public Welnoria.Techtree.TechtreeResources reward;
        public int amount;
    }

    [RequireComponent(typeof(DungeonRewardView))]
    public class DungeonRewardController : MonoBehaviour
    {

    
        public DungeonRewardView view;
        public bool isEnabled = false;

        protected RewardItemDataWrapper _rewardData;


        public virtual void Initialization(RewardItemDataWrapper rewardData)
        {
            _rewardData = rewardData;
            
            UpdateView();
        }

        protected virtual void UpdateView()
        {
            // Requires Initialization first and a non-null reward, since the icon is read from the
            // stored wrapper.
            view.Draw(_rewardData.reward.icon, _rewardData.amount);

        }

  

        public virtual void OnClick()
        {
            if(!isEnabled) {
                return;
            }

        }
    }
}
