/*
 * Mode-select page: each time it is shown, it sets up every active IBattleModeSelectButton beneath
 * it.
 */
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    public class BattleModeSelectPage : BasePage
    {
        public override PageType Type => PageType.BattleModeSelectPage;

        public override void Show()
        {
            base.Show();

            // This also runs when base.Show returned early because the page was already open. Only
            // active children are found, which is after base.Show has activated the page.
            var buttons = GetComponentsInChildren<IBattleModeSelectButton>();
            foreach (var button in buttons)
            {
                button.SetUp();
            }
        }

        public override void Close()
        {
            base.Close();
        }
    }
}
