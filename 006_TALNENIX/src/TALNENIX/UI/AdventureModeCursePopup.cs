/*
 * Opens a popup that offers a curse for the adventure map node currently selected. Open starts the
 * async Initialize without awaiting it, so the base popup opens and the open feedback plays before
 * the state check has finished. Initialize records the node, awaits UpdateState, which returns
 * true unless a subclass overrides it, and when ready hands the curse item controller the node and
 * the _randomCurse field. Returning closes the popup and then fires an adventure-mode update
 * event.
 */
#nullable disable
using System.Linq;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using Dradaria;
using MoreMountains.Feedbacks;
using R3;
using MyBox;
using MoreMountains.Tools;
using TALNENIX.Model;
using TALNENIX.Scenes;

namespace TALNENIX.UI 
{
    public class AdventureModeCursePopup : BasePopup
    {
        public  CurseItemController curseItemController;
        public MMF_Player           OnOpenFeedback;

        protected AdventureModeMapNode     _currentNode;
        protected AdventureModeCurse _randomCurse;
        protected bool                     _readyToUse;

        public override void Open()
        {
            Initialize();
            base.Open();
            OnOpenFeedback?.PlayFeedbacks();
            
        }
        
        private async void Initialize()
        {
            _currentNode = AdventureModeMapManager.selectedNode;
            // Subclasses can return false from UpdateState to skip drawing the curse item.
            var result = await UpdateState();

            _readyToUse = result;
            
            if (_readyToUse) 
            {
                DrawCurseItem();
            }
            
            OnOpenFeedback?.Initialization();
        }
        protected virtual UniTask<bool> UpdateState()
        {
            return UniTask.FromResult(true);
        }
        
        protected virtual AdventureModeCurse GetRandomCurse()
        {
            // Leaves out curse types already in the saved dungeon cache. Returns null once every
            // curse has been taken.
            var cache = TALNENIXSaveLoadManager.Instance.LocalStorage.Get(Common.LocalSaveKey.ADVENTURE_DUNGEON_CACHE, new AdventureDungeonCache());
            var curses = AdventureModeCurse.GetAllCurses();
            // Only the saved curse types are taken; RemoveAll below drops every curse whose type
            // matches one of them.
            var allCursedCurse = cache.Curses.Select(x => x.type);
            curses.RemoveAll(x => allCursedCurse.Contains(x.type));

            if (curses.Count > 0)
            {
                return curses.GetRandom();
            }
            else
            {
                return null;
            }
        }
        
        protected virtual void DrawCurseItem()
        {
            // The wrapper marks the item as a curse and carries both the curse and the node it
            // belongs to.
            curseItemController.Initialization(new CurseItemDataWrapper
            {
                curse = _randomCurse,
                currentNode = _currentNode,
                isCurse = true
            });
        }
        public virtual void OnClickReturn()
        {
            Close();
            // The update event fires after Close, so the popup's own close handling, unpausing and
            // the PopupManager notice, has already run.
            AdventureModeUpdateEvent.Trigger();
        }
    }
}
