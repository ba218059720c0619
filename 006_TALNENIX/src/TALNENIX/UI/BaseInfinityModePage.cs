/*
 * Base class for the infinity mode result pages. Each subclass reports its page through Type. Show
 * and Hide switch the GameObject and every CanvasGroup setting together, so a page is either
 * active, opaque and clickable, or inactive, transparent and ignoring raycasts.
 */
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(CanvasGroup), typeof(CanvasGroupAutoEnabler))]
    public abstract class BaseInfinityModePage : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private CanvasGroupAutoEnabler canvasGroupAutoEnabler;

        public abstract InfinityModeResultPageType Type { get; }
        public CanvasGroup CanvasGroup => canvasGroup;
        public CanvasGroupAutoEnabler CanvasGroupAutoEnabler => canvasGroupAutoEnabler;

        public virtual void Show()
        {
            gameObject.SetActive(true);
            CanvasGroup.alpha = 1f;
            CanvasGroup.interactable = true;
            CanvasGroup.blocksRaycasts = true;
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
            CanvasGroup.alpha = 0f;
            CanvasGroup.interactable = false;
            CanvasGroup.blocksRaycasts = false;
        }
    }
}
