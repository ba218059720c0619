/*
 * Intro menu page that shows its settings tab handler each time it opens; closing only runs the
 * base page close.
 */
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    public class IntroMenuPage : BasePage
    {
        [SerializeField] private SettingTabHandler _tabHandler;
        public override PageType Type => PageType.IntroMenuPage;

        protected override void OnShow()
        {
            base.OnShow();
            _tabHandler.Show();
        }

        protected override void OnClose()
        {
            base.OnClose();
        }
    }
}
