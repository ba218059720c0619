/*
 * Shows adventure-mode shine entries one at a time. Initialize converts the given curse types into
 * curse records, resets to the first entry and draws it through the curse item controller. The
 * entry is marked as not a curse and uses the last played map node. Each confirm moves on to the
 * next entry, and after the last one the popup closes and raises AdventureModeUpdateEvent.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using MoreMountains.Feedbacks;

namespace TALNENIX.UI
{
    /// <summary>
    /// 어드벤쳐모드의 광휘 이벤트 팝업.
    /// </summary>
    public class AdventureModeShinePopup : BasePopup
    {
        public CurseItemController curseItemController; 

        /// <summary>
        /// 팝업 오픈 피드백.
        /// </summary>
        public MMF_Player OnOpenFeedback;

        /// <summary>
        /// 광휘.
        /// </summary>
        protected List<AdventureModeCurse> _shines = new List<AdventureModeCurse>();

        /// <summary>
        /// 현재 보여주는 광휘 인덱스.
        /// </summary>
        protected int _currentIdx;

        /// <summary>
        /// 팝업을 연다.
        /// </summary>
        public override void Open()
        {
            base.Open();
            OnOpenFeedback?.PlayFeedbacks();
        }

        /// <summary>
        /// 초기화.
        /// </summary>
        public virtual bool Initialize(List<CurseType> curses)
        {
            // Clearing the list and resetting the index first lets the popup be initialized again
            // without keeping old entries.
            _shines.Clear();
            _currentIdx = 0;
            foreach (CurseType curse in curses)
            {
                _shines.Add(AdventureModeCurse.GetCurseByType(curse));
            }
            DrawShineItem();
            OnOpenFeedback?.Initialization();
            // Returns false for an empty list; in that case DrawShineItem draws nothing because
            // index 0 fails its range check.
            return _shines.Count>0;
        }

        /// <summary>
        /// 광휘 그리기.
        /// </summary>
        protected virtual void DrawShineItem()
        {
            
            if (_currentIdx >= 0 && _currentIdx < _shines.Count)
            {
                AdventureModeCurse shine = _shines[_currentIdx];
                curseItemController.Initialization(new CurseItemDataWrapper()
                {
                    currentNode = AdventureModeMapManager.lastPlayedNode,
                    curse = shine,
                    isCurse = false
                });
                ProcessFamineShine(shine.type);
            }
        }

        protected virtual async void ProcessFamineShine(CurseType type)
        {
            AdventureDungeonCache dungeonManager = new AdventureDungeonCache();

        }
        

        /// <summary>
        /// 확인 클릭.
        /// </summary>
        public virtual void OnClickReturn()
        {
            // With three entries, the first confirm moves the index from 0 to 1, the second from 1
            // to 2, and the third closes the popup.
            if (_currentIdx + 1 < _shines.Count)
            {
                _currentIdx++;
                DrawShineItem();
            }
            else
            {
                Close();
                AdventureModeUpdateEvent.Trigger();
            }
            
        }
    }
}
