/*
 * Dungeon menu page: shows its settings tab handler whenever the page opens.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class DungeonMenuPage : BasePage
    {
        [SerializeField]
        private SettingTabHandler _tabHandler;
        
        public override PageType Type => PageType.DungeonMenuPage;

        protected override void OnShow()
        {
            base.OnShow();
            // Runs after base.OnShow, so the game is already paused when the tabs appear.
            _tabHandler.Show();
        }

        protected override void OnClose()
        {
            base.OnClose();
        }
    }
}
