using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// A page inside a page or tab. Show activates it before OnShow runs, and Hide runs OnHide
    /// before it deactivates, so OnHide still sees isOpen true only when the page was shown.
    /// </summary>
    public abstract class BaseSubPage : MonoBehaviour, ISubPage
    {
        public abstract SubPageType Type { get; }

        protected bool isOpen;

        protected virtual void Awake()
        {
        }

        public void Show()
        {
            gameObject.SetActive(true);
            OnShow();
            isOpen = true;
        }

        public void Hide()
        {
            OnHide();
            isOpen = false;
            gameObject.SetActive(false);
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }
    }
}
