using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using MoreMountains.Feedbacks;

namespace TALNENIX.UI
{
    /// <summary>
    /// 어드벤쳐모드 휴식 이벤트 팝업.
    /// </summary>
    public class AdventureModeRestPopup : BasePopup
    {
        /// <summary>
        /// 팝업 오픈 피드백.
        /// </summary>
        public MMF_Player OnOpenFeedback;
        
        /// <summary>
        /// 현재 선택된 노드.
        /// </summary>
        protected AdventureModeMapNode _currentNode;

        /// <summary>
        /// 팝업을 연다.
        /// </summary>
        public override void Open()
        {
            // Open does not call Initialize; the caller must call Initialize(node) for the node to
            // be set.
            base.Open();
            OnOpenFeedback?.PlayFeedbacks();
        }

        /// <summary>
        /// 초기화.
        /// </summary>
        public virtual void Initialize(AdventureModeMapNode node)
        {
            _currentNode = node;
            // UpdateState returns a UniTask that is not awaited here, so its result is ignored.
            UpdateState();
            OnOpenFeedback?.Initialization();
        }

        /// <summary>
        /// 상태 최신화.
        /// </summary>
        protected virtual async UniTask<bool> UpdateState()
        {
            AdventureDungeonCache dungeonManager = new AdventureDungeonCache();
            return true;
        }

        /// <summary>
        /// 휴식.
        /// </summary>
        protected virtual void Rest()
        {
            // Rest runs before Close, so the update event fires while this popup is still open.
            AdventureDungeonCache dungeonManager = new AdventureDungeonCache();
            AdventureModeUpdateEvent.Trigger();
        }

        /// <summary>
        /// 휴식 클릭.
        /// </summary>
        public virtual void OnClickRest()
        {
            // Order matters: the rest step and its update event happen before the popup closes.
            Rest();
            Close();
        }
    }
}
