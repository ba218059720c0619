/*
 * A popup that, when opened, resets its optional feedback player, opens through the base popup and
 * then plays that feedback; the return button closes it.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria.Localization;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    public class AdventureModeClickRelicIconPopup : BasePopup
    {
        public RelicItemController relicItemController;
        public MMF_Player OnOpenFeedback;
        
        public override void Open()
        {
            // Resetting the feedback first means it starts from its initial state when played
            // after the base open.
            Initialize();
            base.Open();
            OnOpenFeedback?.PlayFeedbacks();
        }

        public virtual void Initialize()
        {
            OnOpenFeedback?.Initialization();
        }

        public virtual void OnClickReturn()
        {
            Close();
        }
    }
}
