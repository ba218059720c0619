/*
 * Runs the adventure-mode relic event. Opening records the map node selected in
 * AdventureModeMapManager and awaits UpdateState. Only when UpdateState reports ready does it pick
 * a random relic that is not already held and pass it, with the node, to the relic item
 * controller. Confirming closes the popup and then raises AdventureModeUpdateEvent.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using MoreMountains.Feedbacks;
using MyBox;

namespace TALNENIX.UI
{
    /// <summary>
    /// 어드벤쳐모드의 유물 이벤트 팝업.
    /// </summary>
    public class AdventureModeRelicPopup : BasePopup
    {
        public RelicItemController relicItemController; 

        /// <summary>
        /// 팝업 오픈 피드백.
        /// </summary>
        public MMF_Player OnOpenFeedback;

        /// <summary>
        /// 현재 선택된 노드.
        /// </summary>
        protected AdventureModeMapNode _currentNode;

        /// <summary>
        /// 랜덤으로 결정된 유물.
        /// </summary>
        protected AdventureModeRelic _randomRelic;

        /// <summary>
        /// 준비 완료 여부.
        /// </summary>
        protected bool _readyToUse;

        /// <summary>
        /// 팝업을 연다.
        /// </summary>
        public override void Open()
        {
            // Initialize is async void, so Open does not wait for it. base.Open and the open
            // feedback go ahead even while an override of UpdateState is still awaiting.
            Initialize();
            base.Open();
            OnOpenFeedback?.PlayFeedbacks();
        }

        /// <summary>
        /// 초기화.
        /// </summary>
        public virtual async void Initialize()
        {
            _currentNode = AdventureModeMapManager.selectedNode;
            bool result = await UpdateState();
            // The relic is drawn only when UpdateState returns true, and the base version always
            // returns true.
            _readyToUse = result;
            if (_readyToUse)
            {
                DrawRelicItem();
            }
            OnOpenFeedback?.Initialization();
        }

        /// <summary>
        /// 상태 최신화.
        /// </summary>
        protected virtual async UniTask<bool> UpdateState()
        {
            return true;
        }

        protected virtual AdventureModeRelic GetRandomRelic()
        {
            // Held relics are read from a new AdventureDungeonCache and removed by type. For
            // example, with relics A, B and C where B is held, the pick is made from A and C.
            var allRelics = AdventureModeRelic.GetAllRelic();
            var dungeonManager = new AdventureDungeonCache();
            List<RelicType> allEquippedRelic = dungeonManager.Relics.Select(x=> x.type).ToList();
            allRelics.RemoveAll(x => allEquippedRelic.Contains(x.type));
            return allRelics.GetRandom();
        }

        /// <summary>
        /// 유물 그리기.
        /// </summary>
        protected virtual void DrawRelicItem()
        {
            _randomRelic = GetRandomRelic();
            relicItemController.Initialization(_randomRelic,_currentNode);
        }

        /// <summary>
        /// 확인 클릭.
        /// </summary>
        public virtual void OnClickReturn()
        {
            Close();
            AdventureModeUpdateEvent.Trigger();
        }
    }
}
