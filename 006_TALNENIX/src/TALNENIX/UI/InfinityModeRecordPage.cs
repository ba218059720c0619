/*
 * Record page of the infinity mode result screen; it adds only its page type to the shared show
 * and hide behaviour.
 */
using UnityEngine;

namespace TALNENIX.UI
{
    public class InfinityModeRecordPage : BaseInfinityModePage
    {
        public override InfinityModeResultPageType Type => InfinityModeResultPageType.Record;

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }
    }
}
