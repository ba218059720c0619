/*
 * Contract for a sub-page that reports its SubPageType and can be shown or hidden on request.
 */
using TALNENIX.Common;

namespace TALNENIX.UI
{
    public interface ISubPage
    {
        SubPageType Type { get;  }
        void Show();
        void Hide();
    }
}
