/*
 * Builds the reward list from DungeonManager's earned totals at Start: each string key and count
 * pair becomes a RewardItemDataWrapper, and the whole list goes to DungeonRewardListView.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using Welnoria;
using Welnoria.Attributes;
using UnityEngine.ResourceManagement.AsyncOperations;
using MoreMountains.Tools;
using TALNENIX.Manager;
using TALNENIX.UI;
using Cysharp.Threading.Tasks;

namespace TALNENIX.UI {
    [RequireComponent(typeof(DungeonRewardListView))]
    public class DungeonRewardListController : MonoBehaviour
    {
        public DungeonRewardListView rewardListView;


        public virtual void Draw()
        {

            var earnedDict = MMSingleton<DungeonManager>.Instance.EarnedDict;

            if (rewardListView) {
                rewardListView.Draw(earnedDict.Select(ProcessingData).ToList());
            } 
        }

        protected virtual void Start()
        {
            Draw();
        }

        protected virtual RewardItemDataWrapper ProcessingData(KeyValuePair<string, int> pair) {
            // The key is looked up as a data object GUID; a result that is not a TechtreeResources
            // becomes a null reward through the as cast, while the count is kept, so a GUID paired
            // with 3 gives amount 3.
            return new RewardItemDataWrapper(){ reward = Welnoria.DataObject.FindInitDataObjectByGuid(pair.Key) as Welnoria.Techtree.TechtreeResources, amount = pair.Value};
        }     
    }

}
